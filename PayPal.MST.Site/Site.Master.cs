/*
 * Master page for the public site. It sends a 301 redirect to the canonical host, keeping the path
 * and query, whenever the URL names neither that host nor devhost or localhost.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PayPal.MST.Site
{
    public partial class SiteMaster : MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string incomingHostName = HttpContext.Current.Request.ServerVariables["HTTP_HOST"].ToLower();

            if (!Request.Url.AbsoluteUri.Contains("devhost") && !Request.Url.AbsoluteUri.Contains("localhost"))
            {
                if (!Request.Url.AbsoluteUri.Contains("www.campaign.example"))
                {
                    Response.Clear();
                    Response.Status = "301 Moved Permanently";
                    Response.AddHeader("Location", "http://www.campaign.example" + Request.Url.PathAndQuery);
                    // Response.End stops the request here, so the page and its content are never
                    // rendered.
                    Response.End();
                }

            }
        }
    }

}
