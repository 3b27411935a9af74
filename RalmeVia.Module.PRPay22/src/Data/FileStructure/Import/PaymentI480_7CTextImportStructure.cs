/*
 * Reads 480.7C payment rows in the comma-delimited layout of PaymentI480_7CTextExportStructure,
 * which this class extends.
 */
using System;

using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Import
{
	/// <summary>
	/// PaymentI480_7CTextImportStructure
	/// </summary>
    [DelimitedRecord(",")]
    public class PaymentI480_7CTextImportStructure : PaymentI480_7CTextExportStructure
    {
    	/// <summary>
    	/// Optional array absorbing values that follow the last inherited column, so longer rows
    	/// are still accepted.
    	/// </summary>
    	[FieldOptional()]
        public String[] AdditionalGarbage;
    }   
}
