<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddEditReceiving.aspx.cs" Inherits="PelneTo.Screens.AddEditReceiving" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Receive Items</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toReceiving" runat="server" Text="Receiving" OnClick="toReceiving_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID" />
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, Location FROM Tbl_Warehouse" />
        <asp:Label ID="Label7" runat="server" Text="Production Order" AssociatedControlID="DDProductionOrderNumber" />
        <asp:DropDownList ID="DDProductionOrderNumber" runat="server" DataSourceID="sds_productionordernumber" DataTextField="ID" DataValueField="ID"
            AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="DDProductionOrderNumber_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="Select Production Order" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_productionordernumber" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID FROM Tbl_ProductionOrderHeader WHERE OrderState = 'Released'" /><br />
        <asp:Label ID="Label5" runat="server" Text="Product" AssociatedControlID="DDProducts" />
        <asp:DropDownList ID="DDProducts" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DDProducts_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="Select Product" />
        </asp:DropDownList>
        <asp:Label ID="Label6" runat="server" Text="Description" AssociatedControlID="tb_Description" />
        <asp:TextBox ID="tb_Description" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="Unit Cost" AssociatedControlID="tb_Cost" />
        <asp:TextBox ID="tb_Cost" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Quantity" AssociatedControlID="tb_ItemQuantity" />
        <asp:TextBox ID="tb_ItemQuantity" runat="server" Enabled="false" />
        <asp:Label ID="Label4" runat="server" Text="Comment" AssociatedControlID="tb_headerComments" />
        <asp:TextBox ID="tb_headerComments" runat="server" />
        <asp:Button ID="btn_AddItem" runat="server" Text="Add" Enabled="false" OnClick="btn_AddItem_Click" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" OnSorting="DetailsGrid_Sorting">
                <Columns>
                    <asp:BoundField DataField="ProductionOrderNumber" HeaderText="PO Number" />
                    <asp:BoundField DataField="Code" HeaderText="Code" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                    <asp:BoundField DataField="Comments" HeaderText="Comments" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
