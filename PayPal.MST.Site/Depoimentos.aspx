<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Depoimentos.aspx.cs" Inherits="PayPal.MST.Site.Depoimentos" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <div id="video1" runat="server">Depoimento 1</div>
    <div id="video2" runat="server">Depoimento 2</div>
    <div id="video3" runat="server">Depoimento 3</div>
    <ul>
        <li id="lista1" runat="server"><a href="Depoimentos.aspx?v=1">Depoimento 1</a></li>
        <li id="lista2" runat="server"><a href="Depoimentos.aspx?v=2">Depoimento 2</a></li>
        <li id="lista3" runat="server"><a href="Depoimentos.aspx?v=3">Depoimento 3</a></li>
    </ul>
</asp:Content>
