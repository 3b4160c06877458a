<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProductionOrder.aspx.cs" Inherits="PelneTo.Screens.ProductionOrder" EnableEventValidation="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Production Orders</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Menu" OnClick="toLanding_Click" />
        <asp:Button ID="btnViewCustomerOrders" runat="server" Text="Customer Orders" OnClick="btnViewCustomerOrders_Click" />
        <asp:Button ID="btnAddProductionOrder" runat="server" Text="New Production Order" OnClick="btnAddProductionOrder_Click" />
        <asp:Button ID="btnMakeProductionOrderBasedOnCustomerOrders" runat="server" Text="Production Order from Customer Orders" OnClick="btnMakeProductionOrderBasedOnCustomerOrders_Click" />
        <asp:Button ID="btnListOfProductionEntries" runat="server" Text="Production Entries" OnClick="btnListOfProductionEntries_Click" /><br />

        <asp:Label ID="Label1" runat="server" Text="Item Code" AssociatedControlID="txtItemNo" />
        <asp:TextBox ID="txtItemNo" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="Production Order Number" AssociatedControlID="txtProductionOrderNumber" />
        <asp:TextBox ID="txtProductionOrderNumber" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="State" AssociatedControlID="DDStatus" />
        <asp:DropDownList ID="DDStatus" runat="server">
            <asp:ListItem Value="0" Text="Any" />
            <asp:ListItem Value="Pending" Text="Pending" />
            <asp:ListItem Value="Released" Text="Released" />
            <asp:ListItem Value="Closed" Text="Closed" />
        </asp:DropDownList>
        <asp:Label ID="Label4" runat="server" Text="Requested By" AssociatedControlID="tb_RequestedBy" />
        <asp:TextBox ID="tb_RequestedBy" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />

        <asp:SqlDataSource ID="SQL_ProductionOrderHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="ProductionHeaderGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID"
                AllowSorting="true" OnSorting="ProductionHeaderGrid_Sorting1"
                AllowPaging="true" PageSize="5" OnPageIndexChanging="ProductionHeaderGrid_PageIndexChanging"
                OnRowDataBound="ProductionHeaderGrid_RowDataBound" OnDataBound="ProductionHeaderGrid_DataBound">
                <Columns>
                    <asp:TemplateField HeaderText="View">
                        <ItemTemplate><asp:Button ID="btnViewOrderDetails" runat="server" Text="View" OnClick="btnViewOrderDetails_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="ID" HeaderText="Order Number" SortExpression="ID" />
                    <asp:BoundField DataField="EmployeeName" HeaderText="Requested By" SortExpression="EmployeeName" />
                    <asp:BoundField DataField="WarehouseName" HeaderText="Warehouse" SortExpression="WarehouseName" />
                    <asp:BoundField DataField="OrderDate" HeaderText="Order Date" SortExpression="OrderDate" />
                    <asp:BoundField DataField="ReleaseDate" HeaderText="Release Date" SortExpression="ReleaseDate" />
                    <asp:BoundField DataField="ClosedDate" HeaderText="Closed Date" SortExpression="ClosedDate" />
                    <asp:BoundField DataField="OrderState" HeaderText="State" SortExpression="OrderState" />
                    <asp:TemplateField HeaderText="Release">
                        <ItemTemplate><asp:Button ID="btnRelease" runat="server" Text="Release" Enabled="false" OnClick="btnRelease_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Close">
                        <ItemTemplate><asp:Button ID="btnClose" runat="server" Text="Close" Enabled="false" OnClick="btnClose_Click" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>

        <asp:SqlDataSource ID="SQL_ProductionOrderDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true"
                OnSorting="DetailsGrid_Sorting" OnRowDataBound="DetailsGrid_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="DetailID" HeaderText="Line" SortExpression="DetailID" />
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
                    <asp:BoundField DataField="Measure" HeaderText="Measure" SortExpression="Measure" />
                    <asp:BoundField DataField="Notes" HeaderText="Notes" SortExpression="Notes" />
                    <asp:BoundField DataField="QuantityOrdered" HeaderText="Quantity" SortExpression="QuantityOrdered" />
                    <asp:BoundField DataField="CustomerOrderID" HeaderText="Customer Order" SortExpression="CustomerOrderID" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="btnExportToExcel" runat="server" Text="Export to Excel" OnClick="btnExportToExcel_Click" />
    </form>
</body>
</html>
