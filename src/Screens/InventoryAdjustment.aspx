<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InventoryAdjustment.aspx.cs" Inherits="PelneTo.Screens.InventoryAdjustment" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inventory Adjustments</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toInventory" runat="server" Text="Back" OnClick="toInventory_Click" />
        <asp:Button ID="btn_Adjustment" runat="server" Text="New Adjustment" OnClick="btn_Adjustment_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="Code" AssociatedControlID="txtItemNo" />
        <asp:TextBox ID="txtItemNo" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Description" AssociatedControlID="txtItemDesc" />
        <asp:TextBox ID="txtItemDesc" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Label ID="Label4" runat="server" Text="Employee" AssociatedControlID="ddEmployee" />
        <asp:SqlDataSource ID="sds_employee" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Employees ORDER BY FirstName" />
        <asp:DropDownList ID="ddEmployee" runat="server" AppendDataBoundItems="true" DataSourceID="sds_employee" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList><br />
        <asp:Label ID="Label5" runat="server" Text="From" AssociatedControlID="txtStartDate" />
        <asp:TextBox ID="txtStartDate" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="To" AssociatedControlID="txtEndDate" />
        <asp:TextBox ID="txtEndDate" runat="server" />
        <asp:Label ID="Label7" runat="server" Text="Reason" AssociatedControlID="txtWhy" />
        <asp:TextBox ID="txtWhy" runat="server" />
        <asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
        <asp:SqlDataSource ID="SQL_AdjustmentHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="AdjustmentHeaderGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSelectedIndexChanged="AdjustmentHeaderGrid_SelectedIndexChanged" OnRowCommand="AdjustmentHeaderGrid_RowCommand"
                OnSorting="AdjustmentHeaderGrid_Sorting" OnPageIndexChanging="AdjustmentHeaderGrid_PageIndexChanging">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" HeaderText="Select" />
                    <asp:BoundField DataField="ID" HeaderText="Adjustment Number" SortExpression="ID" />
                    <asp:BoundField DataField="DateProcessed" HeaderText="Date" SortExpression="DateProcessed" />
                    <asp:BoundField DataField="Location" HeaderText="Warehouse" SortExpression="Location" />
                    <asp:BoundField DataField="Who" HeaderText="Who" SortExpression="Who" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:SqlDataSource ID="SQL_AdjustmentDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="AdjustmentDetailGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true"
                OnSorting="AdjustmentDetailGrid_Sorting" OnPageIndexChanging="AdjustmentDetailGrid_PageIndexChanging">
                <Columns>
                    <asp:BoundField DataField="ID" HeaderText="ID" SortExpression="ID" />
                    <asp:BoundField DataField="HeaderID" HeaderText="Header" SortExpression="HeaderID" />
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" SortExpression="ItemNo" />
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" SortExpression="ItemDesc" />
                    <asp:BoundField DataField="ItemQuantity" HeaderText="Quantity" SortExpression="ItemQuantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" SortExpression="UnitCost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" SortExpression="TotalCost" />
                    <asp:BoundField DataField="Why" HeaderText="Reason" SortExpression="Why" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
