<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProductReceivinng.aspx.cs" Inherits="PelneTo.Screens.ProductReceivinng" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Receiving</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toInventory" runat="server" Text="Inventory" OnClick="toInventory_Click" />
        <asp:Button ID="btn_Receive" runat="server" Text="Receive" OnClick="btn_Receive_Click" />
        <asp:Button ID="btnReceiveUsingPONumber" runat="server" Text="Receive using PO Number" OnClick="btnReceiveUsingPONumber_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="PO Number" AssociatedControlID="tb_ID" />
        <asp:TextBox ID="tb_ID" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID" AppendDataBoundItems="true">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, Location FROM Tbl_Warehouse" />
        <asp:Label ID="Label2" runat="server" Text="Received By" AssociatedControlID="ddEmployee" />
        <asp:SqlDataSource ID="sds_employee" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Employees" />
        <asp:DropDownList ID="ddEmployee" runat="server" DataSourceID="sds_employee" DataTextField="Name" DataValueField="ID" AppendDataBoundItems="true">
            <asp:ListItem Value="" Text="Any" />
        </asp:DropDownList><br />
        <asp:Label ID="Label3" runat="server" Text="Comment" AssociatedControlID="txtComment" />
        <asp:TextBox ID="txtComment" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Item Code" AssociatedControlID="txtItemCode" />
        <asp:TextBox ID="txtItemCode" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="Description" AssociatedControlID="txtItemDesc" />
        <asp:TextBox ID="txtItemDesc" runat="server" /><br />
        <asp:Label ID="Label8" runat="server" Text="Received From" AssociatedControlID="tb_ReceivedByDateStart" />
        <asp:TextBox ID="tb_ReceivedByDateStart" runat="server" />
        <asp:Label ID="Label7" runat="server" Text="To" AssociatedControlID="tb_ReceivedByDateEnd" />
        <asp:TextBox ID="tb_ReceivedByDateEnd" runat="server" />
        <asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
        <asp:SqlDataSource ID="SQL_ReceivingHeader" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="ReceivingHeaderGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true"
                OnSelectedIndexChanged="ReceivingHeaderGrid_SelectedIndexChanged" OnRowCommand="ReceivingHeaderGrid_RowCommand"
                OnSorting="ReceivingHeaderGrid_Sorting">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="ID" HeaderText="Receipt" SortExpression="ID" />
                    <asp:BoundField DataField="ReceiveDate" HeaderText="Date" SortExpression="ReceiveDate" />
                    <asp:BoundField DataField="Location" HeaderText="Warehouse" SortExpression="Location" />
                    <asp:BoundField DataField="Name" HeaderText="Received By" SortExpression="Name" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:SqlDataSource ID="SQL_ReceivingDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="ReceivingDetailGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="ReceivingDetailGrid_Sorting">
                <Columns>
                    <asp:BoundField DataField="ProductionOrderNumber" HeaderText="PO Number" SortExpression="ProductionOrderNumber" />
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" SortExpression="ItemDesc" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" SortExpression="Quantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" SortExpression="UnitCost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" SortExpression="TotalCost" />
                    <asp:BoundField DataField="Comments" HeaderText="Comments" SortExpression="Comments" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
