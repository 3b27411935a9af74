using System;

using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
	/// <summary>
	/// PaymentI480_7GTextExportStructure
	/// </summary>
    [DelimitedRecord(",")]
    public class PaymentI480_7GTextExportStructure : PaymentBaseTextStructure
    {	
    	/// <summary>
    	/// These columns follow the base class fields in declaration order. Reordering them changes
    	/// the CSV column order for both export and the derived import class. Quotes are accepted
    	/// on read but are not required.
    	/// </summary>
    	[FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public Boolean Line1;//Box is checked = “X”
        
    	[FieldQuoted(QuoteMode.OptionalForRead)]
        public String Line2; //Wage Code 
        
    	[FieldQuoted(QuoteMode.OptionalForRead)]
        public String Line2Other; //Additional info for “OTH” field above 
        
    	/// <summary>
    	/// The text-to-bool mapping comes from BooleanConverter, so the accepted spellings are
    	/// defined there.
    	/// </summary>
    	[FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public Boolean Line3; //Federal Tax withheld? 
        
    	/// <summary>
    	/// Amounts go through DecimalOrZeroConverter with the argument true. That converter, not
    	/// this class, decides how a blank cell is read.
    	/// </summary>
    	[FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Line4; //Car Allowance Amount
        
    	[FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Line5; // Gas/Toll
        
    	[FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Line6; //Other Reimbursement Amount
        
    	/// <summary>
    	/// This is the last column, so the import subclass's optional array starts immediately
    	/// after it.
    	/// </summary>
    	[FieldQuoted(QuoteMode.OptionalForRead)]
        public String Line7; //Other Reimbursement Description
    } 
}
