<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CustomerOrders.aspx.cs" Inherits="PelneTo.Screens.CustomerOrders" EnableEventValidation="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Customer Orders</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Menu" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="Customer" AssociatedControlID="dd_Customer" />
        <asp:DropDownList ID="dd_Customer" runat="server" DataSourceID="sds_Customer" DataTextField="CustomerName" DataValueField="ID"
            AppendDataBoundItems="true" OnSelectedIndexChanged="dd_Customer_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="All" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Customer" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, FirstName + ' ' + LastName AS CustomerName FROM Tbl_Customers ORDER BY FirstName, LastName" />
        <asp:Label ID="Label2" runat="server" Text="Order Number" AssociatedControlID="txtOrderID" />
        <asp:TextBox ID="txtOrderID" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="Code" AssociatedControlID="txtCode" />
        <asp:TextBox ID="txtCode" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Order Date From" AssociatedControlID="txtOrderDateStart" />
        <asp:TextBox ID="txtOrderDateStart" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="To" AssociatedControlID="txtOrderDateEnd" />
        <asp:TextBox ID="txtOrderDateEnd" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="Description" AssociatedControlID="txtDescription" />
        <asp:TextBox ID="txtDescription" runat="server" /><br />
        <asp:Label ID="Label9" runat="server" Text="Line Status" AssociatedControlID="DDStatus" />
        <asp:DropDownList ID="DDStatus" runat="server">
            <asp:ListItem Value="0" Text="All" />
            <asp:ListItem Value="NotOrderedYet" Text="Not Ordered Yet" />
            <asp:ListItem Value="OrderedOrAvailable" Text="Ordered or Available" />
        </asp:DropDownList>
        <asp:Label ID="Label7" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:SqlDataSource ID="SQL_OrderHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="OrderHeadersGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="CustomerOrderHeaderID"
                AllowSorting="true" AllowPaging="true" OnSelectedIndexChanged="OrderHeadersGrid_SelectedIndexChanged"
                OnSorting="OrderHeadersGrid_Sorting" OnPageIndexChanging="OrderHeadersGrid_PageIndexChanging" OnRowDataBound="OrderHeadersGrid_RowDataBound">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="CustomerOrderHeaderID" HeaderText="Order Number" SortExpression="CustomerOrderHeaderID" />
                    <asp:BoundField DataField="Customer" HeaderText="Customer" SortExpression="Customer" />
                    <asp:BoundField DataField="OrderDate" HeaderText="Order Date" SortExpression="OrderDate" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:SqlDataSource ID="SQL_OrderDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="OrderDetailGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true" AllowSorting="true"
                OnSorting="OrderDetailGrid_Sorting" OnRowDataBound="OrderDetailGrid_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="CustomerOrderDetailID" HeaderText="Line" SortExpression="CustomerOrderDetailID" />
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
                    <asp:BoundField DataField="Measure" HeaderText="Measure" SortExpression="Measure" />
                    <asp:BoundField DataField="Notes" HeaderText="Notes" SortExpression="Notes" />
                    <asp:BoundField DataField="QuantityOrdered" HeaderText="Quantity" SortExpression="QuantityOrdered" />
                    <asp:BoundField DataField="UnitPrice" HeaderText="Unit Price" SortExpression="UnitPrice" />
                    <asp:BoundField DataField="TotalPrice" HeaderText="Total Price" SortExpression="TotalPrice" />
                    <asp:BoundField DataField="ProductionOrderStatus" HeaderText="Status" SortExpression="ProductionOrderStatus" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="btnExportToExcel" runat="server" Text="Export to Excel" OnClick="btnExportToExcel_Click" />
    </form>
</body>
</html>
