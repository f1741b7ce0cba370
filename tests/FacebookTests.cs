/*
 * Follows a visitor from the phrase preview, through the Facebook OAuth sign-in, to Cartaz.aspx,
 * which records the user and posts to their feed. Compartilha clicks share on the preview with or
 * without accepting the rules. Autoriza posts the sign-in details straight to the authorize
 * address and returns the redirect that carries a code. Mural exchanges a new code for a token and
 * reads the user's feed. The expected post fields come from the Configuracao table through
 * Db.Config, and a test that removes FacebookAppID restores it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PayPal.MST.Tests
{
    /// <summary>Preview, the Graph API stand-in's sign-in and Cartaz, in one visitor's session.</summary>
    public class FacebookTests
    {
        /// <summary>
        /// Absolute, because it is sent as redirect_uri and compared with Location headers.
        /// </summary>
        private const string Cartaz = "http://localhost:8080/Cartaz.aspx";
        /// <summary>
        /// No redirects are followed, so the Found answer from authorize can be read. There is no
        /// cookie jar of a visitor here either.
        /// </summary>
        private static readonly HttpClient graph = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        private static HttpResponseMessage Compartilha(Browser browser, bool aceitaRegulamento)
        {
            // The checkbox is posted as "on" to accept and as an empty value otherwise. The image
            // button posts its click as .x/.y coordinates.
            return browser.Post("Preview.aspx", "ctl00$MainContent$chkRegulamento", aceitaRegulamento ? "on" : "",
                "ctl00$MainContent$lkCompartilhar.x", "1", "ctl00$MainContent$lkCompartilhar.y", "1");
        }

        /// <summary>Signs in at the stand-in's authorize form and returns the address it sends back to.</summary>
        private static string Autoriza(string email)
        {
            // The first and last names entered here are expected later, joined as "Ana Souza", in
            // the Usuario row.
            var resposta = graph.PostAsync("https://graph.facebook.com/oauth/authorize", new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string>
            {
                { "client_id", Db.Config("FacebookAppID") }, { "redirect_uri", Cartaz },
                { "first_name", "Ana" }, { "last_name", "Souza" }, { "email", email }
            })).Result;
            Assert.Equal(HttpStatusCode.Found, resposta.StatusCode);
            return resposta.Headers.Location.ToString();
        }

        /// <summary>The user's feed, read with a token of the app's own exchange.</summary>
        private static JArray Mural(string email)
        {
            // System.Web is kept out of this process: once loaded, Mono reads its configuration in place of the tests' own.
            string code = Regex.Match(Autoriza(email), "code=(\\w+)").Groups[1].Value;
            // The code and the token are both matched as word characters. The token is read from
            // an access_token= pair in the response body.
            string token = Regex.Match(graph.GetStringAsync("https://graph.facebook.com/oauth/access_token?client_id=" + Db.Config("FacebookAppID")
                + "&client_secret=" + Db.Config("FacebookAppSecret") + "&redirect_uri=" + Cartaz + "&code=" + code).Result, "access_token=(\\w+)").Groups[1].Value;
            // The posts are in the "data" array of the feed response.
            return (JArray)JObject.Parse(graph.GetStringAsync("https://graph.facebook.com/me/feed?access_token=" + token).Result)["data"];
        }

        [Fact]
        public void PreviewAsksForTheRulesThenSendsToFacebook()
        {
            var browser = new Browser();
            // Puts a phrase in the session, so Preview has an image to show.
            SiteTests.EnviaFrase(browser, "Eu faço a diferença");
            Assert.Contains("src=\"imagemGerada.ashx\"", browser.Html("Preview.aspx"));

            // Without the rules accepted, the page answers with an alert script instead of a
            // redirect.
            Assert.Contains("alert('Para participar, você precisa aceitar o regulamento.');", Browser.Body(Compartilha(browser, false)));

            var aceito = Compartilha(browser, true);
            Assert.Equal(HttpStatusCode.Found, aceito.StatusCode);
            // StartsWith is used because the value of scope follows and is not checked.
            Assert.StartsWith("https://graph.facebook.com/oauth/authorize?client_id=" + Db.Config("FacebookAppID")
                + "&redirect_uri=" + Cartaz + "&scope=", aceito.Headers.Location.ToString());

            string appId = Db.Config("FacebookAppID");
            try
            {
                // Passing null deletes the setting, and then sharing stays on the page with 200
                // instead of redirecting.
                Db.SetConfig("FacebookAppID", null);
                Assert.Equal(HttpStatusCode.OK, Compartilha(browser, true).StatusCode);
            }
            finally
            {
                Db.SetConfig("FacebookAppID", appId);
            }
        }

        [Fact]
        public void CartazRecordsANewUserOnceAndPostsToTheFeed()
        {
            // A new email for every run, so the counts below only see this test's user.
            string email = "ana" + Guid.NewGuid().ToString("N") + "@example.com";
            var browser = new Browser();
            SiteTests.EnviaFrase(browser, "Eu faço a diferença");

            // Following the returned address opens Cartaz with the code, in the session that holds
            // the phrase.
            var primeira = browser.Get(Autoriza(email));
            string html = Browser.Body(primeira);
            // The name is mst_ followed by 12 hex digits and .jpg. An empty match means no image
            // was shown.
            string arquivo = Regex.Match(html, "ImagensUsuarios/(mst_[0-9a-f]{12}\\.jpg)").Groups[1].Value;
            Assert.NotEqual("", arquivo);
            Assert.True(SiteTests.TemTextoBranco(browser.Get("ImagensUsuarios/" + arquivo).Content.ReadAsStreamAsync().Result));

            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM \"Usuario\" WHERE \"Email\" = @p0 AND \"Nome\" = 'Ana Souza' AND \"Frase\" = 'Eu faço a diferença'"
                + " AND \"ImagemGerada\" = @p1 AND \"Status\" = 0", email, arquivo));
            // Single fails unless the feed holds exactly one post.
            var post = Mural(email).Single();
            Assert.Equal(Db.Config("FacebookAppNome"), (string)post["name"]);
            Assert.Equal(Db.Config("FacebookAppCaption"), (string)post["caption"]);
            Assert.Equal(Db.Config("FacebookAppMensagem"), (string)post["message"]);
            Assert.Equal(Db.Config("FacebookAppLink"), (string)post["link"]);
            Assert.Equal(Db.Config("FacebookAppURL") + "/ImagensUsuarios/" + arquivo, (string)post["picture"]);

            // A second sign-in with the same email gets the one-entry message and the same image,
            // with no new row and no second post.
            html = browser.Html(Autoriza(email));
            Assert.Contains("Só é permitida uma participação por usuário.", html);
            Assert.Contains("ImagensUsuarios/" + arquivo, html);
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM \"Usuario\" WHERE \"Email\" = @p0", email));
            Assert.Single(Mural(email));
        }

        [Fact]
        public void CartazWithABadCodeGoesHomeAndWithoutOneStoresNothing()
        {
            var browser = new Browser();
            SiteTests.EnviaFrase(browser, "Eu faço a diferença");
            long antes = (long)Db.Scalar("SELECT COUNT(*) FROM \"Usuario\"");

            // A code that was never issued sends the visitor home with an erro query.
            var falso = browser.Get("Cartaz.aspx?code=nunca-dado");
            Assert.Equal(HttpStatusCode.Found, falso.StatusCode);
            Assert.StartsWith("/Default.aspx?erro=", falso.Headers.Location.ToString());

            // Without a code, the contest page itself is shown and the user count stays as it was.
            var semCode = browser.Get("Cartaz.aspx");
            Assert.Equal(HttpStatusCode.OK, semCode.StatusCode);
            Assert.Contains("class=\"bconcurso active\"", Browser.Body(semCode));
            Assert.Equal(antes, (long)Db.Scalar("SELECT COUNT(*) FROM \"Usuario\""));
        }
    }
}
