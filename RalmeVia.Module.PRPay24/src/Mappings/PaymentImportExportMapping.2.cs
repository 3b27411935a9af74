/*
 * Exports a payment by converting it for the given entity type, then mapping the result to the
 * requested export structure with AutoMapper.
 */
using System;
using Newtonsoft.Json;
using AutoMapper;
using RalmeVia.Module.PRPay24.Data.Entities;
namespace RalmeVia.Module.PRPay24.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        private static object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(Payment payment)
        {
            // The static AutoMapper configuration must already hold a map from the converter's
            // result type to the export structure.
            return Mapper.Map<TPaymentI480ExportStructure>(RalmeVia.Module.PRPay24.Mappings.Resolvers.Payment.InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
        }
    }
}
