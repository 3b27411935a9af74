/*
 * Reads rows laid out like PaymentI480_6ETextExportStructure and gathers any extra trailing
 * columns into an optional string array.
 */
namespace RalmeVia.Module.PRPay19.Data.FileStructure {

    [FileHelpers.DelimitedRecord(",")]
    public sealed class PaymentI480_6ETextImportStructure : PaymentI480_6ETextExportStructure {

        [FileHelpers.FieldOptional]
        public string[] AdditionalGarbage;
    }
}
