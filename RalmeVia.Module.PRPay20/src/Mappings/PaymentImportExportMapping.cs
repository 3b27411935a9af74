/*
 * Holds conversion functions keyed by InformativeType, with one table for import into Payment and
 * one for export from Payment.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay20.Data.Entities;
using RalmeVia.Module.PRPay20.Data.Enums;
using RalmeVia.Module.PRPay20.Models;
using RalmeVia.Module.PRPay20.Utils;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay20.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        /// <summary>
        /// Null until assigned, and indexing an absent InformativeType throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<InformativeType, Func<object, Payment>> MapImport { get; set; }

        /// <summary>
        /// The same rules as MapImport apply, with conversion in the opposite direction.
        /// </summary>
        public static Dictionary<InformativeType, Func<Payment, object>> MapExport { get; set; }
    }
}
