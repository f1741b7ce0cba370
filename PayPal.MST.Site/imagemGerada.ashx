<%@ WebHandler Language="C#" CodeBehind="imagemGerada.ashx.cs" Class="PayPal.MST.Site.imagemGerada" %>
