<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProductionOrderBasedOnCustomerOrder.aspx.cs" Inherits="PelneTo.Screens.ProductionOrderBasedOnCustomerOrder" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Production Order from Customer Orders</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Menu" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label2" runat="server" Text="Warehouse" AssociatedControlID="DDWarehouse" />
        <asp:DropDownList ID="DDWarehouse" runat="server" DataSourceID="SqlDataSourceWarehouse" DataTextField="Location" DataValueField="ID"
            AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="DDWarehouse_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="SqlDataSourceWarehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, Location FROM Tbl_Warehouse" />
        <asp:Button ID="btnGetItemsToOrder" runat="server" Text="Get Items To Order" OnClick="btnGetItemsToOrder_Click" />
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="OrderVsInventoryGrid" runat="server" AutoGenerateColumns="false" OnRowDataBound="OrderVsInventoryGrid_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" />
                    <asp:BoundField DataField="Code" HeaderText="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="QuantityOrdered" HeaderText="Ordered" />
                    <asp:BoundField DataField="QtyInTransit" HeaderText="In Transit" />
                    <asp:BoundField DataField="PhysicalAmount" HeaderText="In Warehouse" />
                    <asp:BoundField DataField="QtyReservedForSale" HeaderText="Reserved" />
                    <asp:TemplateField HeaderText="To Order">
                        <ItemTemplate><asp:Label ID="LblToOrder" runat="server" Text='<%# ComputeItemsToOrder(Eval("QtyInTransit"), Eval("PhysicalAmount"), Eval("QtyReservedForSale"), Eval("QuantityOrdered")) %>' /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="btnMakeProductionOrder" runat="server" Text="Make Production Order" OnClick="btnMakeProductionOrder_Click" />
        <asp:HiddenField ID="hiddenProductionOrderHeaderID" runat="server" />
        <asp:Label ID="LblProductionOrderStatus" runat="server" />
    </form>
</body>
</html>
