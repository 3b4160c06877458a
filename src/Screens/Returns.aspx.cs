/*
 * Searches return invoices and shows the lines of the invoice chosen. Search builds a SELECT for
 * SQL_ReturnHeader from the filters that were filled in, passing each filter value as a named
 * parameter. It then binds ReturnHeaderGrid and keeps the SQL text in ViewState. Selecting a
 * header row builds the detail SELECT for SQL_ReturnDetail the same way. Page_Load, paging,
 * sorting and row commands put the saved text back on the data sources before rebinding, so a
 * postback binds the same query. Sorting appends an ORDER BY to the saved text, with the direction
 * kept in ViewState.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Collections.Generic;
using Elmah;
using System.Diagnostics;

namespace PelneTo.Screens
{
public partial class Returns : System.Web.UI.Page
{
	/// <summary>
	/// On postback, a non-empty select command is replaced by the last text saved in ViewState; an
	/// empty one is left alone, and the grid is only pointed back at its data source.
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		string _sort;
		if (this.Page.IsPostBack)
		{
			// for "More..." details view
			if (SQL_ReturnHeader.SelectCommand != "")
			{
				SQL_ReturnHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
			}
			else
			{
				ReturnHeaderGrid.DataSourceID = "SQL_ReturnHeader";
			}
			if (SQL_ReturnDetail.SelectCommand != "")
			{
				SQL_ReturnDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString();
			}
			else
			{
				ReturnDetailGrid.DataSourceID = "SQL_ReturnDetail";
			}
		}
		else
		{
			// first time load of page so initialize vars 
			_sort = "";
			// HeaderSortDir starts empty, so the first ascending sort request yields "asc".
			this.ViewState["HeaderSortDir"] = _sort;
			this.ViewState["DetailSortDir"] = _sort;
		}
	}

	protected void toLanding_Click(object sender, EventArgs e)
	{
            Response.Redirect("Landing.aspx");
	}

    
	/// <summary>
	/// Clauses are appended to txtSearch only for filters that have a value, each with a matching
	/// named parameter, so an empty form lists every return header joined to its warehouse,
	/// employee and customer.
	/// </summary>
	protected void Search_Click(object sender, EventArgs e)
	{
            try
            {
                // get filtering variables 
                string _dateStart = tb_DateStart.Text.ToString();
                string _dateEnd = tb_DateEnd.Text.ToString();
                string _itemNo = tb_ItemNo.Text.ToString();
                string _itemDesc = tb_ItemDesc.Text.ToString();
                string _custID = dd_Customer.SelectedItem.Value;
                int returnID = 0;
                string _returnID = txtReturnInvoice.Text;
                // A non-empty invoice number must parse as an integer, or the search stops with an
                // alert; the text itself, not returnID, becomes the parameter below.
                if (txtReturnInvoice.Text.Length>0)
                {
                    if (int.TryParse(_returnID,out returnID))
                    {
                        returnID = int.Parse(txtReturnInvoice.Text);
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Enter valid Return Invoice Number');", true);
                        return;
                    }
                }
                // first part of SELECT STATEMENT
                string _sql = "SELECT DISTINCT H.ID, H.ReturnDate,H.Notes, Tbl_Warehouse.Location as 'Warehouse', Tbl_Employees.FirstName + ' ' + Tbl_Employees.LastName as 'ReturnBy', Tbl_Customers.FirstName + ' ' + Tbl_Customers.LastName as 'Customer' FROM Tbl_Customers,Tbl_Warehouse,Tbl_Employees,Tbl_ReturnHeader H LEFT JOIN Tbl_ReturnDetail D ON H.ID=D.HeaderID where Tbl_Warehouse.ID=H.WarehouseID and Tbl_Employees.ID=H.EmployeeID and Tbl_Customers.ID=H.CustomerID";
                string txtSearch = "";
                
                // apply conditions and parameters from user inputs
                SQL_ReturnHeader.SelectParameters.Clear();
                if(_returnID.Length>0)
                {
                    txtSearch += " AND (H.ID = @ReturnID)";
                    SQL_ReturnHeader.SelectParameters.Add("ReturnID", _returnID);
                }
                // Two dates give an inclusive BETWEEN, and a single date gives an open-ended >= or
                // <= comparison. Both single-date cases reuse the parameter name returnDate, which
                // cannot clash because only one of these branches runs.
                if (_dateStart.Length > 0 && _dateEnd.Length > 0)
                {
                    txtSearch += " AND (H.ReturnDate BETWEEN @dateStart AND @dateEnd)";
                    SQL_ReturnHeader.SelectParameters.Add("dateStart", _dateStart);
                    SQL_ReturnHeader.SelectParameters.Add("dateEnd", _dateEnd);
                }
                else if (_dateStart.Length > 0 && _dateEnd.Length == 0)
                {
                    txtSearch += " AND (H.ReturnDate >= @returnDate)";
                    SQL_ReturnHeader.SelectParameters.Add("returnDate", _dateStart);
                }
                else if (_dateStart.Length == 0 && _dateEnd.Length > 0)
                {
                    txtSearch += " AND (H.ReturnDate <= @returnDate)";
                    SQL_ReturnHeader.SelectParameters.Add("returnDate", _dateEnd);
                }
                // check if multiple warehouses seected from lisbox
                if (lb_Warehouse.GetSelectedIndices().Length > 0)
                {
                    string selectedValues = "";
                    List<string> values = new List<string>();
                    foreach (ListItem item in lb_Warehouse.Items)
                    {
                        if (item.Selected)
                        {
                            values.Add(item.Value);
                        }
                    }
                    List<string> paramNames = new List<string>();
                    for (int i = 0; i < values.Count; i++)
                    {
                        string paramName = "warehouseID" + i;
                        paramNames.Add("@" + paramName);
                        SQL_ReturnHeader.SelectParameters.Add(paramName, values[i]);
                    }
                    selectedValues = string.Join(", ", paramNames);
                    txtSearch += string.Format(" AND ( WarehouseID IN ({0}) )", selectedValues);
                }

                // check if multiple employees seected from lisbox
                if (lb_Employees.GetSelectedIndices().Length > 0)
                {
                    string selectedValues = "";
                    List<string> values = new List<string>();
                    foreach (ListItem item in lb_Employees.Items)
                    {
                        if (item.Selected)
                        {
                            values.Add(item.Value);
                        }
                    }
                    List<string> paramNames = new List<string>();
                    for (int i = 0; i < values.Count; i++)
                    {
                        string paramName = "employeeID" + i;
                        paramNames.Add("@" + paramName);
                        SQL_ReturnHeader.SelectParameters.Add(paramName, values[i]);
                    }
                    selectedValues = string.Join(", ", paramNames);
                    txtSearch += string.Format(" AND ( EmployeeID IN ({0}) )", selectedValues);
                }

                if (_itemNo.Length > 0)
                {
                    // The wildcards are concatenated in SQL, so the typed text is matched as a
                    // substring of D.Code while still being passed as a parameter; only headers
                    // having a matching line are kept.
                    txtSearch += " AND (D.Code LIKE '%' + @itemNo + '%')";
                    SQL_ReturnHeader.SelectParameters.Add("itemNo", _itemNo);
                }
                if (_itemDesc.Length > 0)
                {
                    txtSearch += " AND (D.ItemDesc LIKE '%' + @itemDesc + '%')";
                    SQL_ReturnHeader.SelectParameters.Add("itemDesc", _itemDesc);
                }
                // A customer value of "0" adds no customer condition.
                if (_custID != "0")
                {
                    txtSearch += " AND (H.CustomerID = @custid)";
                    SQL_ReturnHeader.SelectParameters.Add("custid", _custID);
                }

                // update UI controls
                SQL_ReturnHeader.SelectCommand = _sql + txtSearch;
                ReturnHeaderGrid.DataSourceID = "SQL_ReturnHeader";
                ReturnHeaderGrid.DataBind();
                // save this current string for later if page post-back
                this.ViewState["currentHeaderSelectCommand"] = _sql + txtSearch;
                // reset all search filtering controls
                tb_DateStart.Text = string.Empty;
                tb_DateEnd.Text = string.Empty;
                tb_ItemNo.Text = string.Empty;
                tb_ItemDesc.Text = string.Empty;
                lb_Warehouse.ClearSelection();
                lb_Employees.ClearSelection();
                dd_Customer.SelectedValue = "0";
                txtReturnInvoice.Text = "";
            }
            catch (Exception ex)
            {
                // Any failure while building or binding is logged to the trace and Elmah and
                // reported with one alert. The filter controls keep what was typed, because the
                // reset above is skipped.
                Trace.Write("Error", "**Exception  in  btn_Search_Click()**", ex);
                ErrorSignal.FromCurrentContext().Raise(ex);
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Searching');", true);
            }

	}

	/// <summary>
	/// Both branches end by rebinding the header grid to SQL_ReturnHeader; for commands other than
	/// Edit, an empty select command is first refilled from the saved search text.
	/// </summary>
	protected void ReturnHeaderGrid_RowCommand(object sender, GridViewCommandEventArgs e)
	{
		if (e.CommandName == "Edit")
		{
			String _Index = e.CommandArgument.ToString();
			int _index = Int32.Parse(_Index);
			GridViewRow _row = ReturnHeaderGrid.Rows[_index];
			int _ID = Convert.ToInt32(ReturnHeaderGrid.DataKeys[_row.RowIndex].Value);
		}
		else
		{
			if (SQL_ReturnHeader.SelectCommand == "")
			{
				SQL_ReturnHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
			}
		}
		ReturnHeaderGrid.DataSourceID = "SQL_ReturnHeader";
		ReturnHeaderGrid.DataBind();
	}

    /// <summary>
    /// Builds the detail query for the header the user selected; its key value becomes the HeaderID
    /// parameter and the invoice number shown in the caption.
    /// </summary>
    protected void ReturnHeaderGrid_SelectedIndexChanged(object sender, EventArgs e)
	{
		// get Header ID from user selection
		string _headerID = ReturnHeaderGrid.SelectedDataKey.Value.ToString();
		// create new SQL SELECT string based on selected header ID
		string _sql = "SELECT D.ID, D.HeaderID, D.Code, D.ItemDesc, D.ItemQuantity, P.Description FROM Tbl_ReturnDetail D INNER JOIN Tbl_Products P ON D.Code = P.Code WHERE HeaderID=@HeaderID";
		SQL_ReturnDetail.SelectParameters.Clear();
		SQL_ReturnDetail.SelectParameters.Add("HeaderID", _headerID);
		// save this SQL SELECT string for later if page post-back
		this.ViewState["currentDetailSelectCommand"] = _sql;
		// set new SELECT string for SQL_ReturnDetail source
		SQL_ReturnDetail.SelectCommand = _sql;
		ReturnDetailGrid.DataSourceID = "SQL_ReturnDetail";
		ReturnDetailGrid.Caption = " <b> Invoice Number  " + _headerID + " </b>  ";
		ReturnDetailGrid.DataBind();
	}

	protected void ReturnHeaderGrid_Sorting(object sender, GridViewSortEventArgs e)
	{
		// change Select string for sorting before completion of this page load event
		if (IsColumnSortExpression(ReturnHeaderGrid, e.SortExpression))
		{
			// The ORDER BY is appended only when the requested expression is a declared column's
			// SortExpression. For example, if ReturnDate is one, two ascending requests in a row
			// give " ORDER BY ReturnDate asc" and then " ORDER BY ReturnDate desc".
			SQL_ReturnHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetHeaderSortDirection(e.SortDirection);
		}
		else
		{
			SQL_ReturnHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
		}
		ReturnHeaderGrid.DataSourceID = "SQL_ReturnHeader";
		ReturnHeaderGrid.DataBind();
	}

	/// <summary>
	/// Returns true only when some column declares a non-empty SortExpression equal to the
	/// requested one, so columns without a SortExpression never match.
	/// </summary>
	private static bool IsColumnSortExpression(GridView grid, string expression)
	{
		foreach (DataControlField column in grid.Columns)
		{
			if (!string.IsNullOrEmpty(column.SortExpression) && column.SortExpression == expression)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Toggles on repeated ascending requests: stored "asc" plus an ascending request gives "desc",
	/// any other ascending request gives "asc", and a descending request gives "desc". Both grids
	/// use this method, so they share one stored direction.
	/// </summary>
	private string GetHeaderSortDirection (SortDirection sSortDirCmd)
	{
		string _sortDir;
		if (sSortDirCmd == SortDirection.Ascending)
		{
			_sortDir = "asc";
			// if old cmd was also ascending then change to descending 
			if (_sortDir == this.ViewState["HeaderSortDir"].ToString())
			{
				_sortDir = "desc";
			}
		}
		else
		{
			_sortDir = "desc";
		}
		// save current sorting method for next postback event
		this.ViewState["HeaderSortDir"] = _sortDir;
		return _sortDir;
	}

	protected void ReturnHeaderGrid_RowDataBound(object sender, GridViewRowEventArgs e)
	{
		// loop through table cells in this row and apply tooltips
		// Columns are indexed by cell position, so every rendered cell needs a matching declared
		// column.
		for (int _i = 0; _i < e.Row.Cells.Count; _i++)
		{
			// Every row type, including the header row, gets the column heading as its cell
			// tooltip.
			e.Row.Cells[_i].ToolTip = ReturnHeaderGrid.Columns[_i].HeaderText;
		}
	}

	protected void ReturnHeaderGrid_PageIndexChanging(object sender, GridViewPageEventArgs e)
	{
		try
		{
			// The saved search text is restored before the new page index is set and the grid is
			// rebound, so the next page comes from the same filtered query.
			SQL_ReturnHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
			ReturnHeaderGrid.PageIndex = e.NewPageIndex;
			ReturnHeaderGrid.DataSourceID = "SQL_ReturnHeader";
			ReturnHeaderGrid.DataBind();
		}
		 catch (Exception ex)
		{
			//log this unusual exception to the system database that tracks all server events!
			Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
			Trace.Write("**Error in  ReturnHeaderGrid_PageIndexChanging()** " + ex.ToString());
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Error Paging Return Headers List');", true);
		}
	}

	protected void ReturnDetailGrid_Sorting(object sender, GridViewSortEventArgs e)
	{
		// change Select string for sorting before completion of this page load event
		if (IsColumnSortExpression(ReturnDetailGrid, e.SortExpression))
		{
			// The ORDER BY goes after the saved detail query, which ends with its WHERE clause on
			// HeaderID.
			SQL_ReturnDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString() + " ORDER BY " + e.SortExpression + " " + GetHeaderSortDirection(e.SortDirection);
		}
		else
		{
			SQL_ReturnDetail.SelectCommand = this.ViewState["currentDetailSelectCommand"].ToString();
		}
		ReturnDetailGrid.DataSourceID = "SQL_ReturnDetail";
		ReturnDetailGrid.DataBind();
		// The header grid is rebound too, with an empty select command refilled from the saved
		// search, so the invoice list stays on screen beside the sorted lines.
		if (SQL_ReturnHeader.SelectCommand == "")
		{
			SQL_ReturnHeader.SelectCommand = this.ViewState["currentHeaderSelectCommand"].ToString();
		}
		ReturnHeaderGrid.DataSourceID = "SQL_ReturnHeader";
		ReturnHeaderGrid.DataBind();
	}

	protected void ReturnDetailGrid_RowDataBound(object sender, GridViewRowEventArgs e)
	{
		// loop through table cells in this row and apply tooltips
		// Same rule as the header grid: each cell needs a declared column at the same index.
		for (int _i = 0; _i < e.Row.Cells.Count; _i++)
		{
			e.Row.Cells[_i].ToolTip = ReturnDetailGrid.Columns[_i].HeaderText;
		}
	}

	protected void NewReturn_Click(object sender, EventArgs e)
	{
            Response.Redirect("NewReturn.aspx");
	}
}
}
