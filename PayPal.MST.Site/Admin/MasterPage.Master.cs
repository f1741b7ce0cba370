/*
 * Admin master page that sets the page background colour and greets a signed-in user. On the first
 * GET it restores the colour from the bg and color cookies, or falls back to blue/E5E6EA. It then
 * asks LoginSystem whether a session exists, which decides the page links, the welcome text and
 * the end-session button. Every colour change goes through SetBodyStyle, which checks the hex
 * value and rewrites both cookies. Picking a language stores it in Session and reloads the URL, so
 * this first-load path runs again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;

using DynamicSite;


namespace PayPal.MST.Site.Admin
{
    public partial class MasterPage : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack == false)
            {
                if (Request.Cookies["bg"] == null)
                {
                    // With no bg cookie yet, the default theme is applied, and SetBodyStyle also
                    // writes the cookies for the next request.
                    SetBodyStyle("blue", "E5E6EA");
                }
                else
                {
                    SetBodyStyle(Request.Cookies["bg"].Value, Request.Cookies["color"].Value);
                }

                LoginSystem login = new LoginSystem(); //verifica se a session esta ativa

                // Any authenticated user gets the page links. The greeting and the end-session
                // button appear only when the session is also active.
                if (login.UserIsAuthenticated())
                {
                    Common.AddPagesLink(lblLinks, "");

                    if (login.IsActive == true)
                    {
                        btnEndSession.Visible = true;
                        lblInfo.Text = string.Format("<b>Bem-vindo</b> {0}. <b>Acesso</b> nº {1}.", login.AdminUserSession.Name, login.AdminUserSession.AccessCount, login.AdminUserSession.AccessLastDate);
                    }
                }
            }
        }

        protected void btnChangeBg_Click(object sender, EventArgs e)
        {
            // The clicked button carries the theme name in CommandName and the hex colour in
            // CommandArgument. The sender must be a Button or the cast throws.
            SetBodyStyle(((Button)sender).CommandName, ((Button)sender).CommandArgument);
        }

        private void SetBodyStyle(string bg, string color)
        {
            // A colour that is not one or more hex digits resets both values to the default pair.
            // For example, color "E5E6EA" yields the style background-color:#E5E6EA;.
            if (!IsHexColor(color))
            {
                bg = "blue";
                color = "E5E6EA";
            }

            body1.Attributes["style"] = string.Format("background-color:#{0};", color);
            Response.Cookies["bg"].Value = bg;
            Response.Cookies["color"].Value = color;

            // Both cookies expire at the start of tomorrow in server local time, because
            // DateTime.Today has no time part.
            Response.Cookies["bg"].Expires = Response.Cookies["color"].Expires = DateTime.Today.AddDays(1);
        }

        private static bool IsHexColor(string color)
        {
            // Any number of hex digits is accepted, so "FFF" and "E5E6EA" both pass. Null fails,
            // and so does an empty string, because + needs at least one digit.
            return color != null && Regex.IsMatch(color, "^[0-9A-Fa-f]+$");
        }

        protected void btnEndSession_Click(object sender, EventArgs e)
        {
            LoginSystem login = new DynamicSite.Admin();
            login.EndUserSession();
        }

        protected void ddlIdioma_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Session["IdIdioma"] = this.ddlIdioma.SelectedValue;
            // Redirecting to the same URL makes the next request a fresh GET. Page_Load's
            // first-load branch then runs again with the new language already in Session.
            Response.Redirect(Request.Url.ToString());
        }
    }
}
