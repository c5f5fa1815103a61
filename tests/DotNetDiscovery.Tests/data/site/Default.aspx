<%@ Page Language="C#" CodeFile="Default.aspx.cs" Inherits="Home" %>
<html><body>hi</body></html>
