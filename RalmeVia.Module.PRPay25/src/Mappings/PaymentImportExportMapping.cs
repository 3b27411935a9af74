/*
 * Holds two settable tables, keyed by informative type, mapping untyped import and export objects
 * to and from Payment.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay25.Data.Models.Imports;
using RalmeVia.Module.PRPay25.Data.Models.Exports;
using RalmeVia.Module.PRPay25.Data.Entities;
using RalmeVia.Module.PRPay25.Data.Enums;
using RalmeVia.Utils;
using RalmeVia.Config;
using RalmeVia.Module.Common.Data.Models.Imports;

namespace RalmeVia.Module.PRPay25.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        /// <summary>
        /// Each entry builds a Payment from an untyped import object of that type.
        /// </summary>
        public static Dictionary<InformativeType, Func<Object, Payment>> MapImport { get; set; }

        /// <summary>
        /// Each entry turns a Payment into an untyped export object.
        /// </summary>
        public static Dictionary<InformativeType, Func<Payment, Object>> MapExport { get; set; }

    }
}
