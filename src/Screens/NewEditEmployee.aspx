<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewEditEmployee.aspx.cs" Inherits="PelneTo.Screens.NewEditEmployee" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="First Name" AssociatedControlID="tb_EmployeeFirstName" />
        <asp:TextBox ID="tb_EmployeeFirstName" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Last Name" AssociatedControlID="tb_EmployeeLastName" />
        <asp:TextBox ID="tb_EmployeeLastName" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="User Name" AssociatedControlID="tb_UserName" />
        <asp:TextBox ID="tb_UserName" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Password" AssociatedControlID="tb_Password" />
        <asp:TextBox ID="tb_Password" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Salary Per Hour" AssociatedControlID="txtSalary" />
        <asp:TextBox ID="txtSalary" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Admin" AssociatedControlID="chkAdmin" />
        <asp:CheckBox ID="chkAdmin" runat="server" /><br />
        <asp:HiddenField ID="HiddenPassedID" runat="server" Value="-1" />
        <asp:Button ID="AddNew" runat="server" Text="Save" OnClick="AddNew_Click" />
        <asp:Button ID="Cancel2" runat="server" Text="Cancel" OnClick="Cancel_Click" />
    </form>
</body>
</html>
