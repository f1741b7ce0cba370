/*
 * ASP.NET application class that wires the application and session lifecycle events. All five
 * handlers have empty bodies, so startup, errors, shutdown, session start and session end get the
 * platform's default handling.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace PayPal.MST.Site
{
    public class Global : System.Web.HttpApplication
    {

        private void Application_Start(object sender, EventArgs e)
        {

        }

        private void Application_End(object sender, EventArgs e)
        {
        }

        private void Application_Error(object sender, EventArgs e)
        {
        }

        private void Session_Start(object sender, EventArgs e)
        {

        }

        private void Session_End(object sender, EventArgs e)
        {
        }
    }
}
