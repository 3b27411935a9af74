/*
 * Builds an export structure for a payment in two steps: the payment is turned into a document by
 * the converter typed by the entity type, then the static AutoMapper maps that document into the
 * requested export type.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay23.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay23.Models;
using RalmeVia.Module.PRPay23.Models.ExportStructures;
using RalmeVia.Module.PRPay23.Services;
using RalmeVia.Module.PRPay23.Data.Entities;

namespace RalmeVia.Module.PRPay23.Mappings
{
    /// <summary>
    /// Payment import export mapping
    /// </summary>
    public static partial class PaymentImportExportMapping
    {

        /// <summary>
        /// The caller picks the export type; the entity type only selects which converter closes
        /// over the payment.
        /// </summary>
        private static object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(RalmeVia.Module.PRPay23.Data.Entities.Payment payment)
        {
            // The static Mapper must already hold a map from the converter's output to the export
            // type, or AutoMapper throws at runtime.
            return
                Mapper.Map
                    <TPaymentI480ExportStructure>(
                        InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
        }
    }
}
