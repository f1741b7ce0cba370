/*
 * Admin home page built on DynamicPage. During Page_Init, before the page loads, it hands its main
 * container element to InitEvent.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using DynamicSite;

namespace PayPal.MST.Site.Admin
{
    public partial class Default : DynamicPage
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            InitEvent(main);//OBRIGATÓRIO
        }
    }
}
