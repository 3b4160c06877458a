<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewEditContact.aspx.cs" Inherits="PelneTo.Screens.NewEditContact" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Customer</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label2" runat="server" Text="First Name" AssociatedControlID="tb_ContactFirstName" />
        <asp:TextBox ID="tb_ContactFirstName" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Last Name" AssociatedControlID="tb_ContactLastName" />
        <asp:TextBox ID="tb_ContactLastName" runat="server" /><br />
        <asp:Label ID="Label14" runat="server" Text="Customer Type" />
        <asp:CheckBox ID="chkWholeSale" runat="server" Text="Wholesale" />
        <asp:CheckBox ID="chkRetail" runat="server" Text="Retail" /><br />
        <asp:Label ID="Label24" runat="server" Text="User Name" AssociatedControlID="txtuserName" />
        <asp:TextBox ID="txtuserName" runat="server" /><br />
        <asp:Label ID="Label25" runat="server" Text="Password" AssociatedControlID="txtPassword" />
        <asp:TextBox ID="txtPassword" runat="server" /><br />
        <asp:Label ID="Label26" runat="server" Text="Price List" AssociatedControlID="dd_PriceList" />
        <asp:DropDownList ID="dd_PriceList" runat="server">
            <asp:ListItem Value="WholesalePrice" Text="Wholesale Price" />
            <asp:ListItem Value="RetailPrice" Text="Retail Price" />
            <asp:ListItem Value="ConsignmentPrice" Text="Consignment Price" />
            <asp:ListItem Value="PriceList1" Text="Price List 1" />
            <asp:ListItem Value="PriceList2" Text="Price List 2" />
            <asp:ListItem Value="PriceList3" Text="Price List 3" />
            <asp:ListItem Value="" Text="None" />
        </asp:DropDownList><br />
        Home Address<br />
        <asp:Label ID="Label3" runat="server" Text="Line 1" AssociatedControlID="txtLine1" />
        <asp:TextBox ID="txtLine1" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Line 2" AssociatedControlID="txtLine2" />
        <asp:TextBox ID="txtLine2" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="City" AssociatedControlID="txtCity" />
        <asp:TextBox ID="txtCity" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="State" AssociatedControlID="txtState" />
        <asp:TextBox ID="txtState" runat="server" /><br />
        <asp:Label ID="Label8" runat="server" Text="Zip Code" AssociatedControlID="txtZip" />
        <asp:TextBox ID="txtZip" runat="server" /><br />
        <asp:Label ID="Label9" runat="server" Text="Country" AssociatedControlID="txtCountry" />
        <asp:TextBox ID="txtCountry" runat="server" /><br />
        Work Address<br />
        <asp:Label ID="Label18" runat="server" Text="Line 1" AssociatedControlID="txtAdd2Line1" />
        <asp:TextBox ID="txtAdd2Line1" runat="server" /><br />
        <asp:Label ID="Label19" runat="server" Text="Line 2" AssociatedControlID="txtAdd2Line2" />
        <asp:TextBox ID="txtAdd2Line2" runat="server" /><br />
        <asp:Label ID="Label20" runat="server" Text="City" AssociatedControlID="txtAdd2City" />
        <asp:TextBox ID="txtAdd2City" runat="server" /><br />
        <asp:Label ID="Label21" runat="server" Text="State" AssociatedControlID="txtAdd2State" />
        <asp:TextBox ID="txtAdd2State" runat="server" /><br />
        <asp:Label ID="Label22" runat="server" Text="Zip Code" AssociatedControlID="txtAdd2Zip" />
        <asp:TextBox ID="txtAdd2Zip" runat="server" /><br />
        <asp:Label ID="Label23" runat="server" Text="Country" AssociatedControlID="txtAdd2Country" />
        <asp:TextBox ID="txtAdd2Country" runat="server" /><br />
        <asp:Label ID="Label10" runat="server" Text="Work Number" AssociatedControlID="txtWorkNumber" />
        <asp:TextBox ID="txtWorkNumber" runat="server" /><br />
        <asp:Label ID="Label11" runat="server" Text="Mobile" AssociatedControlID="txtMobile" />
        <asp:TextBox ID="txtMobile" runat="server" /><br />
        <asp:Label ID="Label12" runat="server" Text="Fax" AssociatedControlID="txtFax" />
        <asp:TextBox ID="txtFax" runat="server" /><br />
        <asp:Label ID="Label13" runat="server" Text="Email" AssociatedControlID="txtEmail" />
        <asp:TextBox ID="txtEmail" runat="server" /><br />
        <asp:Label ID="Label16" runat="server" Text="Company" AssociatedControlID="txtCompany" />
        <asp:TextBox ID="txtCompany" runat="server" /><br />
        <asp:Label ID="Label17" runat="server" Text="Website" AssociatedControlID="txtWebsite" />
        <asp:TextBox ID="txtWebsite" runat="server" /><br />
        <asp:Label ID="Label15" runat="server" Text="Notes" AssociatedControlID="txtNotes" />
        <asp:TextBox ID="txtNotes" runat="server" /><br />
        <asp:HiddenField ID="HiddenPassedID" runat="server" Value="-1" />
        <asp:Button ID="AddNew" runat="server" Text="Save" OnClick="AddNew_Click" />
        <asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="Cancel_Click" />
    </form>
</body>
</html>
