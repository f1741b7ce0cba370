/*
 * Second step of the contest. When Session holds a phrase, the page shows the poster preview
 * rendered by imagemGerada.ashx. Sharing requires the regulation checkbox to be ticked. The
 * browser is then sent to Facebook's OAuth authorize page, which returns to Cartaz.aspx on the
 * same host with a code.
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
    public partial class Preview : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Literal litFooterForaConcurso = Master.FindControl("litFooterForaConcurso") as Literal;
            Literal litFooterConcurso = Master.FindControl("litFooterConcurso") as Literal;

            Literal litImagemNaoConcurso = Master.FindControl("litImagemNaoConcurso") as Literal;
            Literal litImagemConcurso = Master.FindControl("litImagemConcurso") as Literal;

            litFooterForaConcurso.Visible = false;
            litFooterConcurso.Visible = true;

            litImagemNaoConcurso.Visible = false;
            litImagemConcurso.Visible = true;

            HtmlAnchor hlMenuConcurso = (HtmlAnchor)Master.FindControl("hlMenuConcurso");
            hlMenuConcurso.Attributes.Add("class", "bconcurso active");

            if (Session["Frase"] != null)
            {
                imgGerada.Visible = true;
                // The handler reads the phrase from Session itself, so the image URL carries no
                // query string.
                imgGerada.ImageUrl = "imagemGerada.ashx";
            }
        }

        protected void lkCompartilhar_Click(object sender, ImageClickEventArgs e)
        {

            if (!chkRegulamento.Checked)
            {
                string cScript = "alert('Para participar, você precisa aceitar o regulamento.');";
                ScriptManager.RegisterClientScriptBlock(this.Page, typeof(Page), "Mensagem", cScript, true);
            }
            else
            {
                //Aqui enviamos para o facebook...
                Configuracao confID = Configuracao.SelecionaPorCodigo("FacebookAppID");

                // Without a FacebookAppID setting, the click does nothing.
                if (confID != null)
                {
                    string incomingHostName = Request.ServerVariables["HTTP_HOST"];
                    string AppId = confID.Valor;
                    // redirect_uri reuses the request's HTTP_HOST with an http scheme. The scope
                    // asks for the email and posting permissions that Cartaz.aspx later uses for
                    // the profile and the feed post.
                    string url = "https://graph.facebook.com/oauth/authorize?client_id=" + AppId + "&redirect_uri=http://" + incomingHostName + "/Cartaz.aspx&scope=email,publish_stream,offline_access,publish_actions";
                    
                    Response.Redirect(url);
                }

            }
        }
    }
}
