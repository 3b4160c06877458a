<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddEditProductionEntry.aspx.cs" Inherits="PelneTo.Screens.AddEditProductionEntry" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Production Entry</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Menu" OnClick="toLanding_Click" />
        <asp:Button ID="btnBackToProductionOrders" runat="server" Text="Production Entries" OnClick="btnBackToProductionOrders_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID" AppendDataBoundItems="true">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, Location FROM Tbl_Warehouse" />
        <asp:Label ID="Label2" runat="server" Text="Production Date" AssociatedControlID="txtProductionDate" />
        <asp:TextBox ID="txtProductionDate" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Product Code" AssociatedControlID="txtCode" />
        <asp:TextBox ID="txtCode" runat="server" />
        <asp:Button ID="btnLookUp" runat="server" Text="Look Up" OnClick="btnLookUp_Click" />
        <asp:Label ID="Label4" runat="server" Text="Description" AssociatedControlID="txtDescription" />
        <asp:TextBox ID="txtDescription" runat="server" />
        <asp:Label ID="Label12" runat="server" Text="Measure" AssociatedControlID="txtMeasure" />
        <asp:TextBox ID="txtMeasure" runat="server" />
        <asp:Label ID="Label13" runat="server" Text="Weight" AssociatedControlID="txtWeight" />
        <asp:TextBox ID="txtWeight" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Employee" AssociatedControlID="ddEmployee" />
        <asp:DropDownList ID="ddEmployee" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddEmployee_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="Select Employee" />
        </asp:DropDownList>
        <asp:Label ID="Label6" runat="server" Text="Cost Per Hour" AssociatedControlID="txtCostPerHour" />
        <asp:TextBox ID="txtCostPerHour" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Number of Products" AssociatedControlID="txtNumberOfProducts" />
        <asp:TextBox ID="txtNumberOfProducts" runat="server" />
        <asp:Label ID="Label8" runat="server" Text="Hours Taken" AssociatedControlID="txtActualTimeTaken" />
        <asp:TextBox ID="txtActualTimeTaken" runat="server" /><br />
        <asp:Label ID="Label10" runat="server" Text="Material" AssociatedControlID="dd_Materials" />
        <asp:DropDownList ID="dd_Materials" runat="server" AppendDataBoundItems="true" OnSelectedIndexChanged="dd_Materials_SelectedIndexChanged">
            <asp:ListItem Value="" Text="Select Material" />
        </asp:DropDownList>
        <asp:Label ID="Label19" runat="server" Text="Quantity" AssociatedControlID="txtMaterialQuantity" />
        <asp:TextBox ID="txtMaterialQuantity" runat="server" />
        <asp:Button ID="txtAddMaterial" runat="server" Text="Add Material" OnClick="txtAddMaterial_Click" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="MaterialsGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true"
                OnRowEditing="MaterialsGrid_RowEditing" OnRowCancelingEdit="MaterialsGrid_RowCancelingEdit"
                OnRowUpdating="MaterialsGrid_RowUpdating" OnRowDeleting="MaterialsGrid_RowDeleting">
                <Columns>
                    <asp:CommandField ShowEditButton="true" />
                    <asp:CommandField ShowDeleteButton="true" />
                    <asp:BoundField DataField="MaterialID" HeaderText="Material" ReadOnly="true" />
                    <asp:BoundField DataField="Description" HeaderText="Description" ReadOnly="true" HtmlEncode="false" />
                    <asp:BoundField DataField="UM" HeaderText="UM" ReadOnly="true" HtmlEncode="false" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" ReadOnly="true" />
                    <asp:BoundField DataField="StandardQuantity" HeaderText="Standard Quantity" ReadOnly="true" />
                    <asp:BoundField DataField="ActualQuantity" HeaderText="Actual Quantity" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Label ID="Label17" runat="server" Text="Labour Cost" AssociatedControlID="txtLabourCost" />
        <asp:TextBox ID="txtLabourCost" runat="server" />
        <asp:Label ID="Label18" runat="server" Text="Material Cost" AssociatedControlID="txtMaterialCost" />
        <asp:TextBox ID="txtMaterialCost" runat="server" />
        <asp:Label ID="Label9" runat="server" Text="Total Cost" AssociatedControlID="txtTotalCost" />
        <asp:TextBox ID="txtTotalCost" runat="server" />
        <asp:Label ID="Label11" runat="server" Text="Cost Per Item" AssociatedControlID="txtCostPerItem" />
        <asp:TextBox ID="txtCostPerItem" runat="server" /><br />
        <asp:Label ID="Label14" runat="server" Text="Notes" AssociatedControlID="txtNotes" />
        <asp:TextBox ID="txtNotes" runat="server" /><br />
        <asp:HiddenField ID="HiddenEntryID" runat="server" />
        <asp:HiddenField ID="HiddenProductID" runat="server" Value="-1" />
        <asp:HiddenField ID="HiddenEditIndex" runat="server" Value="-1" />
        <asp:HiddenField ID="HiddenMaterialCost" runat="server" />
        <asp:HiddenField ID="HiddenLabourCost" runat="server" />
        <asp:Button ID="btnAddNewProductionEntry" runat="server" Text="Save Run" OnClick="btnAddNewProductionEntry_Click" />
        <asp:Button ID="btnClearFields" runat="server" Text="Clear" OnClick="btnClearFields_Click" />
        <asp:SqlDataSource ID="SQL_ProductionEntry" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="EntryGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ProductionEntryID"
                OnRowDataBound="EntryGrid_RowDataBound" OnSorting="EntryGrid_Sorting">
                <Columns>
                    <asp:TemplateField HeaderText="Select">
                        <ItemTemplate><asp:Button ID="btnSelect" runat="server" Text="Select" OnClick="btnSelect_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="ProductionEntryID" HeaderText="Run" />
                    <asp:BoundField DataField="ProductionDate" HeaderText="Date" />
                    <asp:BoundField DataField="Code" HeaderText="Code" />
                    <asp:BoundField DataField="Description" HeaderText="Description" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                    <asp:BoundField DataField="EmployeeName" HeaderText="Employee" />
                    <asp:BoundField DataField="ActualTimeTaken" HeaderText="Hours" />
                    <asp:BoundField DataField="LabourCost" HeaderText="Labour Cost" />
                    <asp:BoundField DataField="MaterialCost" HeaderText="Material Cost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                    <asp:BoundField DataField="CostPerItem" HeaderText="Cost Per Item" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
