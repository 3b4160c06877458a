<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddEditAdjustment.aspx.cs" Inherits="PelneTo.Screens.AddEditAdjustment" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Adjustment</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID"
            AutoPostBack="true" OnSelectedIndexChanged="dd_Warehouse_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" /><br />
        <asp:Label ID="Label6" runat="server" Text="Code" AssociatedControlID="tb_ItemNo" />
        <asp:TextBox ID="tb_ItemNo" runat="server" />
        <asp:Button ID="btn_Lookup" runat="server" Text="Look Up" OnClick="btn_Lookup_Click" /><br />
        <asp:Label ID="Label5" runat="server" Text="Description" AssociatedControlID="tb_Description" />
        <asp:TextBox ID="tb_Description" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Cost" AssociatedControlID="tb_Cost" />
        <asp:TextBox ID="tb_Cost" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Quantity (+/-)" AssociatedControlID="tb_ItemQuantity" />
        <asp:TextBox ID="tb_ItemQuantity" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Reason" AssociatedControlID="tb_headerComments" />
        <asp:TextBox ID="tb_headerComments" runat="server" />
        <asp:Button ID="btn_AdjustItem" runat="server" Text="Adjust Item" OnClick="btn_AdjustItem_Click" /><br />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" OnRowDeleting="DetailsGrid_RowDeleting">
                <Columns>
                    <asp:CommandField ShowDeleteButton="true" HeaderText="Delete" />
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" />
                    <asp:BoundField DataField="Code" HeaderText="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" HtmlEncode="false" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                    <asp:BoundField DataField="Why" HeaderText="Reason" HtmlEncode="false" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:HiddenField ID="HiddenAdjustmentDone" runat="server" />
        <asp:Button ID="btnCompleteAdjustments" runat="server" Text="Complete" OnClick="btnCompleteAdjustments_Click" />
        <asp:Button ID="toInventory" runat="server" Text="Back" OnClick="toInventory_Click" />
    </form>
</body>
</html>
