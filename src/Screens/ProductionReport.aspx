<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProductionReport.aspx.cs" Inherits="PelneTo.Screens.ProductionReport" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Production Report</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Menu" OnClick="toLanding_Click" />
        <asp:Button ID="btnBackToProductionOrders" runat="server" Text="Production Entries" OnClick="btnBackToProductionOrders_Click" /><br />
        <asp:Label ID="LblProductionNumber" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Labour Hours" AssociatedControlID="LblLabourHours" />
        <asp:Label ID="LblLabourHours" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Labour Cost" AssociatedControlID="LblLabourCost" />
        <asp:Label ID="LblLabourCost" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Material Cost" AssociatedControlID="LblMaterialCost" />
        <asp:Label ID="LblMaterialCost" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Total Cost" AssociatedControlID="LblTotalCost" />
        <asp:Label ID="LblTotalCost" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Materials Used" />
        <asp:SqlDataSource ID="SQL_ProductionOrderReport" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="MaterialsGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true"
                OnSorting="MaterialsGrid_Sorting" OnRowDataBound="MaterialsGrid_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="MaterialID" HeaderText="Material" SortExpression="MaterialID" />
                    <asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
                    <asp:BoundField DataField="UM" HeaderText="UM" SortExpression="UM" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" SortExpression="Quantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" SortExpression="UnitCost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" SortExpression="TotalCost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
