// Stand-in for Microsoft.Reporting.WebForms (ReportViewer; no registry serves it): the rows of one data source, its
// items' public properties (or a DataTable's columns) as columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Microsoft.Reporting.WebForms
{
    internal class ReportTable
    {
        public string Name { get; private set; }

        public string[] Columns { get; private set; }

        public List<object[]> Rows { get; private set; }

        /// <summary>
        /// ReportViewer fills only the fields that the report definition declares, matched by name.
        /// Here the definition is ignored, and every public readable property, or every DataTable
        /// column, becomes a column.
        /// </summary>
        public static ReportTable From(ReportDataSource source)
        {
            var table = new ReportTable { Name = source.Name, Columns = new string[0], Rows = new List<object[]>() };
            var value = source.Value;

            var dataTable = value as DataTable;
            if (dataTable != null)
            {
                table.Columns = dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
                foreach (DataRow row in dataTable.Rows)
                    table.Rows.Add(row.ItemArray.Select(v => v == DBNull.Value ? null : v).ToArray());
                return table;
            }

            if (value == null)
                return table;

            var items = value as IEnumerable;
            if (items == null || value is string)
                throw new NotSupportedException("Data source value must be an IEnumerable or a DataTable: " + source.Name);

            var list = items.Cast<object>().ToList();

            // Columns come from the declared item type, else from the first item's type.
            var itemType = value.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault();
            if (itemType == null || itemType == typeof(object))
                itemType = list.Where(i => i != null).Select(i => i.GetType()).FirstOrDefault();
            if (itemType == null)
                return table;

            var properties = itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .ToArray();

            table.Columns = properties.Select(p => p.Name).ToArray();
            foreach (var item in list)
                table.Rows.Add(properties.Select(p => p.DeclaringType.IsInstanceOfType(item) ? p.GetValue(item, null) : null).ToArray());

            return table;
        }
    }
}
