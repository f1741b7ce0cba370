namespace PayPal.MST.Site
{
    public partial class _Default
    {
        protected global::System.Web.UI.WebControls.MultiView mvMomentos;

        protected global::System.Web.UI.WebControls.View vwMomento1;

        protected global::System.Web.UI.WebControls.View vwMomento2;

        protected global::System.Web.UI.WebControls.View vwMomento3;
    }
}
