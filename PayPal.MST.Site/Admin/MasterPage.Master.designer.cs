namespace PayPal.MST.Site.Admin
{
    public partial class MasterPage
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl body1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.Button btnBlue;

        protected global::System.Web.UI.WebControls.Button btnGreen;

        protected global::System.Web.UI.WebControls.Button btnOrange;

        protected global::System.Web.UI.WebControls.Button btnBrown;

        protected global::System.Web.UI.WebControls.DropDownList ddlIdioma;

        protected global::System.Web.UI.WebControls.LinkButton btnEndSession;

        protected global::System.Web.UI.WebControls.Label lblInfo;

        protected global::System.Web.UI.WebControls.Label lblLinks;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    }
}
