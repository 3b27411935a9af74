/*
 * Turns a payment into an export structure in two steps: a generic converter first turns it into a
 * document for the given entity type, and AutoMapper then maps that document to the requested
 * structure.
 */
using System;
using System.Text;
using AutoMapper;

using RalmeVia.Common.Core;
using RalmeVia.Common.Entity;
using RalmeVia.Common.DataAccess.Utils;
using RalmeVia.Modular.Core;
using RalmeVia.Modular.Entity;
using RalmeVia.Module.PRPay25.Data.Entities;
using RalmeVia.Module.PRPay25.Data.Structures.ExportStructures;
using RalmeVia.Module.PRPay25.Mappings.Resolvers.Payment;
using Utils.Printing;
using RalmeVia.Common.Lib.Logging;

namespace RalmeVia.Module.PRPay25.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        /// <summary>
        /// The mapped structure comes back as object, so callers must cast it back to
        /// TPaymentI480ExportStructure.
        /// </summary>
        private static object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(Payment payment)
        {
            // The static AutoMapper configuration needs a map from the converter's result type to
            // TPaymentI480ExportStructure, or the call throws.
            return Mapper.Map<TPaymentI480ExportStructure>(InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
        }
    }
}
