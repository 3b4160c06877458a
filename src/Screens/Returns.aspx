<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Returns.aspx.cs" Inherits="PelneTo.Screens.Returns" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Returns</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" />
        <asp:Button ID="NewReturn" runat="server" Text="New Return" OnClick="NewReturn_Click" /><br />
        <asp:Label ID="Label8" runat="server" Text="Return Number" /> <asp:TextBox ID="txtReturnInvoice" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Code" /> <asp:TextBox ID="tb_ItemNo" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Description" /> <asp:TextBox ID="tb_ItemDesc" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="From" /> <asp:TextBox ID="tb_DateStart" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="To" /> <asp:TextBox ID="tb_DateEnd" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Warehouses" />
        <asp:ListBox ID="lb_Warehouse" runat="server" SelectionMode="Multiple" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID" />
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Label ID="Label5" runat="server" Text="Employees" />
        <asp:ListBox ID="lb_Employees" runat="server" SelectionMode="Multiple" DataSourceID="sds_employee" DataTextField="Name" DataValueField="ID" />
        <asp:SqlDataSource ID="sds_employee" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Employees WHERE ID > 0 ORDER BY FirstName" />
        <asp:Label ID="Label7" runat="server" Text="Customer" />
        <asp:DropDownList ID="dd_Customer" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Customer" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="0" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Customer" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Customers WHERE ID > 0 ORDER BY FirstName" />
        <asp:Button ID="Search" runat="server" Text="Search" OnClick="Search_Click" />
        <asp:SqlDataSource ID="SQL_ReturnHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="ReturnHeaderGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSelectedIndexChanged="ReturnHeaderGrid_SelectedIndexChanged" OnSorting="ReturnHeaderGrid_Sorting" OnRowDataBound="ReturnHeaderGrid_RowDataBound"
                OnPageIndexChanging="ReturnHeaderGrid_PageIndexChanging" OnRowCommand="ReturnHeaderGrid_RowCommand">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" HeaderText="Select" />
                    <asp:BoundField DataField="ID" HeaderText="Return Number" SortExpression="ID" />
                    <asp:BoundField DataField="ReturnDate" HeaderText="Return Date" SortExpression="ReturnDate" />
                    <asp:BoundField DataField="Warehouse" HeaderText="Warehouse" SortExpression="Warehouse" />
                    <asp:BoundField DataField="ReturnBy" HeaderText="Return By" SortExpression="ReturnBy" />
                    <asp:BoundField DataField="Customer" HeaderText="Customer" SortExpression="Customer" />
                    <asp:BoundField DataField="Notes" HeaderText="Notes" SortExpression="Notes" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:SqlDataSource ID="SQL_ReturnDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="ReturnDetailGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true"
                OnSorting="ReturnDetailGrid_Sorting" OnRowDataBound="ReturnDetailGrid_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" SortExpression="ItemDesc" />
                    <asp:BoundField DataField="ItemQuantity" HeaderText="Quantity" SortExpression="ItemQuantity" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
