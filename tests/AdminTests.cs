/*
 * Tests the admin page Admin/Default.aspx through HTTP, and set up or check rows directly in the
 * database. Entra posts the login form, and Administrador returns a Browser that is already signed
 * in. Salva posts an edit form and adds the Salvar button to the fields. Together they cover the
 * access counter, ending the session, the colour cookies, the language choice, and editing tables
 * along with their side effects. The Momento setting is put back to "1" in a finally block, so a
 * failed assertion does not change the home page for later tests.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PayPal.MST.Tests
{
    public class AdminTests
    {
        private const string Admin = "Admin/Default.aspx";
        /// <summary>
        /// This is the prefix ASP.NET gives to controls inside the content placeholder, and every
        /// field of the login and edit forms starts with it.
        /// </summary>
        private const string Campo = "ctl00$ContentPlaceHolder1$";

        /// <summary>
        /// The login is always "admin". A 302 Found answer means the sign-in was accepted, and a
        /// refused one answers with the error text instead.
        /// </summary>
        private static System.Net.Http.HttpResponseMessage Entra(Browser browser, string senha)
        {
            return browser.Post(Admin, Campo + "txtLogin", "admin", Campo + "txtSenha", senha, Campo + "btnEntrar", "Entrar");
        }

        /// <summary>
        /// Each call is a new sign-in in a new cookie jar, so it also adds one to the access
        /// counter.
        /// </summary>
        private static Browser Administrador()
        {
            var browser = new Browser();
            Assert.Equal(HttpStatusCode.Found, Entra(browser, "admin").StatusCode);
            return browser;
        }

        /// <summary>
        /// The campos are name/value pairs, and only the even indexes (the names) get the prefix.
        /// For example, Salva(b, url, "Status", "2") posts ctl00$ContentPlaceHolder1$Status=2 plus
        /// the pair for btnSalvar.
        /// </summary>
        private static System.Net.Http.HttpResponseMessage Salva(Browser browser, string url, params string[] campos)
        {
            return browser.Post(url, campos.Select((c, i) => i % 2 == 0 ? Campo + c : c).Concat(new[] { Campo + "btnSalvar", "Salvar" }).ToArray());
        }

        [Fact]
        public void SignInCountsAccessesAndEndSessionBringsTheLoginBack()
        {
            var browser = new Browser();
            Assert.Contains("txtLogin", browser.Html(Admin));
            Assert.Contains("Login ou senha inválidos.", Browser.Body(Entra(browser, "errada")));

            // Each call signs in again before it reads the counter from the welcome text, so two
            // calls in a row must differ by exactly one. This only holds because tests in the
            // assembly do not run in parallel.
            Func<int> acessos = () => int.Parse(Regex.Match(Administrador().Html(Admin), "<b>Bem-vindo</b> Administrador\\. <b>Acesso</b> nº (\\d+)\\.").Groups[1].Value);
            int primeiro = acessos();
            Assert.Equal(primeiro + 1, acessos());

            browser = Administrador();
            string html = browser.Html(Admin);
            Assert.Contains("href=\"Default.aspx?table=Usuario\"", html);
            Assert.Contains("btnEndSession", html);
            Assert.DoesNotContain("txtLogin", html);

            // Ending the session is a postback that names the button in __EVENTTARGET. After the
            // redirect, the same cookies get the login form again.
            Assert.Equal(HttpStatusCode.Found, browser.Post(Admin, "__EVENTTARGET", "ctl00$btnEndSession").StatusCode);
            Assert.Contains("txtLogin", browser.Html(Admin));
        }

        [Fact]
        public void ColourButtonsSetTheBackgroundAndOnlyHexColoursAreKept()
        {
            foreach (var botao in new[] { "Blue", "Green", "Orange", "Brown" })
            {
                // A fresh Browser is used for every colour, so cookies from the previous button do
                // not carry over.
                var browser = new Browser();
                string html = Browser.Body(browser.Post(Admin, "ctl00$btn" + botao, "x"));
                var cookies = browser.Cookies.GetCookies(new Uri("http://localhost:8080/"));
                Assert.Equal(botao.ToLower(), cookies["bg"].Value);
                Assert.Matches("^[0-9A-F]{6}$", cookies["color"].Value);
                Assert.Contains("style=\"background-color:#" + cookies["color"].Value + ";\"", html);
            }

            // This one holds a bg value that no button sets and a color that is not six hex
            // digits, and the page must ignore both and use E5E6EA.
            var falsa = new Browser();
            falsa.Cookies.Add(new Cookie("bg", "red", "/", "localhost"));
            falsa.Cookies.Add(new Cookie("color", "zzzzzz", "/", "localhost"));
            Assert.Contains("style=\"background-color:#E5E6EA;\"", falsa.Html(Admin));
        }

        [Fact]
        public void ChosenLanguageStaysSelectedAfterTheReload()
        {
            var browser = new Browser();
            // The regex only matches options whose first attribute is value, so an option marked
            // selected is skipped, and the last one that matches is taken.
            string segundo = Regex.Matches(browser.Html(Admin), "<option value=\"(\\d+)\">").Cast<Match>().Last().Groups[1].Value;
            // Sends the event target together with the new value of the dropdown, which is what
            // its auto-postback posts.
            var escolha = browser.Post(Admin, "__EVENTTARGET", "ctl00$ddlIdioma", "ctl00$ddlIdioma", segundo);
            Assert.Equal(HttpStatusCode.Found, escolha.StatusCode);
            Assert.Equal("http://localhost:8080/" + Admin, escolha.Headers.Location.ToString());
            Assert.Contains("<option selected=\"selected\" value=\"" + segundo + "\">", browser.Html(Admin));
        }

        [Fact]
        public void TablesAreListedEditedAndTheirHooksRun()
        {
            var browser = Administrador();
            // Inserts a user directly with a known image name, so the edit page's image path can
            // be checked. RETURNING gives back the new Id.
            int id = (int)Db.Scalar("INSERT INTO \"Usuario\" (\"IdFacebook\", \"Nome\", \"Email\", \"Frase\", \"ImagemGerada\", \"Status\", \"DataCadastro\")"
                + " VALUES ('admin-test', 'Teste', 't@example.com', 'Frase', 'mst_0123456789ab.jpg', 0, now()) RETURNING \"Id\"");
            Assert.Contains("Default.aspx?table=Usuario&amp;id=" + id, browser.Html(Admin + "?table=Usuario"));
            string url = Admin + "?table=Usuario&id=" + id;
            Assert.Contains("src=\"../ImagensUsuarios/mst_0123456789ab.jpg\"", browser.Html(url));
            Assert.Equal(HttpStatusCode.Found, Salva(browser, url, "Status", "2").StatusCode);
            // Db.Scalar returns the column boxed as a short, so the expected value must be a short
            // for Equal to match.
            Assert.Equal((short)2, Db.Scalar("SELECT \"Status\" FROM \"Usuario\" WHERE \"Id\" = @p0", id));
            // Only Status was posted, and CPF must still be NULL afterwards.
            Assert.Equal(DBNull.Value, Db.Scalar("SELECT \"CPF\" FROM \"Usuario\" WHERE \"Id\" = @p0", id));

            int momento = (int)Db.Scalar("SELECT \"Id\" FROM \"Configuracao\" WHERE \"Codigo\" = 'Momento'");
            try
            {
                // Saving Momento through the admin page must switch the home page, as seen by a
                // new visitor, to the momento2 view.
                Assert.Equal(HttpStatusCode.Found, Salva(browser, Admin + "?table=Configuracao&id=" + momento, "Valor", "2").StatusCode);
                Assert.Contains("id=\"momento2\"", new Browser().Html("Default.aspx"));
            }
            finally
            {
                Db.SetConfig("Momento", "1");
            }

            Func<string, long> siglas = sigla => (long)Db.Scalar("SELECT COUNT(*) FROM \"Idioma\" WHERE \"Sigla\" = @p0", sigla);
            long antes = siglas("pt-BR");
            // An empty id opens the form for a new row. "pt BR" contains a space, so it is refused
            // with 200 and a message, and no row is stored.
            var recusada = Salva(browser, Admin + "?table=Idioma&id=", "Nome", "Teste", "Sigla", "pt BR");
            Assert.Equal(HttpStatusCode.OK, recusada.StatusCode);
            Assert.Contains("Sigla deve conter apenas letras e o caractere '-'.", Browser.Body(recusada));
            Assert.Equal(0L, siglas("pt BR"));
            // The hyphenated value is accepted. Counting relative to antes keeps the check valid
            // when earlier runs left rows behind.
            Assert.Equal(HttpStatusCode.Found, Salva(browser, Admin + "?table=Idioma&id=", "Nome", "Teste", "Sigla", "pt-BR").StatusCode);
            Assert.Equal(antes + 1, siglas("pt-BR"));
        }
    }
}
