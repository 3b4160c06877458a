<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReceiveUsingPONumber.aspx.cs" Inherits="PelneTo.Screens.ReceiveUsingPONumber" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Receive using PO Number</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toBackToReceiving" runat="server" Text="Receiving" OnClick="toReceiving_Click" /><br />
        <asp:Label ID="Label7" runat="server" Text="Production Order" AssociatedControlID="DDProductionOrderNumber" />
        <asp:DropDownList ID="DDProductionOrderNumber" runat="server" DataSourceID="sds_productionordernumber" DataTextField="ID" DataValueField="ID"
            AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="DDProductionOrderNumber_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="Select Production Order" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_productionordernumber" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID FROM Tbl_ProductionOrderHeader WHERE OrderState = 'Released'" />
        <asp:Button ID="btn_AddItem" runat="server" Text="Add" OnClick="btn_AddItem_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID" AppendDataBoundItems="true">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, Location FROM Tbl_Warehouse" />
        <asp:Label ID="Label2" runat="server" Text="Receive Date" AssociatedControlID="txtReceiveDate" />
        <asp:TextBox ID="txtReceiveDate" runat="server" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" OnSorting="DetailsGrid_Sorting">
                <Columns>
                    <asp:BoundField DataField="ProductionOrderNumber" HeaderText="PO Number" />
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" />
                    <asp:BoundField DataField="Code" HeaderText="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="Description" HeaderText="Description" HtmlEncode="false" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="btnReceiveItems" runat="server" Text="Receive Items" OnClick="btnReceiveItems_Click" />
    </form>
</body>
</html>
