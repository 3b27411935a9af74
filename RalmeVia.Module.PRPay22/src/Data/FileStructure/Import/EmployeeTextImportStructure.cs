/*
 * Reads employee rows in the comma-delimited layout of EmployeeTextExportStructure, which this
 * class extends, so both directions use one column order.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Import
{
    /// <summary>
    /// EmployeeTextImportStructure
    /// </summary>
    [DelimitedRecord(",")]
    public class EmployeeTextImportStructure : EmployeeTextExportStructure
    {
		/// <summary>
		/// Optional array that collects surplus values after the inherited columns, so longer rows
		/// load without error.
		/// </summary>
		[FieldOptional()]
        public String[] AdditionalGarbage;
    }
}
