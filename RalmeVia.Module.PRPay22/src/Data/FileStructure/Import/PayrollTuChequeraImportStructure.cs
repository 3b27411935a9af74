/*
 * Reads rows in the comma-delimited layout of PayrollTuChequeraExportStructure, which this class
 * extends; it is internal to the assembly.
 */
using System;

using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Import
{
	/// <summary>
	/// PayrollTuChequeraImportStructure
	/// </summary>
    [DelimitedRecord(",")]
    class PayrollTuChequeraImportStructure : PayrollTuChequeraExportStructure
    {
    	/// <summary>
    	/// Holds any trailing values beyond the inherited columns; optional, so rows without them
    	/// parse too.
    	/// </summary>
    	[FieldOptional()]
        public String[] AdditionalGarbage;
    }   
}
