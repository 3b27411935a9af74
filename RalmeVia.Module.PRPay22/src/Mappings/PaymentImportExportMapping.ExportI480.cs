/*
 * Builds an I480 export object from a payment: a converter specific to the entity type transforms
 * the payment, and AutoMapper maps that result to the requested structure.
 */
using AutoMapper;

using FileHelpers;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;

using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using RalmeVia.Utils;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class PaymentImportExportMapping
    {

        private static object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(Payment payment)
        {
            // Relies on the static AutoMapper configuration already holding this map; AutoMapper
            // throws if it is missing.
            var paymentDataExportStructure = AutoMapper.Mapper.Map<TPaymentI480ExportStructure>(
                InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
            return paymentDataExportStructure;

        }
    }
}
