/*
 * Helpers for DynamicPage admin forms. They provide a field check that rejects bad input by
 * throwing, a reset of the application-wide SiteAtual entry, and a preview image inserted into a
 * form. AdicionaLinkImagem keeps the page it was given in the page field and registers this
 * instance among that page's context objects.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.Drawing;


namespace PayPal.MST.Site.Admin
{
    public class Utils
    {

        private DynamicSite.DynamicPage page;

        public void ValidaSigla(DynamicSite.DynamicPage page)
        {
            // The pattern finds any character other than an ASCII letter or a hyphen. "SP-RJ"
            // passes, while "São Paulo" fails on the accent and the space. An empty value passes.
            // Sigla must be present in fieldValueList.
            Regex rgx = new Regex("[^a-zA-Z\\-]+");
            if (rgx.IsMatch(page.fieldValueList["Sigla"].ToString()))
                throw new Exception("Sigla deve conter apenas letras e o caractere '-'. Não utilize acentos, espaços, números ou caracteres especiais.");
        }

        public void LimpaCacheSiteAtual()
        {
            HttpContext.Current.Application["SiteAtual"] = null;
        }

        public void AdicionaLinkImagem(DynamicSite.DynamicPage dynamicPage)
        {

            page = dynamicPage;

            // Expects a TextBox with ID ImagemGerada inside divForm, holding a file name under
            // ImagensUsuarios. An empty box adds nothing.
            TextBox textBoxLink = (TextBox)page.divForm.FindControl("ImagemGerada");

            if (textBoxLink.Text != "")
            {
                HttpContext.Current.Trace.Warn("Utils - AdicionaLinkImagemBigodeImagem textBoxLink: " + textBoxLink.Text);

                System.Web.UI.WebControls.Image linkImagem = new System.Web.UI.WebControls.Image();
                linkImagem.BorderColor = Color.Black;
                linkImagem.ImageUrl = "~/ImagensUsuarios/" + textBoxLink.Text;

                HttpContext.Current.Trace.Warn("Utils - AdicionaLinkImagemBigodeImagem: " + linkImagem.ImageUrl);

                // Index 1 places the image right after the form's first control.
                page.divForm.Controls.AddAt(1, linkImagem);

                page.contextObjectList.Add("Utils", this);


            }
        }
    }
}
