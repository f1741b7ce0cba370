namespace PayPal.MST.Site
{
    public partial class Depoimentos
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl video1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl video2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl video3;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lista1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lista2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl lista3;
    }
}
