<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProductionEntries.aspx.cs" Inherits="PelneTo.Screens.ProductionEntries" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Production Entries</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Menu" OnClick="toLanding_Click" />
        <asp:Button ID="btnAddNewProductionEntry" runat="server" Text="New Production Entry" OnClick="btnAddNewProductionEntry_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="Entry Number" AssociatedControlID="txtEntryNumber" />
        <asp:TextBox ID="txtEntryNumber" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Warehouse" AssociatedControlID="dd_Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" DataSourceID="sds_Warehouse" DataTextField="Location" DataValueField="ID" AppendDataBoundItems="true">
            <asp:ListItem Value="0" Text="Any" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT ID, Location FROM Tbl_Warehouse" />
        <asp:Label ID="Label3" runat="server" Text="From" AssociatedControlID="txtEntryDateStart" />
        <asp:TextBox ID="txtEntryDateStart" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="To" AssociatedControlID="txtEntryDateEnd" />
        <asp:TextBox ID="txtEntryDateEnd" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:SqlDataSource ID="SQL_ProductionEntry" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="ProductionEntryGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="EntryID"
                AllowSorting="true" OnSorting="ProductionEntryGrid_Sorting"
                AllowPaging="true" PageSize="5" OnPageIndexChanging="ProductionEntryGrid_PageIndexChanging"
                OnRowDataBound="ProductionEntryGrid_RowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="Select">
                        <ItemTemplate><asp:Button ID="btnSelect" runat="server" Text="Select" OnClick="btnSelect_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EntryID" HeaderText="Entry Number" SortExpression="EntryID" />
                    <asp:BoundField DataField="DateOfEntry" HeaderText="Date" SortExpression="DateOfEntry" />
                    <asp:BoundField DataField="Name" HeaderText="Made By" SortExpression="Name" />
                    <asp:BoundField DataField="Location" HeaderText="Warehouse" SortExpression="Location" />
                    <asp:TemplateField HeaderText="Report">
                        <ItemTemplate><asp:Button ID="btnViewReport" runat="server" Text="Report" OnClick="btnViewReport_Click" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
