<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Inventory.aspx.cs" Inherits="PelneTo.Screens.Inventory" EnableEventValidation="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inventory</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" />
        <asp:Button ID="toAdjustments" runat="server" Text="Adjustments" OnClick="toAdjustments_Click" />
        <asp:Button ID="toTransfers" runat="server" Text="Transfers" OnClick="toTransfers_Click" />
        <asp:Button ID="AddWarehouse" runat="server" Text="Add Warehouse" OnClick="AddWarehouse_Click" />
        <asp:Button ID="toMaterials" runat="server" Text="Materials" OnClick="toMaterials_Click" />
        <asp:Button ID="btnLoans" runat="server" Text="Loans" OnClick="btnLoans_Click" />
        <asp:Button ID="btnReturns" runat="server" Text="Returns" OnClick="btnReturns_Click" /><br />
        <asp:Label ID="Label3" runat="server" Text="Code" AssociatedControlID="txt_ItemCode" />
        <asp:TextBox ID="txt_ItemCode" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Description" AssociatedControlID="txtDesc" />
        <asp:TextBox ID="txtDesc" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" AppendDataBoundItems="true" DataSourceID="SQL_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="" Text="All" />
        </asp:DropDownList>
        <asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
        <asp:Button ID="btnExportToExcel" runat="server" Text="Export to Excel" OnClick="btnExportToExcel_Click" />
        <asp:SqlDataSource ID="SQL_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:SqlDataSource ID="SQL_Inventory" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
            <asp:GridView ID="InventoryGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnRowDataBound="InventoryGrid_RowDataBound" OnSorting="InventoryGrid_Sorting" OnPageIndexChanging="InventoryGrid_PageIndexChanging">
                <Columns>
                    <asp:TemplateField HeaderText="View">
                        <ItemTemplate><asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
                    <asp:BoundField DataField="Location" HeaderText="Warehouse" SortExpression="Location" />
                    <asp:BoundField DataField="QtyReceive" HeaderText="Received" SortExpression="QtyReceive" />
                    <asp:BoundField DataField="QtyTransferIn" HeaderText="Transfer In" SortExpression="QtyTransferIn" />
                    <asp:BoundField DataField="QtyTransferOut" HeaderText="Transfer Out" SortExpression="QtyTransferOut" />
                    <asp:BoundField DataField="QtySale" HeaderText="Sold" SortExpression="QtySale" />
                    <asp:BoundField DataField="QtyAdjust" HeaderText="Adjusted" SortExpression="QtyAdjust" />
                    <asp:BoundField DataField="QtyInTransit" HeaderText="In Transit" SortExpression="QtyInTransit" />
                    <asp:BoundField DataField="PhysicalAmount" HeaderText="Physical Amount" SortExpression="PhysicalAmount" />
                    <asp:BoundField DataField="QtyReservedForSale" HeaderText="Reserved for Sale" SortExpression="QtyReservedForSale" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Panel ID="Panel2" runat="server">
            <asp:Button ID="btnAddEntryToInventoryTable" runat="server" Text="Add entry to inventory table" OnClick="btnAddEntryToInventoryTable_Click" />
            <asp:Label ID="LblInventoryEntryStatus" runat="server" Text="Status" AssociatedControlID="txtInventoryEntryStatus" />
            <asp:TextBox ID="txtInventoryEntryStatus" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="4" Columns="80" />
        </asp:Panel>
    </form>
</body>
</html>
