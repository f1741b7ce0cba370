using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using PayPal.MST.Model;

namespace PayPal.MST.Site
{
    /// <summary>
    /// Facebook's OAuth exchange: the code that Facebook sends back to Cartaz.aspx is traded for an
    /// access token, with the app's id and secret from Configuracao and the same redirect_uri that
    /// Preview sent.
    /// </summary>
    public class oAuthFacebook
    {
        public enum Method { GET, POST }

        public string Token { get; private set; }

        public void AccessTokenGet(string code)
        {
            string redirectUri = "http://" + HttpContext.Current.Request.ServerVariables["HTTP_HOST"] + "/Cartaz.aspx";
            string url = "https://graph.facebook.com/oauth/access_token?client_id=" + Configuracao.SelecionaPorCodigo("FacebookAppID").Valor
                + "&redirect_uri=" + HttpUtility.UrlEncode(redirectUri)
                + "&client_secret=" + HttpUtility.UrlEncode(Configuracao.SelecionaPorCodigo("FacebookAppSecret").Valor)
                + "&code=" + HttpUtility.UrlEncode(code);

            // The answer is form-encoded: access_token=...&expires=...
            Token = HttpUtility.ParseQueryString(WebRequest(Method.GET, url, string.Empty))["access_token"];
            if (string.IsNullOrEmpty(Token))
                throw new Exception("Facebook não devolveu o token de acesso.");
        }

        /// <summary>
        /// Sends the request and returns the response body. A POST sends postData form-encoded.
        /// </summary>
        public string WebRequest(Method method, string url, string postData)
        {
            HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
            request.Method = method.ToString();
            if (method == Method.POST)
            {
                byte[] corpo = Encoding.UTF8.GetBytes(postData);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = corpo.Length;
                using (Stream saida = request.GetRequestStream())
                    saida.Write(corpo, 0, corpo.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader leitor = new StreamReader(response.GetResponseStream()))
                return leitor.ReadToEnd();
        }
    }
}
