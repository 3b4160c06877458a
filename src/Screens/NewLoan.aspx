<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewLoan.aspx.cs" Inherits="PelneTo.Screens.NewLoan" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>New Loan</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" />
        <asp:Button ID="btnToLoans" runat="server" Text="Loans" OnClick="btnToLoans_Click" /><br />
        <asp:Label ID="Label11" runat="server" Text="Customer" />
        <asp:DropDownList ID="dd_Customer" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dd_Customer_SelectedIndexChanged"
            AppendDataBoundItems="true" DataSourceID="sds_Customer" DataTextField="Name" DataValueField="ID">
            <asp:ListItem Value="0" Text="Select Customer" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Customer" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, FirstName + ' ' + LastName AS Name FROM Tbl_Customers WHERE ID > 0 ORDER BY FirstName" />
        <asp:Label ID="Label3" runat="server" Text="Warehouse" />
        <asp:DropDownList ID="dd_Warehouse" runat="server" AppendDataBoundItems="true" DataSourceID="SQL_Warehouse" DataTextField="Location" DataValueField="ID">
            <asp:ListItem Value="0" Text="Select Warehouse" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="SQL_Warehouse" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" SelectCommand="SELECT ID, Location FROM Tbl_Warehouse ORDER BY Location" /><br />
        <asp:Label ID="Label6" runat="server" Text="Loan Date" /> <asp:TextBox ID="TxtLoanDate" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Notes" /> <asp:TextBox ID="txtNotes" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Item" />
        <asp:Label ID="Label1" runat="server" Text="Code" /> <asp:TextBox ID="txtCode" runat="server" />
        <asp:Button ID="btnLookUp" runat="server" Text="Look Up" OnClick="btnLookUp_Click" />
        <asp:Label ID="Label2" runat="server" Text="Description" /> <asp:TextBox ID="tb_ItemDesc" runat="server" />
        <asp:Label ID="Label14" runat="server" Text="Quantity" /> <asp:TextBox ID="tb_ItemQuantity" runat="server" />
        <asp:Button ID="btn_AddItem" runat="server" Text="Add" OnClick="btn_AddItem_Click" />
        <asp:SqlDataSource ID="SQL_LoanDetail" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="DetailsGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDeleting="DetailsGrid_RowDeleting">
                <Columns>
                    <asp:CommandField ShowDeleteButton="true" />
                    <asp:BoundField DataField="ItemNo" HeaderText="Item No" />
                    <asp:BoundField DataField="Code" HeaderText="Code" HtmlEncode="false" />
                    <asp:BoundField DataField="ItemDesc" HeaderText="Description" HtmlEncode="false" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                    <asp:BoundField DataField="UnitCost" HeaderText="Unit Cost" />
                    <asp:BoundField DataField="TotalCost" HeaderText="Total Cost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:HiddenField ID="HiddenLoanCompleted" runat="server" />
        <asp:HiddenField ID="HiddenPriceList" runat="server" />
        <asp:HiddenField ID="HiddenCustomerId" runat="server" />
        <asp:Button ID="btnCompleteLoan" runat="server" Text="Complete Loan" OnClick="btnCompleteLoan_Click" />
        <asp:Label ID="LblLoanNumber" runat="server" />
    </form>
</body>
</html>
