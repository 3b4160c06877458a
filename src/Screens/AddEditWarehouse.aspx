<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddEditWarehouse.aspx.cs" Inherits="PelneTo.Screens.AddEditWarehouse" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Warehouses</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" Text="Location" AssociatedControlID="tb_Location" />
        <asp:TextBox ID="tb_Location" runat="server" />
        <asp:CheckBox ID="chkHQ" runat="server" Text="HQ" />
        <asp:CheckBox ID="chkProductionFacility" runat="server" Text="Production Facility" />
        <asp:Button ID="btn_AddWarehouse" runat="server" Text="Add" OnClick="btn_AddWarehouse_Click" /><br />
        <asp:Panel ID="Panel1" runat="server">
            <asp:SqlDataSource ID="SQL_Warehouses" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT * FROM Tbl_Warehouse" OnSelecting="SQL_Warehouses_Selecting" />
            <asp:GridView ID="WarehousesGrid" runat="server" AutoGenerateColumns="false" DataSourceID="SQL_Warehouses" DataKeyNames="ID">
                <Columns>
                    <asp:BoundField DataField="ID" HeaderText="ID" />
                    <asp:BoundField DataField="Location" HeaderText="Location" />
                    <asp:CheckBoxField DataField="IsHQ" HeaderText="HQ" />
                    <asp:CheckBoxField DataField="IsProductionFacility" HeaderText="Production Facility" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="toInventory" runat="server" Text="Back" OnClick="toInventory_Click" />
    </form>
</body>
</html>
