/*
 * Reads rows laid out like PaymentI480_7ETextExportStructure and gathers any extra trailing
 * columns into an optional string array.
 */
namespace RalmeVia.Module.PRPay19.Data.FileStructure {

    [FileHelpers.DelimitedRecord(",")]
    public sealed class PaymentI480_7ETextImportStructure : PaymentI480_7ETextExportStructure {

        [FileHelpers.FieldOptional]
        public string[] AdditionalGarbage;
    }
}
