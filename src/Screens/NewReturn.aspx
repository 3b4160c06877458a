<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewReturn.aspx.cs" Inherits="PelneTo.Screens.NewReturn" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>New Return</title></head>
<body>
    <form id="form2" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" />
        <asp:Button ID="btnToReturns" runat="server" Text="Returns" OnClick="btnToReturns_Click" /><br />
        <asp:Label ID="Label11" runat="server" Text="Customer" />
        <asp:DropDownList ID="dd_Customer" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dd_Customer_SelectedIndexChanged"
            AppendDataBoundItems="true" DataSourceID="sds_Customer" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="0" Text="Select Customer" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Customer" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Customers WHERE ID > 0 ORDER BY FirstName" />
        <asp:Label ID="Label8" runat="server" Text="Loan Number" /> <asp:TextBox ID="txtLoanNumber" runat="server" />
        <asp:Button ID="btn_AddItem" runat="server" Text="Load Loan" OnClick="btn_AddItem_Click" /><br />
        <asp:Label ID="Label3" runat="server" Text="Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dd_Warehouse_SelectedIndexChanged"
            AppendDataBoundItems="true" DataSourceID="SQL_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="SQL_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" />
        <asp:Label ID="Label1" runat="server" Text="Payment Type" />
        <asp:DropDownList ID="DDPaymentType" runat="server" DataSourceID="PaymentTypeDataSource" DataTextField="TypeDescription" DataValueField="PaymentTypeID" />
        <asp:SqlDataSource ID="PaymentTypeDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT PaymentTypeID, TypeDescription FROM Tbl_PaymentType ORDER BY PaymentTypeID" />
        <asp:Label ID="Label9" runat="server" Text="Payment Status" />
        <asp:DropDownList ID="DDPaymentStatus" runat="server" DataSourceID="PaymentStatusDataSource" DataTextField="StatusDescription" DataValueField="PaymentStatusID" />
        <asp:SqlDataSource ID="PaymentStatusDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT PaymentStatusID, StatusDescription FROM Tbl_PaymentStatus ORDER BY PaymentStatusID" /><br />
        <asp:Label ID="Label5" runat="server" Text="Cheque Received Date" /> <asp:TextBox ID="txtChequeReceivedDate" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Cheque Number" /> <asp:TextBox ID="txtChequeNumber" runat="server" /><br />
        <asp:Label ID="Label10" runat="server" Text="Return Date" /> <asp:TextBox ID="TxtReturnDate" runat="server" />
        <asp:Label ID="Label7" runat="server" Text="Return Notes" /> <asp:TextBox ID="txtReturnNotes" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Sale Date" /> <asp:TextBox ID="txtSaleDate" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Sale Notes" /> <asp:TextBox ID="txtSaleNotes" runat="server" />
        <asp:SqlDataSource ID="SQL_ReturnDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true"
                OnRowEditing="DetailsGrid_RowEditing" OnRowUpdating="DetailsGrid_RowUpdating" OnRowCancelingEdit="DetailsGrid_RowCancelingEdit">
                <Columns>
                    <asp:CommandField ShowEditButton="true" />
                    <asp:BoundField DataField="ID" HeaderText="Loan Line" ReadOnly="true" />
                    <asp:BoundField DataField="HeaderID" HeaderText="Loan Number" ReadOnly="true" />
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" ReadOnly="true" />
                    <asp:BoundField DataField="Code" HeaderText="Code" ReadOnly="true" HtmlEncode="false" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" ReadOnly="true" HtmlEncode="false" />
                    <asp:BoundField DataField="QuantitySent" HeaderText="Quantity Sent" ReadOnly="true" />
                    <asp:BoundField DataField="QuantityReturned" HeaderText="Quantity Returned" />
                    <asp:BoundField DataField="QuantityForSale" HeaderText="Quantity Sold" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" ReadOnly="true" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:HiddenField ID="HiddenReturnCompleted" runat="server" />
        <asp:HiddenField ID="HiddenPriceList" runat="server" />
        <asp:HiddenField ID="HiddenCustomerId" runat="server" />
        <asp:HiddenField ID="HiddenWarehouseID" runat="server" />
        <asp:Button ID="btnCompleteReturn" runat="server" Text="Complete Return" OnClick="btnCompleteReturn_Click" />
    </form>
</body>
</html>
