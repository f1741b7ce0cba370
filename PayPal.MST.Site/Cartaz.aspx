<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Cartaz.aspx.cs" Inherits="PayPal.MST.Site.Cartaz" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Literal ID="litMensagem" runat="server" />
    <asp:Image ID="imgGerada" runat="server" />
</asp:Content>
