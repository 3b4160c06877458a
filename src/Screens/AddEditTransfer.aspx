<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddEditTransfer.aspx.cs" Inherits="PelneTo.Screens.AddEditTransfer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Transfer</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="fromWarehouse" runat="server" Text="From Warehouse" AssociatedControlID="dd_fromWarehouse" />
        <asp:DropDownList ID="dd_fromWarehouse" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID"
            AutoPostBack="true" OnSelectedIndexChanged="dd_fromWarehouse_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Label ID="toWarehouse" runat="server" Text="To Warehouse" AssociatedControlID="dd_toWarehouse" />
        <asp:DropDownList ID="dd_toWarehouse" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList><br />
        <asp:Label ID="Label1" runat="server" Text="Code" AssociatedControlID="tb_ItemCode" />
        <asp:TextBox ID="tb_ItemCode" runat="server" />
        <asp:Button ID="btnLookup" runat="server" Text="Look Up" OnClick="btnLookup_Click" />
        <asp:Label ID="Label3" runat="server" Text="Description" AssociatedControlID="tb_ItemDescription" />
        <asp:TextBox ID="tb_ItemDescription" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Quantity" AssociatedControlID="tb_ItemQuantity" />
        <asp:TextBox ID="tb_ItemQuantity" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="" />
        <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /><br />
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
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Label ID="Label4" runat="server" Text="Comments" AssociatedControlID="tb_Comments" />
        <asp:TextBox ID="tb_Comments" runat="server" />
        <asp:HiddenField ID="HiddenTransferCompleted" runat="server" />
        <asp:Button ID="btnCompletetransfer" runat="server" Text="Complete Transfer" OnClick="btnCompletetransfer_Click" />
        <asp:Button ID="toTransfers" runat="server" Text="Back" OnClick="toTransfers_Click" />
    </form>
</body>
</html>
