// Stand-in for Facebook's Graph API (a sign-in service that can't be reached from here), served
// over HTTPS as graph.facebook.com on this machine: /oauth/authorize, /oauth/access_token, /me and
// /me/feed. It knows one app, whose id and secret it is started with; all it returns comes from what
// it was given. Usage: mono GraphStandIn.exe APP_ID APP_SECRET [PREFIX]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

class GraphStandIn
{
    class User { public string id, first_name, last_name, email; }
    class Code { public User User; public string RedirectUri; }

    static readonly Dictionary<string, User> usersByEmail = new Dictionary<string, User>();
    static readonly Dictionary<string, Code> codes = new Dictionary<string, Code>();
    static readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
    static readonly Dictionary<string, List<Dictionary<string, string>>> feeds = new Dictionary<string, List<Dictionary<string, string>>>();
    static readonly JavaScriptSerializer json = new JavaScriptSerializer();

    static void Main(string[] args)
    {
        string appId = args[0], appSecret = args[1];
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(args.Length > 2 ? args[2] : "https://+:443/");
        listener.Start();
        Console.WriteLine("Graph stand-in listening");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            int status = 200;
            string body;
            try
            {
                body = Answer(context, appId, appSecret, ref status);
            }
            catch (Exception ex)
            {
                status = 400;
                body = json.Serialize(new { error = new { type = "OAuthException", message = ex.Message } });
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            context.Response.StatusCode = status;
            context.Response.ContentType = body != null && body.StartsWith("<") ? "text/html; charset=utf-8" : "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static string Answer(HttpListenerContext context, string appId, string appSecret, ref int status)
    {
        HttpListenerRequest request = context.Request;
        NameValueCollection values = request.QueryString;
        if (request.HttpMethod == "POST")
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                values.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));

        switch (request.Url.AbsolutePath)
        {
            case "/oauth/authorize":
                // No password is asked for: any e-mail posted here signs in, creating the user the
                // first time and overwriting the names each time. Facebook signs in only an
                // existing account, and only with its password.
                if (values["client_id"] != appId)
                    throw new Exception("Invalid client_id");
                if (string.IsNullOrEmpty(values["email"]))
                    return "<html><body><form method=\"post\"><input type=\"hidden\" name=\"client_id\" value=\"" + HttpUtility.HtmlAttributeEncode(appId)
                        + "\" /><input type=\"hidden\" name=\"redirect_uri\" value=\"" + HttpUtility.HtmlAttributeEncode(values["redirect_uri"])
                        + "\" />First name <input name=\"first_name\" /> Last name <input name=\"last_name\" /> E-mail <input name=\"email\" />"
                        + " <input type=\"submit\" value=\"Log in\" /></form></body></html>";
                User user;
                if (!usersByEmail.TryGetValue(values["email"], out user))
                    usersByEmail[values["email"]] = user = new User { id = IdOf(values["email"]), email = values["email"] };
                user.first_name = values["first_name"];
                user.last_name = values["last_name"];
                string code = Guid.NewGuid().ToString("N");
                codes[code] = new Code { User = user, RedirectUri = values["redirect_uri"] };
                status = 302;
                context.Response.RedirectLocation = values["redirect_uri"] + (values["redirect_uri"].Contains("?") ? "&" : "?") + "code=" + code;
                return null;

            case "/oauth/access_token":
                Code given;
                if (values["client_id"] != appId || values["client_secret"] != appSecret)
                    throw new Exception("Error validating client secret.");
                if (values["code"] == null || !codes.TryGetValue(values["code"], out given) || given.RedirectUri != values["redirect_uri"])
                    throw new Exception("Invalid verification code format.");
                codes.Remove(values["code"]);
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = given.User;
                // The expires value is fixed, and this token never expires, unlike Facebook's
                // tokens. Codes, tokens, users and feeds are held only in memory, so they are gone
                // after a restart.
                return "access_token=" + token + "&expires=5183999";

            case "/me":
                return json.Serialize(Me(values));

            case "/me/feed":
                User owner = Me(values);
                List<Dictionary<string, string>> feed;
                if (!feeds.TryGetValue(owner.id, out feed))
                    feeds[owner.id] = feed = new List<Dictionary<string, string>>();
                if (request.HttpMethod != "POST")
                    return json.Serialize(new { data = feed });
                // Every posted field except the token is stored unchecked. The id is the owner's
                // id, "_" and the post's position, so the first post is "123_1".
                Dictionary<string, string> post = values.AllKeys.Where(k => k != "access_token").ToDictionary(k => k, k => values[k]);
                post["id"] = owner.id + "_" + (feed.Count + 1);
                feed.Add(post);
                return json.Serialize(new { id = post["id"] });

            default:
                status = 404;
                return json.Serialize(new { error = new { message = "Unknown path " + request.Url.AbsolutePath } });
        }
    }

    /// <summary>A user's id follows from the e-mail, so it stays the same when the stand-in restarts.</summary>
    static string IdOf(string email)
    {
        using (MD5 md5 = MD5.Create())
            return (BitConverter.ToUInt64(md5.ComputeHash(Encoding.UTF8.GetBytes(email.ToLowerInvariant())), 0) % 1000000000000000).ToString();
    }

    static User Me(NameValueCollection values)
    {
        User user;
        if (values["access_token"] == null || !tokens.TryGetValue(values["access_token"], out user))
            throw new Exception("Invalid OAuth access token.");
        return user;
    }
}
