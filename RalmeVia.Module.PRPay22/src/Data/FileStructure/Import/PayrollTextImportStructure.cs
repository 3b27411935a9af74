/*
 * Reads payroll rows in the comma-delimited layout of PayrollTextExportStructure, which this class
 * extends, keeping its column order.
 */
using System;

using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Import
{
	/// <summary>
	/// PayrollTextImportStructure
	/// </summary>
    [DelimitedRecord(",")]
    public class PayrollTextImportStructure : PayrollTextExportStructure
    {
    	/// <summary>
    	/// Optional array that collects any values after the inherited columns, so longer rows
    	/// still load.
    	/// </summary>
    	[FieldOptional()]
        public String[] AdditionalGarbage;
    }   
}
