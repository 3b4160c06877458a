<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LogIn.aspx.cs" Inherits="PelneTo.Screens.LogIn" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Log In</title></head>
<body runat="server" id="TheBody">
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" Text="User Name" AssociatedControlID="tb_UserName" />
        <asp:TextBox ID="tb_UserName" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Password" AssociatedControlID="tb_Password" />
        <asp:TextBox ID="tb_Password" runat="server" TextMode="Password" /><br />
        <asp:Button ID="btn_LogIn" runat="server" Text="Log In" OnClick="DoLogIn_Click" />
    </form>
</body>
</html>
