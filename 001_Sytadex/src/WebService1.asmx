<%@ WebService Language="C#" CodeBehind="WebService1.asmx.cs" Class="Sytadex.WebService1" %>
