/*
 * Testimonials page. It switches the shared master to its non-contest footer and image, marks the
 * testimonials menu link active, and highlights one testimonial. The chosen video and list
 * elements are found by ID with a recursive search of the page's control tree, then given the
 * openinit and fdazul classes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PayPal.MST.Site
{
    public partial class Depoimentos : System.Web.UI.Page
    {
        /// <summary>
        /// Opens the testimonial named by "v", where v=2 gives video2 and lista2, or opens the
        /// first one when v is absent. A value with no matching control opens none.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            Literal litFooterForaConcurso = Master.FindControl("litFooterForaConcurso") as Literal;
            Literal litFooterConcurso = Master.FindControl("litFooterConcurso") as Literal;

            Literal litImagemNaoConcurso = Master.FindControl("litImagemNaoConcurso") as Literal;
            Literal litImagemConcurso = Master.FindControl("litImagemConcurso") as Literal;

            litFooterForaConcurso.Visible = true;
            litFooterConcurso.Visible = false;

            litImagemNaoConcurso.Visible = true;
            litImagemConcurso.Visible = false;


            HtmlAnchor hlMenuDepoimentos = (HtmlAnchor)Master.FindControl("hlMenuDepoimentos");
            hlMenuDepoimentos.Attributes.Add("class", "bdepoimento active");

            string iLinha = "video";
            string iLista = "lista";
            // A v that is present but empty gives "video" and "lista", which match no control.
            if (Request.QueryString["v"] != null)
            {
                iLinha += Request.QueryString["v"];
                iLista += Request.QueryString["v"];
            }
            else
            {
                iLinha = "video1";
                iLista = "lista1";
            }
            HtmlControl linha = FindHtmlControlByIdInControl(this, iLinha);
            // The null-conditional skips an ID that matched nothing instead of throwing.
            linha?.Attributes.Add("class", "openinit");

            HtmlControl lista = FindHtmlControlByIdInControl(this, iLista);
            lista?.Attributes.Add("class", "fdazul");
            
        }

        /// <summary>
        /// A depth-first search that returns the first HtmlControl whose ID equals id, ignoring
        /// case, so "VIDEO2" finds video2. A matching ID on a control that is not an HtmlControl is
        /// passed over, but its children are still searched. Returns null when nothing matches.
        /// </summary>
        private HtmlControl FindHtmlControlByIdInControl(System.Web.UI.Control control, string id)
        {
            foreach (System.Web.UI.Control c in control.Controls)
            {
                if (c.ID != null && c.ID.Equals(id, StringComparison.OrdinalIgnoreCase) && c is HtmlControl)
                {
                    return (HtmlControl)c;
                }
                if (c.HasControls())
                {
                    HtmlControl searchResult = FindHtmlControlByIdInControl(c, id);
                    if (searchResult != null)
                        return searchResult;
                }

            }
            return null;
        }

        

    }
}
