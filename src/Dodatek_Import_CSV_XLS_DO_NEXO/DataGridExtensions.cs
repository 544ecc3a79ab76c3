/*
 * Adds a Refresh call on a DataGrid that re-reads its bound items.
 */
using System.Windows.Controls;

namespace Nexo_Import_Towarow_XLS
{
    internal static class DataGridExtensions
    {
        public static void Refresh(this DataGrid dataGrid)
        {
            dataGrid.Items.Refresh();
        }
    }
}
