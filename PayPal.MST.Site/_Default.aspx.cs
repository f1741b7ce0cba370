/*
 * Home page. It shows the non-contest footer and image on the shared master, and picks one of
 * three MultiView panels from the Momento setting in Configuracao.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PayPal.MST.Model;

namespace PayPal.MST.Site
{
    public partial class _Default : System.Web.UI.Page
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

            Configuracao configuracao = Configuracao.SelecionaPorCodigo("Momento");
            if (configuracao == null)
            {
                mvMomentos.SetActiveView(vwMomento1);

            }
            else
            {
                // An exact string match is used: "2" selects vwMomento2. "02", " 2" or any other
                // value falls to vwMomento1, just as a missing setting does.
                switch (configuracao.Valor)
                {
                    case "1":
                        mvMomentos.SetActiveView(vwMomento1);
                        break;
                    case "2":
                        mvMomentos.SetActiveView(vwMomento2);
                        break;
                    case "3":
                        mvMomentos.SetActiveView(vwMomento3);
                        break;
                    default:
                        mvMomentos.SetActiveView(vwMomento1);
                        break;
                }
            }


        }

    }
}
