<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CustomerOrderForm.aspx.cs" Inherits="PelneTo.Screens.CustomerOrderForm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Order Form</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="LogOut" runat="server" Text="Log Out" OnClick="LogOut_Click" /><br />
        <asp:Label ID="Label3" runat="server" Text="Code" AssociatedControlID="txtCode" />
        <asp:TextBox ID="txtCode" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Description" AssociatedControlID="txtDescription" />
        <asp:TextBox ID="txtDescription" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Measure" AssociatedControlID="txtMeasure" />
        <asp:TextBox ID="txtMeasure" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Unit Price" AssociatedControlID="txtUnitPrice" />
        <asp:TextBox ID="txtUnitPrice" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Quantity" AssociatedControlID="txtQuantity" />
        <asp:TextBox ID="txtQuantity" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="Notes" AssociatedControlID="txtNotes" />
        <asp:Label ID="Label8" runat="server" Text="(optional)" />
        <asp:TextBox ID="txtNotes" runat="server" />
        <asp:Button ID="btnAddToOrder" runat="server" Text="Add to Order" OnClick="btnAddToOrder_Click" />
        <asp:HiddenField ID="hiddenOrderHeaderID" runat="server" Value="-1" />
        <asp:HiddenField ID="HiddenProductID" runat="server" Value="-1" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="OrderGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDeleting="OrderGrid_RowDeleting">
                <Columns>
                    <asp:CommandField ShowDeleteButton="true" />
                    <asp:BoundField DataField="ProductID" HeaderText="Product ID" />
                    <asp:BoundField DataField="Code" HeaderText="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="Description" HeaderText="Description" HtmlEncode="false" />
                    <asp:BoundField DataField="Measure" HeaderText="Measure" HtmlEncode="false" />
                    <asp:BoundField DataField="Notes" HeaderText="Notes" HtmlEncode="false" />
                    <asp:BoundField DataField="QuantityOrdered" HeaderText="Quantity" />
                    <asp:BoundField DataField="UnitPrice" HeaderText="Unit Price" />
                    <asp:BoundField DataField="TotalPrice" HeaderText="Total Price" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="btnPlaceOrder" runat="server" Text="Place Order" OnClick="btnPlaceOrder_Click" />
        <asp:Button ID="btnToProductsList" runat="server" Text="Back to Price List" OnClick="btnToProductsList_Click" />
    </form>
</body>
</html>
