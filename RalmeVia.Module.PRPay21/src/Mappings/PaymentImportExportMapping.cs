/*
 * Two settable lookup tables, keyed by informative type, convert between payments and untyped
 * objects.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Data.Enums;

namespace RalmeVia.Module.PRPay21.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        /// <summary>
        /// Import direction: object to Payment.
        /// </summary>
        public static Dictionary<InformativeType, Func<object, Payment>> MapImport { get; set; }
        /// <summary>
        /// Export direction: Payment to object.
        /// </summary>
        public static Dictionary<InformativeType, Func<Payment, object>> MapExport { get; set; }
    }
}
