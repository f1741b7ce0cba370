/*
 * Manifesto page. It switches the shared master to its non-contest footer and image and marks the
 * manifesto menu link active.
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
    public partial class Manifesto : System.Web.UI.Page
    {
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

            // Adding the class attribute replaces whatever class the anchor had. The base class
            // bmanifesto is therefore repeated here together with active.
            HtmlAnchor hlMenuManifesto = (HtmlAnchor)Master.FindControl("hlMenuManifesto");
            hlMenuManifesto.Attributes.Add("class", "bmanifesto active");
        }
    }
}
