// Stand-in for the Facebook C# SDK, which is not served: only the members the site calls.
// Post sends a real HTTP POST of the parameters and the token to the Graph API.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace Facebook
{
    public class FacebookClient
    {
        private readonly string accessToken;

        public FacebookClient(string accessToken)
        {
            this.accessToken = accessToken;
        }

        public object Post(string path, IDictionary<string, object> parameters)
        {
            NameValueCollection form = new NameValueCollection();
            foreach (KeyValuePair<string, object> parameter in parameters)
                form[parameter.Key] = System.Convert.ToString(parameter.Value);
            form["access_token"] = accessToken;
            using (WebClient client = new WebClient())
                return Encoding.UTF8.GetString(client.UploadValues("https://graph.facebook.com" + path, form));
        }
    }
}
