namespace PayPal.MST.Site
{
    public partial class SiteMaster
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder HeadContent;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor hlMenuManifesto;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor hlMenuDepoimentos;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor hlMenuConcurso;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;

        protected global::System.Web.UI.WebControls.Literal litFooterForaConcurso;

        protected global::System.Web.UI.WebControls.Literal litFooterConcurso;

        protected global::System.Web.UI.WebControls.Literal litImagemNaoConcurso;

        protected global::System.Web.UI.WebControls.Literal litImagemConcurso;
    }
}
