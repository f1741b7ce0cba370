namespace PayPal.MST.Site
{
    public partial class ConcursoCultural
    {
        protected global::System.Web.UI.WebControls.TextBox txtFrase;

        protected global::System.Web.UI.WebControls.Image imgPreview;

        protected global::System.Web.UI.WebControls.ImageButton btEnviar;
    }
}
