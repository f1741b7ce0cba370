<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="PayPal.MST.Site._Default" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:MultiView ID="mvMomentos" runat="server">
        <asp:View ID="vwMomento1" runat="server"><p id="momento1">Em breve: o concurso cultural.</p></asp:View>
        <asp:View ID="vwMomento2" runat="server"><p id="momento2">Inscrições abertas: escreva a sua frase.</p></asp:View>
        <asp:View ID="vwMomento3" runat="server"><p id="momento3">Inscrições encerradas: conheça os vencedores.</p></asp:View>
    </asp:MultiView>
</asp:Content>
