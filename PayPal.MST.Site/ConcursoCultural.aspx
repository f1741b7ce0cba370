<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="ConcursoCultural.aspx.cs" Inherits="PayPal.MST.Site.ConcursoCultural" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:TextBox ID="txtFrase" runat="server" MaxLength="100" />
    <asp:Image ID="imgPreview" runat="server" />
    <asp:ImageButton ID="btEnviar" runat="server" AlternateText="Enviar" OnClick="btEnviar_Click" />
</asp:Content>
