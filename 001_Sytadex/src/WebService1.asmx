<%@ WebService Language="C#" CodeBehind="Connected_Services/Sytadex/WebService1.cs" Class="Sytadex.WebService1" %>
