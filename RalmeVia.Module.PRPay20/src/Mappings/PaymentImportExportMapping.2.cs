/*
 * Turns a payment into an I480 export structure by running it through
 * InformativeJsonDocumentConverter, then mapping the result with AutoMapper's static Mapper.
 */
using AutoMapper;
using RalmeVia.Module.PRPay20.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay20.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        private static object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(Data.Entities.Payment payment)
        {
            // AutoMapper maps from the converter's output, not the payment, so a map from that
            // type to the export structure must be configured.
            return Mapper.Map<TPaymentI480ExportStructure>(InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
        }
    }
}
