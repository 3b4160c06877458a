<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SalesUsingCO.cs" Inherits="PelneTo.Screens.SalesUsingCO" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Sale from Customer Order</title></head>
<body>
    <form id="form2" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" />
        <asp:Button ID="btnToSalesOrders" runat="server" Text="Sales" OnClick="btnToSalesOrders_Click" /><br />
        <asp:Label ID="Label11" runat="server" Text="Customer" />
        <asp:DropDownList ID="dd_Customer" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dd_Customer_SelectedIndexChanged"
            AppendDataBoundItems="true" DataSourceID="sds_Customer" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="0" Text="Select Customer" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Customer" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Customers WHERE ID > 0 ORDER BY FirstName" />
        <asp:Label ID="Label8" runat="server" Text="Customer Order Number" /> <asp:TextBox ID="txtCONumber" runat="server" />
        <asp:Button ID="btn_AddItem" runat="server" Text="Load Order" OnClick="btn_AddItem_Click" /><br />
        <asp:Label ID="Label3" runat="server" Text="Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dd_Warehouse_SelectedIndexChanged"
            AppendDataBoundItems="true" DataSourceID="SQL_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="SQL_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Label ID="Label6" runat="server" Text="Sale Date" /> <asp:TextBox ID="TxtSaleDate" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Payment Type" />
        <asp:DropDownList ID="DDPaymentType" runat="server" DataSourceID="PaymentTypeDataSource" DataTextField="TypeDescription" DataValueField="PaymentTypeID" />
        <asp:SqlDataSource ID="PaymentTypeDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT PaymentTypeID, TypeDescription FROM Tbl_PaymentType ORDER BY PaymentTypeID" />
        <asp:Label ID="Label2" runat="server" Text="Payment Status" />
        <asp:DropDownList ID="DDPaymentStatus" runat="server" DataSourceID="PaymentStatusDataSource" DataTextField="StatusDescription" DataValueField="PaymentStatusID" />
        <asp:SqlDataSource ID="PaymentStatusDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT PaymentStatusID, StatusDescription FROM Tbl_PaymentStatus ORDER BY PaymentStatusID" /><br />
        <asp:Label ID="Label4" runat="server" Text="Cheque Number" /> <asp:TextBox ID="txtChequeNumber" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="Cheque Received Date" /> <asp:TextBox ID="txtChequeReceivedDate" runat="server" />
        <asp:Label ID="Label7" runat="server" Text="Notes" /> <asp:TextBox ID="txtNotes" runat="server" />
        <asp:SqlDataSource ID="SQL_SaleDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true">
                <Columns>
                    <asp:BoundField DataField="CustomerOrderDetailID" HeaderText="Order Line" />
                    <asp:BoundField DataField="HeaderID" HeaderText="Order Number" />
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" />
                    <asp:BoundField DataField="Code" HeaderText="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" HtmlEncode="false" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:HiddenField ID="HiddenSaleCompleted" runat="server" />
        <asp:HiddenField ID="HiddenPriceList" runat="server" />
        <asp:HiddenField ID="HiddenCustomerId" runat="server" />
        <asp:HiddenField ID="HiddenWarehouseID" runat="server" />
        <asp:Button ID="btnCompleteSale" runat="server" Text="Complete Sale" OnClick="btnCompleteSale_Click" />
    </form>
</body>
</html>
