<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InventoryDetail.aspx.cs" Inherits="PelneTo.Screens.InventoryDetail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inventory Detail</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="Button1" runat="server" Text="Home" OnClick="toLanding_Click" />
        <asp:Button ID="btn_ToInventory" runat="server" Text="Inventory" OnClick="btn_ToInventory_Click" /><br />
        <asp:GridView ID="InventoryDetailGrid" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="Location" HeaderText="Warehouse" />
                <asp:BoundField DataField="Code" HeaderText="Code" />
                <asp:BoundField DataField="Description" HeaderText="Description" />
                <asp:BoundField DataField="QtyReceive" HeaderText="Received" />
                <asp:BoundField DataField="QtyTransferIn" HeaderText="Transfer In" />
                <asp:BoundField DataField="QtyTransferOut" HeaderText="Transfer Out" />
                <asp:BoundField DataField="QtySale" HeaderText="Sold" />
                <asp:BoundField DataField="QtyAdjust" HeaderText="Adjusted" />
                <asp:BoundField DataField="QtyInTransit" HeaderText="In Transit" />
                <asp:BoundField DataField="PhysicalAmount" HeaderText="Physical Amount" />
                <asp:BoundField DataField="QtyReservedForSale" HeaderText="Reserved for Sale" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
