/*
 * Builds the I480 export structure for a payment by running it through a converter chosen by the
 * entity type, then mapping the result with AutoMapper's static mapper.
 */
using System;

using AutoMapper;
using BrataLorServer.Models;
using RalmeVia.Licensing;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.Internals;
using RalmeVia.Module.PRPay19.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay19.Models;

namespace RalmeVia.Module.PRPay19.Mappings
{
    public static partial class PaymentImportExportMapping
    {

        #region I480
        static private object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(Data.Entities.Payment payment)
        {
            // The static Mapper must be configured before this runs; the result is typed as
            // object, so its concrete type is set only by the generic arguments.
            return
                Mapper.Map<TPaymentI480ExportStructure>(
                    InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
        }
        #endregion
    }
}
