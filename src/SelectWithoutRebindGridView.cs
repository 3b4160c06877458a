using System;
using System.Web.UI.WebControls;

namespace PelneTo
{
    /// <summary>
    /// Mono's GridView rebinds itself when a row is selected; .NET's keeps the rows it restored from view state.
    /// The pages set a grid's SelectCommand only in the handler that searched, so on Mono the rebind after a
    /// Select finds no command and empties the grid. Web.config maps every asp:GridView to this class, which
    /// drops that one rebind (a rebind the page's handler asks for still happens).
    /// </summary>
    public class SelectWithoutRebindGridView : GridView
    {
        private bool requiredBinding;

        protected override void OnSelectedIndexChanging(GridViewSelectEventArgs e)
        {
            requiredBinding = RequiresDataBinding;
            base.OnSelectedIndexChanging(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            RequiresDataBinding = requiredBinding;
            base.OnSelectedIndexChanged(e);
        }
    }
}
