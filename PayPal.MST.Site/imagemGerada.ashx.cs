/*
 * HTTP handler that draws the phrase stored in Session["Frase"] onto the poster template and
 * streams the result as a JPEG for the preview page. It implements IRequiresSessionState so that
 * Session is available. The font, colour and text box must match Cartaz.GravaParticipacao, so the
 * preview equals the poster that is saved and posted.
 */
using System;
using System.Linq;
using System.Web;
using PayPal.MST.Model;
using System.Drawing;
using System.IO;

namespace PayPal.MST.Site
{
    public class imagemGerada : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            string caminhoFisico = HttpContext.Current.Server.MapPath(@"img\poster.jpg");

            Bitmap imagemPoster = new Bitmap(caminhoFisico);
            System.Drawing.Graphics graphicImage = Graphics.FromImage(imagemPoster);

            // If Session holds no phrase, ToString throws and the request fails without an image.
            string frase = HttpContext.Current.Session["Frase"].ToString();

            System.Drawing.Font font = new System.Drawing.Font("Arial", 14, FontStyle.Bold);

            System.Drawing.SolidBrush branCor = new SolidBrush(Color.White);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // The text box spans (74,126) to (300,345). The text wraps inside it and is centred
            // both ways.
            float x = 74;
            float y = 126;
            float width = 226;
            float height = 219;

            RectangleF rect = new RectangleF(x, y, width, height);

            Pen p = new Pen(Color.Transparent);
            graphicImage.DrawRectangle(p,x,y,width,height);

            graphicImage.DrawString(frase, font, branCor, rect, format);

            // The image is encoded to a byte array first, so all GDI+ objects can be released
            // before the response is written.
            MemoryStream ms = new MemoryStream();
            imagemPoster.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            byte[] imagemBruta = ms.ToArray();
            ms.Dispose();
            p.Dispose();
            format.Dispose();
            branCor.Dispose();
            font.Dispose();
            graphicImage.Dispose();
            imagemPoster.Dispose();

            context.Response.ContentType = "image/jpeg";
            context.Response.BinaryWrite(imagemBruta);
            context.Response.Flush();
        }

        public bool IsReusable
        {
            get
            {
                // False makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
