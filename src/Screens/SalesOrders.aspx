<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SalesOrders.aspx.cs" Inherits="PelneTo.Screens.SalesOrders" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Sales</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" />
        <asp:Button ID="NewSale" runat="server" Text="New Sale" OnClick="NewSale_Click" />
        <asp:Button ID="btnSalesSearch" runat="server" Text="Sales Search" OnClick="btnSalesSearch_Click" />
        <asp:Button ID="btnSalesUsingCustomerOrder" runat="server" Text="Sale from Customer Order" OnClick="btnSalesUsingCustomerOrder_Click" /><br />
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
        <asp:SqlDataSource ID="SQL_SaleHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:SqlDataSource ID="PaymentTypeDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT PaymentTypeID, TypeDescription FROM Tbl_PaymentType ORDER BY PaymentTypeID" />
        <asp:SqlDataSource ID="PaymentStatusDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT PaymentStatusID, StatusDescription FROM Tbl_PaymentStatus ORDER BY PaymentStatusID" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="SaleHeaderGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSelectedIndexChanged="SaleHeaderGrid_SelectedIndexChanged" OnSorting="SaleHeaderGrid_Sorting" OnRowCommand="SaleHeaderGrid_RowCommand"
                OnRowDataBound="SaleHeaderGrid_RowDataBound" OnPageIndexChanging="SaleHeaderGrid_PageIndexChanging">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" HeaderText="Select" />
                    <asp:BoundField DataField="ID" HeaderText="Invoice Number" SortExpression="ID" />
                    <asp:BoundField DataField="SaleDate" HeaderText="Sale Date" SortExpression="SaleDate" />
                    <asp:BoundField DataField="Customer" HeaderText="Customer" SortExpression="Customer" />
                    <asp:BoundField DataField="Warehouse" HeaderText="Warehouse" SortExpression="Warehouse" />
                    <asp:BoundField DataField="SoldBy" HeaderText="Sold By" SortExpression="SoldBy" />
                    <asp:BoundField DataField="TypeDescription" HeaderText="Payment Type" SortExpression="TypeDescription" />
                    <asp:BoundField DataField="ChequeNumber" HeaderText="Cheque Number" SortExpression="ChequeNumber" />
                    <asp:BoundField DataField="ReceivedDate" HeaderText="Received Date" SortExpression="ReceivedDate" />
                    <asp:TemplateField HeaderText="Payment Status" SortExpression="StatusDescription">
                        <ItemTemplate><asp:Label ID="lblPaymentStatus" runat="server" Text='<%# Eval("StatusDescription") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Notes" HeaderText="Notes" SortExpression="Notes" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:SqlDataSource ID="SQL_SaleDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="SaleDetailGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true"
                OnSorting="SaleDetailGrid_Sorting" OnRowDataBound="SaleDetailGrid_RowDataBound">
                <Columns>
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
