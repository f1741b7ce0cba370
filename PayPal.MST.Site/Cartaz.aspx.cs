/*
 * Final step of the poster contest, reached as the Facebook OAuth redirect target with a code in
 * the query string. The code is exchanged for a token, and the user's profile is read from the
 * Graph API. A user already stored under that Facebook id just sees the existing poster. Otherwise
 * GravaParticipacao renders the Session phrase onto the poster template, saves the JPEG, inserts
 * the user and shows the image, and then a feed post pointing at that picture is published using
 * configured texts. Every load switches the master page to its contest footer and image.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PayPal.MST.Model;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using Newtonsoft.Json.Linq;
using Facebook;

namespace PayPal.MST.Site
{
    public partial class Cartaz : System.Web.UI.Page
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

           
            // Without a code, for example on a direct visit, only the master page settings apply
            // and no participation is recorded.
            if (Request.QueryString["code"] != null)
            {
                string code = Request.QueryString["code"];

                oAuthFacebook oauthFacebook = new oAuthFacebook();

                try
                {
                    // AccessTokenGet must run first, because Token is read right afterwards for
                    // both the profile URL and the feed post.
                    oauthFacebook.AccessTokenGet(code);

                    string url = "https://graph.facebook.com/me?access_token=" + oauthFacebook.Token;

                    string dados = oauthFacebook.WebRequest(oAuthFacebook.Method.GET, url, string.Empty);

                    JObject resultado = JObject.Parse(dados);
                    JToken root = resultado.Root;

                    // An empty JSON object skips everything, so the page shows no message and no
                    // image.
                    if (root.HasValues)
                    {
                        string UserId = (string)root.SelectToken("id");
                        string First_Name = (string)root.SelectToken("first_name");
                        string Last_Name = (string)root.SelectToken("last_name");
                        string eMail = (string)root.SelectToken("email");

                        // Only one entry is kept per Facebook id. A stored user gets the earlier
                        // poster, and nothing is rendered, saved or posted.
                        Usuario usuario = Usuario.SelecionaPorIDFacebook(UserId);

                        if (usuario != null)
                        {
                            litMensagem.Text = "Só é permitida uma participação por usuário. Abaixo, o cartaz com sua participação válida:";
                            imgGerada.ImageUrl = "~/ImagensUsuarios/" + usuario.ImagemGerada;
                        }
                        else
                        {

                            // The phrase comes from Session["Frase"], which ConcursoCultural sets.
                            // If the session no longer holds it, ToString throws and the catch
                            // below redirects.
                            string imagemNome = GravaParticipacao(UserId, First_Name + " " + Last_Name, eMail, Session["Frase"].ToString());

                            // Every value except the token is read from Configuracao by code. The
                            // picture value is the configured site URL plus the saved file name,
                            // so GravaParticipacao must run before this post.
                            var postValues = new Dictionary<string, object>
                                               {
                                                   {"access_token", oauthFacebook.Token},
                                                   {"name", Configuracao.SelecionaPorCodigo("FacebookAppNome").Valor},
                                                   {"caption", Configuracao.SelecionaPorCodigo("FacebookAppCaption").Valor},
                                                   {"message", Configuracao.SelecionaPorCodigo("FacebookAppMensagem").Valor},
                                                   {"link", Configuracao.SelecionaPorCodigo("FacebookAppLink").Valor},
                                                   {"picture", Configuracao.SelecionaPorCodigo("FacebookAppURL").Valor + "/ImagensUsuarios/" + imagemNome}                                                  
                                                };

                            var client = new FacebookClient(oauthFacebook.Token);
                            // The post happens after the user row is inserted. If posting fails,
                            // the participation stays recorded while the catch still redirects
                            // away.
                            client.Post("/me/feed", postValues);
                        }

                    }

                }
                catch (Exception ex)
                {
                    // Any failure in the try block, from the token exchange to the post, lands
                    // here. The user is sent to Default.aspx with the exception message
                    // URL-encoded in erro.
                    Response.Redirect("Default.aspx?erro=" + HttpUtility.UrlEncode(ex.Message));
                }
            }

        }

        /// <summary>
        /// Draws pFrase onto img/poster.jpg the same way imagemGerada.ashx builds the preview. It
        /// saves the result under ImagensUsuarios, stores the user with that file name, points
        /// imgGerada at it, and returns the file name for the feed post.
        /// </summary>
        protected string GravaParticipacao(string pIdFacebook, string pNome, string pEmail, string pFrase)
        {
            string caminhoFisico = HttpContext.Current.Server.MapPath(@"img\poster.jpg");

            Bitmap imagemPoster = new Bitmap(caminhoFisico);
            System.Drawing.Graphics graphicImage = Graphics.FromImage(imagemPoster);

            System.Drawing.Font font = new System.Drawing.Font("Arial", 14, FontStyle.Bold);

            System.Drawing.SolidBrush branCor = new SolidBrush(Color.White);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // The text box spans (74,126) to (300,345) in image coordinates. These numbers and the
            // font must stay equal to imagemGerada.ashx, or the saved poster will differ from the
            // preview.
            float x = 74;
            float y = 126;
            float width = 226;
            float height = 219;

            RectangleF rect = new RectangleF(x, y, width, height);

            Pen p = new Pen(Color.Transparent);
            graphicImage.DrawRectangle(p, x, y, width, height);

            graphicImage.DrawString(pFrase, font, branCor, rect, format);
            // The name is "mst_" plus the first 12 hex digits of a new GUID with its dashes
            // removed, for example mst_9f1c0a7b3e2d.jpg. Each call therefore writes a new file.
            string nomeArquivoImagemPoster = "mst_" + Guid.NewGuid().ToString().Replace("-", "").Substring(0,12) + ".jpg";

            string caminhoArquivo = HttpContext.Current.Server.MapPath(@"ImagensUsuarios\" + nomeArquivoImagemPoster);

            imagemPoster.Save(caminhoArquivo, ImageFormat.Jpeg);
            p.Dispose();
            format.Dispose();
            branCor.Dispose();
            font.Dispose();
            graphicImage.Dispose();
            imagemPoster.Dispose();

            // The insert runs only after Save has returned, so a stored user's ImagemGerada names
            // a file that was written.
            Usuario.Inserir(pIdFacebook, pNome, pEmail, null, null, pFrase, nomeArquivoImagemPoster);

            imgGerada.ImageUrl = "~/ImagensUsuarios/" + nomeArquivoImagemPoster;

            return nomeArquivoImagemPoster;
        }

    }
}
