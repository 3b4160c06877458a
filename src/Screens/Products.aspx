<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Products.aspx.cs" Inherits="PelneTo.Screens.Products" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Products</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label2" runat="server" Text="Code" AssociatedControlID="tb_ItemNo" />
        <asp:TextBox ID="tb_ItemNo" runat="server" />
        <asp:Label ID="Label3" runat="server" Text="Description" AssociatedControlID="tb_ItemDesc" />
        <asp:TextBox ID="tb_ItemDesc" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Status" AssociatedControlID="DDStatus" />
        <asp:DropDownList ID="DDStatus" runat="server">
            <asp:ListItem Value="" Text="All" />
            <asp:ListItem Value="InUse" Text="In Use" />
            <asp:ListItem Value="Discontinued" Text="Discontinued" />
        </asp:DropDownList>
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
            <asp:GridView ID="ProductsGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSorting="ProductsGrid_Sorting" OnRowDataBound="ProductsGrid_RowDataBound" OnPageIndexChanging="ProductsGrid_PageIndexChanging">
                <Columns>
                    <asp:TemplateField HeaderText="Edit">
                        <ItemTemplate><asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
                    <asp:BoundField DataField="Measure" HeaderText="Measure" SortExpression="Measure" />
                    <asp:BoundField DataField="Weight" HeaderText="Weight" SortExpression="Weight" />
                    <asp:BoundField DataField="EstimatedCostPrice" HeaderText="Estimated Cost" SortExpression="EstimatedCostPrice" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="FinalCostPrice" HeaderText="Final Cost" SortExpression="FinalCostPrice" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="WholeSalePrice" HeaderText="Wholesale" SortExpression="WholeSalePrice" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="RetailPrice" HeaderText="Retail" SortExpression="RetailPrice" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="ConsignmentPrice" HeaderText="Consignment" SortExpression="ConsignmentPrice" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="PriceList1" HeaderText="Price I" SortExpression="PriceList1" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="PriceList2" HeaderText="Price II" SortExpression="PriceList2" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="PriceList3" HeaderText="Price III" SortExpression="PriceList3" DataFormatString="{0:F2}" />
                    <asp:TemplateField HeaderText="Wholesale / Cost">
                        <ItemTemplate><asp:Label ID="LblRatio" runat="server" Text='<%# ComputeProfitOrLoss(Eval("WholeSalePrice"), Eval("FinalCostPrice")) %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="AlertCount" HeaderText="Alert Count" SortExpression="AlertCount" />
                    <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Button ID="AddNew" runat="server" Text="Add New Product" OnClick="AddNew_Click" />
    </form>
</body>
</html>
