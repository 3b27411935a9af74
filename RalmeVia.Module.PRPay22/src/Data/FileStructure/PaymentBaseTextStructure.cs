/*
 * Holds the columns that lead each payment row, all optionally quoted. First comes a pay date
 * given as eight digits, year then month then day with no separators. Employer, contractor,
 * business unit and reference text columns follow it.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure
{
    [DelimitedRecordAttribute(",")]
    public class PaymentBaseTextStructure
    {

        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public DateTime PayDate;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string EmployerId;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ContractorSSN;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string BusinessUnit;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ReferenceNo;

    }

}
