<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InventoryTransfer.aspx.cs" Inherits="PelneTo.Screens.InventoryTransfer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Inventory Transfers</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toInventory" runat="server" Text="Back" OnClick="toInventory_Click" />
        <asp:Button ID="toAddEditTransfer" runat="server" Text="New Transfer" OnClick="toAddEditTransfer_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="From Date" AssociatedControlID="tb_DateStart" />
        <asp:TextBox ID="tb_DateStart" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="To Date" AssociatedControlID="tb_dateEnd" />
        <asp:TextBox ID="tb_dateEnd" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="From Warehouse" AssociatedControlID="dd_WarehouseFrom" />
        <asp:DropDownList ID="dd_WarehouseFrom" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Label ID="Label3" runat="server" Text="To Warehouse" AssociatedControlID="dd_WarehouseTo" />
        <asp:DropDownList ID="dd_WarehouseTo" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList><br />
        <asp:Label ID="Label5" runat="server" Text="Employee" AssociatedControlID="ddEmployee" />
        <asp:DropDownList ID="ddEmployee" runat="server" AppendDataBoundItems="true" DataSourceID="SqlDataSource1" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Employees ORDER BY FirstName" />
        <asp:Label ID="Label6" runat="server" Text="Comments" AssociatedControlID="tb_Comments" />
        <asp:TextBox ID="tb_Comments" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Product" AssociatedControlID="DDProducts" />
        <asp:DropDownList ID="DDProducts" runat="server" AppendDataBoundItems="true" DataSourceID="SqlDataSource2" DataTextField="Code" DataValueField="ID">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Code FROM Tbl_Products ORDER BY Code" />
        <asp:Label ID="Label8" runat="server" Text="Description" AssociatedControlID="tb_ItemDesc" />
        <asp:TextBox ID="tb_ItemDesc" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:SqlDataSource ID="SQL_TransferHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="TransferHeaderGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSelectedIndexChanged="TransferHeaderGrid_SelectedIndexChanged" OnRowCommand="TransferHeaderGrid_RowCommand"
                OnSorting="TransferHeaderGrid_Sorting" OnPageIndexChanging="TransferHeaderGrid_PageIndexChanging">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" HeaderText="Select" />
                    <asp:BoundField DataField="ID" HeaderText="Transfer Number" SortExpression="ID" />
                    <asp:BoundField DataField="DateProcessed" HeaderText="Date" SortExpression="DateProcessed" />
                    <asp:BoundField DataField="WarehouseFrom" HeaderText="From" SortExpression="WarehouseFrom" />
                    <asp:BoundField DataField="WarehouseTo" HeaderText="To" SortExpression="WarehouseTo" />
                    <asp:BoundField DataField="Employee" HeaderText="Employee" SortExpression="Employee" />
                    <asp:BoundField DataField="Comments" HeaderText="Comments" SortExpression="Comments" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:SqlDataSource ID="SQL_TransferDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="TransferDetailGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true"
                OnSorting="TransferDetailGrid_Sorting" OnPageIndexChanging="TransferDetailGrid_PageIndexChanging">
                <Columns>
                    <asp:BoundField DataField="ID" HeaderText="ID" SortExpression="ID" />
                    <asp:BoundField DataField="HeaderID" HeaderText="Header" SortExpression="HeaderID" />
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" SortExpression="ItemNo" />
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" SortExpression="ItemDesc" />
                    <asp:BoundField DataField="ItemQuantity" HeaderText="Quantity" SortExpression="ItemQuantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" SortExpression="UnitCost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" SortExpression="TotalCost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
