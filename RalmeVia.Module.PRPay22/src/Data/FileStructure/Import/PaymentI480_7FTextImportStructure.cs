/*
 * Reads 480.7F payment rows in the comma-delimited layout of PaymentI480_7FTextExportStructure,
 * which this sealed class extends.
 */
using System;

using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Import
{
	/// <summary>
	/// PaymentI480_7FTextImportStructure
	/// </summary>
    [DelimitedRecord(",")]
    public sealed class PaymentI480_7FTextImportStructure : PaymentI480_7FTextExportStructure
    {
    	/// <summary>
    	/// Takes trailing values beyond the inherited columns; optional, so rows ending at the last
    	/// inherited column still parse.
    	/// </summary>
    	[FieldOptional()]
        public String[] AdditionalGarbage;
    }   
}
