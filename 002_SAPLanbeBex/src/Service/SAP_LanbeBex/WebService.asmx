<%@ WebService Language="C#" CodeBehind="WebService.asmx.cs" Class="LanbeBex.WebService1" %>
