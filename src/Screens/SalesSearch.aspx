<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SalesSearch.aspx.cs" Inherits="PelneTo.Screens.SalesSearch" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Sales Search</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label8" runat="server" Text="Invoice Number" /> <asp:TextBox ID="txtInvoice" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Code" /> <asp:TextBox ID="tb_ItemNo" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Description" /> <asp:TextBox ID="tb_ItemDesc" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Warehouse" />
        <asp:DropDownList ID="DD_Warehouse" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="0" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Label ID="Label5" runat="server" Text="Employee" />
        <asp:DropDownList ID="DD_Employees" runat="server" AppendDataBoundItems="true" DataSourceID="sds_employee" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="0" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_employee" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Employees WHERE ID > 0 ORDER BY FirstName" /><br />
        <asp:Label ID="Label3" runat="server" Text="From" /> <asp:TextBox ID="tb_DateStart" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="To" /> <asp:TextBox ID="tb_DateEnd" runat="server" />
        <asp:Label ID="Label7" runat="server" Text="Customer" />
        <asp:DropDownList ID="dd_Customer" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Customer" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="0" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Customer" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Customers WHERE ID > 0 ORDER BY FirstName" />
        <asp:Button ID="Search" runat="server" Text="Search" OnClick="Search_Click" />
        <asp:SqlDataSource ID="SQL_SaleDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="SaleDetailGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true" ShowFooter="true"
                OnRowDataBound="SaleDetailGrid_RowDataBound" OnSorting="SaleDetailGrid_Sorting" OnSorted="SaleDetailGrid_Sorted"
                OnPageIndexChanging="SaleDetailGrid_PageIndexChanging" OnDataBound="SaleDetailGrid_DataBound">
                <Columns>
                    <asp:BoundField DataField="HeaderID" HeaderText="Invoice Number" SortExpression="HeaderID" />
                    <asp:BoundField DataField="SaleDate" HeaderText="Sale Date" SortExpression="SaleDate" />
                    <asp:BoundField DataField="Location" HeaderText="Warehouse" SortExpression="Location" />
                    <asp:BoundField DataField="Employee" HeaderText="Sold By" SortExpression="Employee" />
                    <asp:BoundField DataField="Customer" HeaderText="Customer" SortExpression="Customer" />
                    <asp:BoundField DataField="ChequeNumber" HeaderText="Cheque Number" SortExpression="ChequeNumber" />
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" SortExpression="ItemDesc" />
                    <asp:BoundField DataField="ItemQuantity" HeaderText="Quantity" SortExpression="ItemQuantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" SortExpression="UnitCost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" SortExpression="TotalCost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
