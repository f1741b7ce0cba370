<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Manifesto.aspx.cs" Inherits="PayPal.MST.Site.Manifesto" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Manifesto</h1>
</asp:Content>
