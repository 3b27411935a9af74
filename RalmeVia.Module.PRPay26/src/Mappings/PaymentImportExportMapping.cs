/*
 * Holds two tables, keyed by InformativeType, that convert untyped objects to Payment entities and
 * back.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.BB;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.BBU;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.BW;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.BWU;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.CR;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.CRU;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.PY;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.PYU;
using RalmeVia.Module.PRPay26.Mappings.ImportExport.Shared;

namespace RalmeVia.Module.PRPay26.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned; indexing a type with no entry
        /// throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<InformativeType, Func<object, Payment>> MapImport { get; set; }

        /// <summary>
        /// Reverse of MapImport, so the caller must cast the returned object itself.
        /// </summary>
        public static Dictionary<InformativeType, Func<Payment, object>> MapExport { get; set; }

    }
}
