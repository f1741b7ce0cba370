namespace PayPal.MST.Site
{
    public partial class Cartaz
    {
        protected global::System.Web.UI.WebControls.Literal litMensagem;

        protected global::System.Web.UI.WebControls.Image imgGerada;
    }
}
