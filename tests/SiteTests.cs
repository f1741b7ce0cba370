/*
 * Checks the public pages through HTTP. It covers the menu and footers of Manifesto, the
 * testimonial chosen by v, the phrase filter and the image handler, the redirect of other hosts,
 * and the home view chosen by Momento. EnviaFrase and TemTextoBranco are public, and FacebookTests
 * uses them to place a phrase in the session and to check the generated images.
 */
using System.Drawing;
using System.Linq;
using System.Net;
using Xunit;

namespace PayPal.MST.Tests
{
    public class SiteTests
    {
        public const string Frase = "ctl00$MainContent$txtFrase";

        /// <summary>Sends a phrase from ConcursoCultural.aspx, as the visitor's click on btEnviar.</summary>
        public static System.Net.Http.HttpResponseMessage EnviaFrase(Browser browser, string frase)
        {
            // The image button posts its click as .x/.y coordinates.
            return browser.Post("ConcursoCultural.aspx", Frase, frase,
                "ctl00$MainContent$btEnviar.x", "1", "ctl00$MainContent$btEnviar.y", "1");
        }

        [Fact]
        public void ManifestoMarksItsMenuAndShowsTheNonContestFooter()
        {
            string html = new Browser().Html("Manifesto.aspx");
            Assert.Contains("class=\"bmanifesto active\"", html);
            Assert.Contains("footerForaConcurso", html);
            Assert.Contains("imagemNaoConcurso", html);
            Assert.DoesNotContain("footerConcurso\"", html);
            Assert.DoesNotContain("imagemConcurso\"", html);
        }

        [Fact]
        public void DepoimentosOpensTheTestimonialOfV()
        {
            // With v=2, video2 is open and lista2 is highlighted, and video1 gets no class.
            // Without v, the first one is used.
            string html = new Browser().Html("Depoimentos.aspx?v=2");
            Assert.Contains("id=\"ctl00_MainContent_video2\" class=\"openinit\"", html);
            Assert.Contains("id=\"ctl00_MainContent_lista2\" class=\"fdazul\"", html);
            Assert.DoesNotContain("video1\" class", html);

            html = new Browser().Html("Depoimentos.aspx");
            Assert.Contains("id=\"ctl00_MainContent_video1\" class=\"openinit\"", html);
            Assert.Contains("id=\"ctl00_MainContent_lista1\" class=\"fdazul\"", html);
        }

        [Fact]
        public void ConcursoCulturalFiltersThePhraseAndTheHandlerDrawsIt()
        {
            var browser = new Browser();
            // An empty phrase stays on the page with no alert.
            var vazia = EnviaFrase(browser, "");
            Assert.Equal(HttpStatusCode.OK, vazia.StatusCode);
            Assert.DoesNotContain("alert(", Browser.Body(vazia));

            var palavrao = EnviaFrase(browser, "que bosta");
            Assert.Equal(HttpStatusCode.OK, palavrao.StatusCode);
            Assert.Contains("alert('Sua frase contém palavras inadequadas.');", Browser.Body(palavrao));
            // Nothing is in the session yet, so the handler has no phrase to draw.
            Assert.NotEqual(HttpStatusCode.OK, browser.Get("imagemGerada.ashx").StatusCode);

            // An accepted phrase redirects to Preview, and then the handler serves a JPEG.
            var boa = EnviaFrase(browser, "Eu faço a diferença");
            Assert.Equal(HttpStatusCode.Found, boa.StatusCode);
            Assert.EndsWith("Preview.aspx", boa.Headers.Location.ToString());

            var imagem = browser.Get("imagemGerada.ashx");
            Assert.Equal("image/jpeg", imagem.Content.Headers.ContentType.MediaType);
            Assert.True(TemTextoBranco(imagem.Content.ReadAsStreamAsync().Result));
        }

        /// <summary>The poster is one dark colour; the phrase is drawn in white inside its text box.</summary>
        public static bool TemTextoBranco(System.IO.Stream jpeg)
        {
            // Scans x from 74 to 299 and y from 126 to 344, and stops at the first pixel whose
            // brightness is above 0.8.
            using (var poster = new Bitmap(jpeg))
                return Enumerable.Range(74, 226).Any(x => Enumerable.Range(126, 219).Any(y => poster.GetPixel(x, y).GetBrightness() > 0.8f));
        }

        [Fact]
        public void AnyOtherHostIsSentToTheCanonicalOne()
        {
            var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, "http://localhost:8080/Manifesto.aspx?a=1");
            request.Headers.Host = "example.org";
            var response = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }).SendAsync(request).Result;
            Assert.Equal(HttpStatusCode.MovedPermanently, response.StatusCode);
            Assert.Equal("http://www.campaign.example/Manifesto.aspx?a=1", response.Headers.Location.ToString());
        }

        [Fact]
        public void HomeShowsTheViewOfMomento()
        {
            try
            {
                // Each case pairs a Momento value with its expected view. The value 7 and a
                // missing row (null) both fall back to momento1.
                foreach (var caso in new[] { new[] { "1", "momento1" }, new[] { "2", "momento2" }, new[] { "3", "momento3" }, new[] { "7", "momento1" }, new[] { null, "momento1" } })
                {
                    Db.SetConfig("Momento", caso[0]);
                    string html = new Browser().Html("Default.aspx");
                    Assert.Contains("id=\"" + caso[1] + "\"", html);
                    // Exactly one of the three views may appear in the page.
                    Assert.Single(new[] { "momento1", "momento2", "momento3" }, v => html.Contains("id=\"" + v + "\""));
                }
            }
            finally
            {
                Db.SetConfig("Momento", "1");
            }
        }
    }
}
