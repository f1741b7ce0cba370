namespace PayPal.MST.Site.Admin
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl main;
    }
}
