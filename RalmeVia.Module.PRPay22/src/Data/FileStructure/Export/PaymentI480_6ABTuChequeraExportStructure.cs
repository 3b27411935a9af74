/*
 * Extends the 6AB payment row with a filler column and an integer transaction id, appended after
 * all inherited columns.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    internal class PaymentI480_6ABTuChequeraExportStructure : PaymentI480_6ABTextExportStructure
    {
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public int TuChequeraTransactionId;
    }
}
