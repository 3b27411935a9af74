/*
 * Appends a filler column and then an integer transaction id after all the base and payment amount
 * columns. The id is parsed with FileHelpers' default int conversion.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecord(",")]
    internal class PaymentI480_6ABTuChequeraExportStructure : PaymentI480_6ABTextExportStructure
    {
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public int TuChequeraTransactionId;

    }
}
