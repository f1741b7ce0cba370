using System;
using System.Data;
using System.Web;

namespace DynamicSite
{
    /// <summary>
    /// What the session keeps of the signed-in admin. AccessLastDate is the sign-in before this one.
    /// </summary>
    [Serializable]
    public class AdminUserSession
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int AccessCount { get; set; }
        public DateTime? AccessLastDate { get; set; }
        public bool Active { get; set; }
    }

    /// <summary>
    /// Sign-in against the "AdminUser" table; the signed-in admin is kept in the session.
    /// </summary>
    public class LoginSystem
    {
        private const string SessionKey = "DynamicSite.AdminUserSession";

        public AdminUserSession AdminUserSession
        {
            get { return HttpContext.Current.Session[SessionKey] as AdminUserSession; }
        }

        public bool IsActive
        {
            get { return UserIsAuthenticated() && AdminUserSession.Active; }
        }

        public bool UserIsAuthenticated()
        {
            return AdminUserSession != null;
        }

        /// <summary>
        /// Each sign-in adds one to the access count and sets the last access date.
        /// </summary>
        public bool Login(string login, string password)
        {
            DataTable users = Common.Query("SELECT * FROM \"AdminUser\" WHERE \"Login\" = @p0 AND \"Password\" = @p1", login, password);
            if (users.Rows.Count == 0)
                return false;

            DataRow user = users.Rows[0];
            DateTime now = DateTime.Now;
            Common.Execute("UPDATE \"AdminUser\" SET \"AccessCount\" = \"AccessCount\" + 1, \"AccessLastDate\" = @p0 WHERE \"Id\" = @p1", now, user["Id"]);
            HttpContext.Current.Session[SessionKey] = new AdminUserSession
            {
                Id = (int)user["Id"],
                Name = (string)user["Name"],
                AccessCount = (int)user["AccessCount"] + 1,
                AccessLastDate = user["AccessLastDate"] as DateTime?,
                Active = (bool)user["Active"]
            };
            return true;
        }

        public virtual void EndUserSession()
        {
            HttpContext.Current.Session.Remove(SessionKey);
        }
    }

    /// <summary>
    /// The admin area's sign-in: ending the session goes back to its login form.
    /// </summary>
    public class Admin : LoginSystem
    {
        public override void EndUserSession()
        {
            base.EndUserSession();
            HttpContext.Current.Response.Redirect("~/Admin/Default.aspx");
        }
    }
}
