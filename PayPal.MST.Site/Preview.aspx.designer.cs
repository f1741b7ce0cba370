namespace PayPal.MST.Site
{
    public partial class Preview
    {
        protected global::System.Web.UI.WebControls.Literal litIntroducao;

        protected global::System.Web.UI.WebControls.Image imgGerada;

        protected global::System.Web.UI.WebControls.CheckBox chkRegulamento;

        protected global::System.Web.UI.WebControls.ImageButton lkCompartilhar;
    }
}
