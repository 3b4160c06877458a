<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CustomerOrderHistory.aspx.cs" Inherits="PelneTo.Screens.CustomerOrderHistory" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Order History</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="LogOut" runat="server" Text="Log Out" OnClick="LogOut_Click" />
        <asp:Button ID="btnToProductsList" runat="server" Text="Back to Price List" OnClick="btnToProductsList_Click" /><br />
        <asp:SqlDataSource ID="SQL_OrderHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="OrderHeadersGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="CustomerOrderHeaderID"
                AllowSorting="true" AllowPaging="true" OnSelectedIndexChanged="OrderHeadersGrid_SelectedIndexChanged"
                OnSorting="OrderHeadersGrid_Sorting" OnPageIndexChanging="OrderHeadersGrid_PageIndexChanging" OnRowDataBound="OrderHeadersGrid_RowDataBound">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="CustomerOrderHeaderID" HeaderText="Order Number" SortExpression="CustomerOrderHeaderID" />
                    <asp:BoundField DataField="OrderDate" HeaderText="Order Date" SortExpression="OrderDate" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:SqlDataSource ID="SQL_OrderDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="OrderDetailGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true"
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
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
