<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Employee.aspx.cs" Inherits="PelneTo.Screens.Employee" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employees</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="First Name" AssociatedControlID="tb_First" />
        <asp:TextBox ID="tb_First" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Last Name" AssociatedControlID="tb_Last" />
        <asp:TextBox ID="tb_Last" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="User Name" AssociatedControlID="tb_User" />
        <asp:TextBox ID="tb_User" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:SqlDataSource ID="SQL_Employees" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            DeleteCommand="DELETE FROM Tbl_Employees WHERE ID = @ID">
            <DeleteParameters>
                <asp:Parameter Name="ID" Type="Int32" />
            </DeleteParameters>
        </asp:SqlDataSource>
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="EmployeesGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSorting="EmployeesGrid_Sorting" OnRowDeleting="EmployeesGrid_RowDeleting" OnRowCommand="EmployeesGrid_RowCommand"
                OnPageIndexChanging="EmployeesGrid_PageIndexChanging" OnRowDataBound="EmployeesGrid_RowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="Edit">
                        <ItemTemplate><asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:CommandField ShowDeleteButton="true" HeaderText="Delete" />
                    <asp:BoundField DataField="ID" HeaderText="ID" SortExpression="ID" />
                    <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
                    <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
                    <asp:BoundField DataField="UserName" HeaderText="User Name" SortExpression="UserName" />
                    <asp:BoundField DataField="SalaryPerHour" HeaderText="Salary Per Hour" SortExpression="SalaryPerHour" />
                    <asp:BoundField DataField="IsAdmin" HeaderText="Admin" SortExpression="IsAdmin" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="AddNew" runat="server" Text="Add New Employee" OnClick="AddNew_Click" />
    </form>
</body>
</html>
