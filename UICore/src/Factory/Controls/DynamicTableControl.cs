/*
 * Builds a table control whose cells are controls generated from a table model's columns. Create
 * hands the model to GenerateDataTable, which checks three rules in order: every column has the
 * same non-zero number of items, column names are unique, and each column's non-null items share
 * one runtime type. Any failed rule sends a failure notification and yields an empty table named
 * "EMPTY" instead of throwing. Otherwise the controls are built column by column into a jagged
 * array and loaded into a DataTable.
 */
namespace UI.Core.Factory.Controls
{
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Collections.Generic;
    using UI.Core.Conventions;
    using UI.Core.Factory.Extensions;
    using UI.Core.Controls.Dependencies;
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Shared.XmlModels;
    using UI.Core.EventMessenger;
    using global::UI.Core.Communication.Events.Notification;

    public class DynamicTableControl : ControlBase
    {
        /// <summary>
        /// Resolved once, when the type is first initialized, so the locator must already have an
        /// IVisibilityDependence registered by then.
        /// </summary>
        private static readonly IVisibilityDependence VisibilityDependence = ResourceLocator.GetInstance<IVisibilityDependence>();
        private DataTable _dataTable;
        private int _presetId;

        public override ControlType ControlType => ControlType.DynamicTable;

        public DataTable DataTable
        {
            get => _dataTable;
            set => SetProperty(ref _dataTable, value);
        }

        public int PresetId
        {
            get => _presetId;
            set => SetProperty(ref _presetId, value);
        }

        public static DynamicTableControl Create(TableControl tableControl)
        {
            return new DynamicTableControl
            {
                DataTable = GenerateDataTable(tableControl),
                PresetId = tableControl.PresetId
            };
        }

        private static DataTable GenerateDataTable(TableControl table)
        {
            // The row count is read from the first column further down, so this check must run
            // first; it also guarantees that index 0 exists.
            if (!ColumnsRowCountIsValid(table.Columns))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("Unable to load table.\nInvalid columns amounts of items (must be equal and not empty). \nColumn Names: \n" + GetColumnNamesToString(table.Columns)));
                return new DataTable("EMPTY");
            }

            if (!ColumnNamesAreUnique(table.Columns))
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure("Unable to load table.\nTable column names must be unique. \nColumn Names: \n" + GetColumnNamesToString(table.Columns)));
                return new DataTable("EMPTY");
            }

            // Safe only because all columns were just proven to have this same count.
            var rowCount = table.Columns[0].UiControls.Count;
            // Column-major: columnItems[col][row], so each column can be type-checked as soon as
            // it is filled.
            var columnItems = new ControlBase[table.Columns.Count][];

            for (var tableColIndex = 0; tableColIndex < table.Columns.Count; tableColIndex++)
            {
                columnItems[tableColIndex] = new ControlBase[rowCount];

                for (var itemRow = 0; itemRow < rowCount; itemRow++)
                {
                    // Passing true marks the control as a table cell; in the shown dispatch, only
                    // the Collection case forwards this flag.
                    var item = Generators.GenerateControlByType(table.Columns[tableColIndex].UiControls[itemRow], true);

                    if (item != null)
                    {
                        VisibilityDependence.OnControl(table.Columns[tableColIndex].UiControls[itemRow], item);
                    }

                    // Null results are stored, not skipped, so that row positions stay aligned
                    // across columns.
                    columnItems[tableColIndex][itemRow] = item;
                }

                // Checked per column right after it is built, so the build stops at the first
                // mixed column without generating the rest.
                if (!ColumnsTypeIsValid(columnItems[tableColIndex]))
                {
                    Messenger.Instance.Send(MessageNotificationEventArgs.Failure("Unable to load table.\nInvalid column items control types(must be equal). \nColumn Name: \n" + table.Columns[tableColIndex].Name));
                    return new DataTable("EMPTY");
                }
            }

            var dataTable = new DataTable();

            // BeginLoadData suspends notifications, index upkeep and constraint checks until
            // EndLoadData, which then applies them once.
            dataTable.BeginLoadData();

            dataTable.FillColumnsAndRows(table.Columns, columnItems);

            dataTable.EndLoadData();

            return dataTable;
        }

        private static bool ColumnsRowCountIsValid(IList<TableControlColumn> columns)
        {
            // An empty column list or an empty first column fails at once. For counts 3,3,3 the
            // distinct set is {3} and passes; for 3,2 it is {3,2} and fails.
            if (columns.Count == 0 || columns[0].UiControls.Count <= 0)
            {
                return false;
            }

            return columns.Select(x => x.UiControls.Count).Distinct().Count() == 1;
        }

        private static bool ColumnNamesAreUnique(ICollection<TableControlColumn> columns)
        {
            // Duplicates shrink the distinct set: names A, B, A give 2 distinct against 3 columns,
            // so the check fails.
            return columns.Select(x => x.Name).Distinct().Count() == columns.Count;
        }

        private static bool ColumnsTypeIsValid(ControlBase[] columnItems)
        {
            // A column with only null cells has no type to compare, so it is accepted.
            if (columnItems.All(x => x == null))
            {
                return true;
            }

            return columnItems.Where(x => x != null).Select(x => x.GetType()).Distinct().Count() == 1;
        }

        private static string GetColumnNamesToString(IEnumerable<TableControlColumn> columns)
        {
            var stringBuilder = new StringBuilder();

            foreach (var column in columns)
            {
                stringBuilder.AppendLine(column.Name);
            }

            return stringBuilder.ToString();
        }
    }
}
