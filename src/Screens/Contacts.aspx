<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Contacts.aspx.cs" Inherits="PelneTo.Screens.Contacts" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Customers</title></head>
<body runat="server" id="TheBody">
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label2" runat="server" Text="First Name" AssociatedControlID="tb_FirstName" />
        <asp:TextBox ID="tb_FirstName" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="Last Name" AssociatedControlID="tb_LastName" />
        <asp:TextBox ID="tb_LastName" runat="server" />
        <asp:Button ID="Search" runat="server" Text="Search" OnClick="Search_Click" />
        <asp:SqlDataSource ID="SQL_Contacts" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            DeleteCommand="DELETE FROM Tbl_Address WHERE CustomerID = @ID; DELETE FROM Tbl_Customers WHERE ID = @ID">
            <DeleteParameters>
                <asp:Parameter Name="ID" Type="Int32" />
            </DeleteParameters>
        </asp:SqlDataSource>
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="CustomersGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSorting="CustomersGrid_Sorting" OnRowDeleting="CustomersGrid_RowDeleting" OnRowCommand="CustomersGrid_RowCommand"
                OnRowDataBound="CustomersGrid_RowDataBound" OnPageIndexChanging="CustomersGrid_PageIndexChanging">
                <Columns>
                    <asp:TemplateField HeaderText="Edit">
                        <ItemTemplate><asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:CommandField ShowDeleteButton="true" HeaderText="Delete" />
                    <asp:BoundField DataField="ID" HeaderText="ID" SortExpression="ID" />
                    <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
                    <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
                    <asp:BoundField DataField="UserName" HeaderText="User Name" SortExpression="UserName" />
                    <asp:BoundField DataField="Email" HeaderText="Email" SortExpression="Email" />
                    <asp:BoundField DataField="Phone" HeaderText="Phone" SortExpression="Phone" />
                    <asp:BoundField DataField="Mobile" HeaderText="Mobile" SortExpression="Mobile" />
                    <asp:BoundField DataField="Fax" HeaderText="Fax" SortExpression="Fax" />
                    <asp:BoundField DataField="Company" HeaderText="Company" SortExpression="Company" />
                    <asp:BoundField DataField="Website" HeaderText="Website" SortExpression="Website" />
                    <asp:BoundField DataField="Notes" HeaderText="Notes" SortExpression="Notes" />
                    <asp:BoundField DataField="IsWholeSaleCustomer" HeaderText="Wholesale" SortExpression="IsWholeSaleCustomer" />
                    <asp:BoundField DataField="IsRetailCustomer" HeaderText="Retail" SortExpression="IsRetailCustomer" />
                    <asp:BoundField DataField="PriceList" HeaderText="Price List" SortExpression="PriceList" />
                    <asp:TemplateField HeaderText="Home Address">
                        <ItemTemplate><%# GetAddress(Eval("ID"), "Home") %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Work Address">
                        <ItemTemplate><%# GetAddress(Eval("ID"), "Work") %></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="AddNew2" runat="server" Text="Add New Customer" OnClick="AddNew_Click" />
    </form>
</body>
</html>
