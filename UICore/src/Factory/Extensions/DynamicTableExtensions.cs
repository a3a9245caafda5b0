/*
 * Fills a DataTable with one column per table column definition and one row per row index.
 * columnItems[i] holds column i's controls by row. Each column's type comes from its first
 * non-null control, and the row count comes from the first column's control list, so every item
 * array needs at least that many entries.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.Controls;

namespace UI.Core.Factory.Extensions
{
    public static class DynamicTableExtensions
    {
        public static void FillColumnsAndRows(this DataTable dataTable, IList<TableControlColumn> columns, IList<ControlBase[]> columnItems)
        {
            for (var i = 0; i < columns.Count; i++)
            {
                DataColumn dataColumn;
                // A column whose controls are all null gets no explicit type, so DataColumn's
                // default type of string applies.
                if (columnItems[i].All(x => x == null))
                {
                    dataColumn = new DataColumn(columns[i].Name)
                    {
                        AllowDBNull = true
                    };
                }
                else
                {
                    // The runtime type of the first non-null control becomes the column type, so
                    // later non-null entries must be compatible with it when the rows are added.
                    dataColumn = new DataColumn(columns[i].Name, columnItems[i].First(x => x != null).GetType())
                    {
                        AllowDBNull = true
                    };
                }
                dataTable.Columns.Add(dataColumn);
            }

            // Row count is taken from columns[0].UiControls only. For example, 3 controls there
            // give 3 rows, each built from index r of every column's array.
            for (var rowIndex = 0; rowIndex < columns[0].UiControls.Count; rowIndex++)
            {
                var row = new object[columns.Count];
                for (var columnIndex = 0; columnIndex < columns.Count; columnIndex++)
                {
                    row[columnIndex] = columnItems[columnIndex][rowIndex];
                }
                dataTable.Rows.Add(row);
            }
        }
    }
}
