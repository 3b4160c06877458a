<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddEditProductionOrder.aspx.cs" Inherits="PelneTo.Screens.AddEditProductionOrder" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Production Order</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toOrders" runat="server" Text="Production Orders" OnClick="toOrders_Click" /><br />
        <asp:Label ID="LblProductionOrderNumber" runat="server" Text="New Production Order" /><br />
        <asp:Label ID="Label10" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Product Code" AssociatedControlID="txtProductCode" />
        <asp:TextBox ID="txtProductCode" runat="server" />
        <asp:Button ID="btnLookUp" runat="server" Text="Look Up" OnClick="btnLookUp_Click" /><br />
        <asp:Label ID="Label4" runat="server" Text="Description" AssociatedControlID="tb_ProductDescription" />
        <asp:TextBox ID="tb_ProductDescription" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="Measure" AssociatedControlID="txtMeasure" />
        <asp:TextBox ID="txtMeasure" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Quantity" AssociatedControlID="tb_ProductQuantity" />
        <asp:TextBox ID="tb_ProductQuantity" runat="server" />
        <asp:Label ID="Label9" runat="server" Text="Notes" AssociatedControlID="txtNotes" />
        <asp:TextBox ID="txtNotes" runat="server" />
        <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
        <asp:HiddenField ID="HiddenProductID" runat="server" Value="-1" />
        <asp:HiddenField ID="HiddenOrdersPlaced" runat="server" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" OnRowDataBound="DetailsGrid_RowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="Delete">
                        <ItemTemplate><asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="ProductID" HeaderText="Product ID" />
                    <asp:BoundField DataField="Code" HeaderText="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="Description" HeaderText="Description" HtmlEncode="false" />
                    <asp:BoundField DataField="Measure" HeaderText="Measure" HtmlEncode="false" />
                    <asp:BoundField DataField="Notes" HeaderText="Notes" HtmlEncode="false" />
                    <asp:BoundField DataField="QuantityOrdered" HeaderText="Quantity" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="btnMakeProductionOrder" runat="server" Text="Make Production Order" OnClick="btnMakeProductionOrder_Click" />
        <asp:Label ID="LblCreatedPONumber" runat="server" />
    </form>
</body>
</html>
