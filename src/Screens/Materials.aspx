<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Materials.aspx.cs" Inherits="PelneTo.Screens.Materials" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Materials</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toInventory" runat="server" Text="Inventory" OnClick="toInventory_Click" /><br />
        <asp:Label ID="Label2" runat="server" Text="Description" AssociatedControlID="txtDescription" />
        <asp:TextBox ID="txtDescription" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Unit Measured" AssociatedControlID="txtUnit" />
        <asp:TextBox ID="txtUnit" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Cost" AssociatedControlID="txtCost" />
        <asp:TextBox ID="txtCost" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Discontinued" AssociatedControlID="chkDiscontinued" />
        <asp:CheckBox ID="chkDiscontinued" runat="server" /><br />
        <asp:Button ID="btn_AddMaterial" runat="server" Text="Add Material" OnClick="btn_AddMaterial_Click" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="MaterialsGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" DataSourceID="SQL_Materials" DataKeyNames="CostID"
                OnRowDataBound="MaterialsGrid_RowDataBound" OnPageIndexChanging="MaterialsGrid_PageIndexChanging">
                <Columns>
                    <asp:BoundField DataField="CostID" HeaderText="ID" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="UM" HeaderText="Unit Measured" />
                    <asp:BoundField DataField="Cost" HeaderText="Cost" DataFormatString="{0:F2}" />
                    <asp:CheckBoxField DataField="Discontinued" HeaderText="Discontinued" />
                </Columns>
            </asp:GridView>
            <asp:SqlDataSource ID="SQL_Materials" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
                SelectCommand="SELECT CostID, Description, UM, Cost, Discontinued FROM Tbl_CostLists ORDER BY CostID" />
        </asp:Panel>
    </form>
</body>
</html>
