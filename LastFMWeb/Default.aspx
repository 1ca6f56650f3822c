<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="LastFMWeb.Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Last.fm</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Image ID="ImageCover" runat="server" />
        <h1><asp:Label ID="LabelArtist" runat="server" /></h1>
        <p><asp:Label ID="LabelTags" runat="server" /></p>
        <h2><asp:Label ID="lblAlbum" runat="server" /></h2>
        <h3><asp:Label ID="LabelAlbum" runat="server" /></h3>
        <p><asp:Label ID="LabelWiki" runat="server" /></p>
        <p><asp:Label ID="LabelWikipedia" runat="server" /></p>
        <h2><asp:Label ID="lblBio" runat="server" /></h2>
        <p><asp:Label ID="LabelBio" runat="server" /></p>
        <h2><asp:Label ID="lblEvents" runat="server" /></h2>
        <asp:Literal ID="Litevents" runat="server" />
    </form>
</body>
</html>
