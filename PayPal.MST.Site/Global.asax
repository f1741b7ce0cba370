<%@ Application Codebehind="Global.asax.cs" Inherits="PayPal.MST.Site.Global" Language="C#" %>
