<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CustomerPriceList.aspx.cs" Inherits="PelneTo.Screens.CustomerPriceList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Price List</title></head>
<body runat="server" id="TheBody">
    <form id="form1" runat="server">
        <asp:Button ID="LogOut" runat="server" Text="Log Out" OnClick="LogOut_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="User Name" AssociatedControlID="tb_UserName" />
        <asp:TextBox ID="tb_UserName" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Password" AssociatedControlID="tb_Password" />
        <asp:TextBox ID="tb_Password" runat="server" TextMode="Password" />
        <asp:Button ID="btn_LogIn" runat="server" Text="Log In" OnClick="btn_LogIn_Click" />
        <asp:Button ID="btnOrderHistory" runat="server" Text="Order History" OnClick="btnOrderHistory_Click" />
        <asp:Button ID="btnCurrentOrder" runat="server" Text="Current Order" OnClick="btnCurrentOrder_Click" /><br />
        <asp:Label ID="Label3" runat="server" Text="Code" AssociatedControlID="txtCode" />
        <asp:TextBox ID="txtCode" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Description" AssociatedControlID="txtDescription" />
        <asp:TextBox ID="txtDescription" runat="server" />
        <asp:HiddenField ID="hiddenPriceList" runat="server" />
        <asp:Button ID="btn_GetPriceList" runat="server" Text="Search" OnClick="btn_GetPriceList_Click" />
        <asp:SqlDataSource ID="SQL_Products" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="ProductsGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowSorting="true" AllowPaging="true"
                OnSorting="ProductsGrid_Sorting" OnRowDataBound="ProductsGrid_RowDataBound" OnPageIndexChanging="ProductsGrid_PageIndexChanging">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Code" HeaderText="Code" SortExpression="Code" />
                    <asp:BoundField DataField="Description" HeaderText="Description" SortExpression="Description" />
                    <asp:BoundField DataField="Measure" HeaderText="Measure" SortExpression="Measure" />
                    <asp:BoundField DataField="Weight" HeaderText="Weight" SortExpression="Weight" />
                    <asp:BoundField DataField="Price" HeaderText="Price" SortExpression="Price" DataFormatString="{0:F2}" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
    </form>
</body>
</html>
