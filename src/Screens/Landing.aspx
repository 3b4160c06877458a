<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Landing.aspx.cs" Inherits="PelneTo.Screens.Landing" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Menu</title></head>
<body runat="server" id="TheBody">
    <form id="form1" runat="server">
        <asp:Button ID="toContacts" runat="server" Text="Customers" OnClick="toContacts_Click" />
        <asp:Button ID="toEmployees" runat="server" Text="Employees" OnClick="toEmployees_Click" />
        <asp:Button ID="toProducts" runat="server" Text="Products" OnClick="toProducts_Click" />
        <asp:Button ID="toSales" runat="server" Text="Sales" OnClick="toSales_Click" />
        <asp:Button ID="toInventory" runat="server" Text="Inventory" OnClick="toInventory_Click" />
        <asp:Button ID="toProductionOrders" runat="server" Text="Production Orders" OnClick="toProductionOrders_Click" />
        <asp:Button ID="LogOut" runat="server" Text="Log Out" OnClick="LogOut_Click" />
    </form>
</body>
</html>
