<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Preview.aspx.cs" Inherits="PayPal.MST.Site.Preview" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Literal ID="litIntroducao" runat="server">Veja como ficou o seu cartaz:</asp:Literal>
    <asp:Image ID="imgGerada" runat="server" Visible="false" />
    <asp:CheckBox ID="chkRegulamento" runat="server" Text="Li e aceito o regulamento" />
    <asp:ImageButton ID="lkCompartilhar" runat="server" AlternateText="Compartilhar no Facebook" OnClick="lkCompartilhar_Click" />
</asp:Content>
