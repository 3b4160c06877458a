<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewEditProduct.aspx.cs" Inherits="PelneTo.Screens.NewEditProduct" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Product</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="toLanding" runat="server" Text="Home" OnClick="toLanding_Click" /><br />
        <asp:Label ID="Label1" runat="server" Text="Code" AssociatedControlID="tb_Code" />
        <asp:TextBox ID="tb_Code" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Picture" AssociatedControlID="ImgUpload" />
        <asp:FileUpload ID="ImgUpload" runat="server" />
        <asp:Label ID="UploadStatusLabel" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Description" AssociatedControlID="tb_Description" />
        <asp:TextBox ID="tb_Description" runat="server" /><br />
        <asp:Image ID="ProductImage" runat="server" AlternateText="Picture" /><br />
        <asp:Label ID="Label3" runat="server" Text="Measure" AssociatedControlID="txtMeasure" />
        <asp:TextBox ID="txtMeasure" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Weight" AssociatedControlID="txtWeight" />
        <asp:TextBox ID="txtWeight" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Estimated Making Time (hours)" AssociatedControlID="txtTimeEstimate" />
        <asp:TextBox ID="txtTimeEstimate" runat="server" AutoPostBack="true" OnTextChanged="txtTimeEstimate_TextChanged" /><br />
        <asp:Label ID="Label9" runat="server" Text="Labour Charge per Hour" AssociatedControlID="txtLabourCharge" />
        <asp:TextBox ID="txtLabourCharge" runat="server" AutoPostBack="true" OnTextChanged="txtLabourCharge_TextChanged" /><br />
        <asp:Label ID="LblLabourCost" runat="server" Text="Labour Cost" />
        <asp:Label ID="LblLabourCostValue" runat="server" /><br />
        <asp:Label ID="Label10" runat="server" Text="Material" AssociatedControlID="dd_Materials" />
        <asp:DropDownList ID="dd_Materials" runat="server" AppendDataBoundItems="true" DataSourceID="sds_Materials" DataTextField="Description" DataValueField="CostID">
            <asp:ListItem Value="" Text="" />
        </asp:DropDownList>
        <asp:SqlDataSource ID="sds_Materials" runat="server" ConnectionString="<%$ ConnectionStrings:PelneTo %>"
            SelectCommand="SELECT CostID, Description FROM Tbl_CostLists WHERE (Discontinued = 0) ORDER BY Description" />
        <asp:Label ID="Label19" runat="server" Text="Quantity" AssociatedControlID="txtQuantity" />
        <asp:TextBox ID="txtQuantity" runat="server" />
        <asp:Button ID="txtAddMaterial" runat="server" Text="Add Material" OnClick="txtAddMaterial_Click" />
        <asp:Panel ID="Panel2" runat="server">
            <asp:GridView ID="MaterialsGrid" runat="server" AutoGenerateColumns="false" ShowFooter="true"
                OnRowEditing="MaterialsGrid_RowEditing" OnRowUpdating="MaterialsGrid_RowUpdating" OnRowCancelingEdit="MaterialsGrid_RowCancelingEdit"
                OnRowDeleting="MaterialsGrid_RowDeleting" OnSelectedIndexChanged="MaterialsGrid_SelectedIndexChanged">
                <Columns>
                    <asp:CommandField ShowEditButton="true" />
                    <asp:CommandField ShowDeleteButton="true" />
                    <asp:BoundField DataField="CostID" HeaderText="ID" ReadOnly="true" />
                    <asp:BoundField DataField="Description" HeaderText="Material" ReadOnly="true" HtmlEncode="false" />
                    <asp:BoundField DataField="UnitsMeasured" HeaderText="Unit" ReadOnly="true" HtmlEncode="false" />
                    <asp:BoundField DataField="Price" HeaderText="Unit Cost" ReadOnly="true" />
                    <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
                    <asp:BoundField DataField="Cost" HeaderText="Cost" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Label ID="Label13" runat="server" Text="Wholesale Price" AssociatedControlID="txtWholesalePrice" />
        <asp:TextBox ID="txtWholesalePrice" runat="server" /><br />
        <asp:Label ID="Label14" runat="server" Text="Retail Price" AssociatedControlID="txtRetailPrice" />
        <asp:TextBox ID="txtRetailPrice" runat="server" /><br />
        <asp:Label ID="Label15" runat="server" Text="Consignment Price" AssociatedControlID="txtConsignmentPrice" />
        <asp:TextBox ID="txtConsignmentPrice" runat="server" /><br />
        <asp:Label ID="Label16" runat="server" Text="Price I" AssociatedControlID="txtPrice1" />
        <asp:TextBox ID="txtPrice1" runat="server" /><br />
        <asp:Label ID="Label17" runat="server" Text="Price II" AssociatedControlID="txtPrice2" />
        <asp:TextBox ID="txtPrice2" runat="server" /><br />
        <asp:Label ID="Label18" runat="server" Text="Price III" AssociatedControlID="txtPrice3" />
        <asp:TextBox ID="txtPrice3" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Estimated Cost" AssociatedControlID="txtEstimatedCost" />
        <asp:TextBox ID="txtEstimatedCost" runat="server" /><br />
        <asp:Label ID="Label8" runat="server" Text="Final Cost" AssociatedControlID="txtFinalCost" />
        <asp:TextBox ID="txtFinalCost" runat="server" /><br />
        <asp:Label ID="Label11" runat="server" Text="Alert Count" AssociatedControlID="txtAlertCount" />
        <asp:TextBox ID="txtAlertCount" runat="server" /><br />
        <asp:Label ID="Label12" runat="server" Text="Status" AssociatedControlID="DDStatus" />
        <asp:DropDownList ID="DDStatus" runat="server">
            <asp:ListItem Value="InUse" Text="In Use" />
            <asp:ListItem Value="Discontinued" Text="Discontinued" />
        </asp:DropDownList>
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="PriceHistoryGrid" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Date" HeaderText="Date" />
                    <asp:BoundField DataField="Code" HeaderText="Code" />
                    <asp:BoundField DataField="WholesalePrice" HeaderText="Wholesale" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="RetailPrice" HeaderText="Retail" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="ConsignmentPrice" HeaderText="Consignment" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="PriceI" HeaderText="Price I" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="PriceII" HeaderText="Price II" DataFormatString="{0:F2}" />
                    <asp:BoundField DataField="PriceIII" HeaderText="Price III" DataFormatString="{0:F2}" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:HiddenField ID="HiddenProductID" runat="server" Value="-1" />
        <asp:HiddenField ID="HiddenMaterialCost" runat="server" Value="0" />
        <asp:HiddenField ID="HiddenLabourCost" runat="server" Value="0" />
        <asp:HiddenField ID="HiddenEstimatedCost" runat="server" Value="0" />
        <asp:Button ID="AddNew" runat="server" Text="Save" OnClick="AddNew_Click" />
        <asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="Cancel_Click" />
    </form>
</body>
</html>
