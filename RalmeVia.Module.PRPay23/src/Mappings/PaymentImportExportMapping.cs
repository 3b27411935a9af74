/*
 * Holds two static lookup tables, keyed by InformativeType, of delegates that turn an untyped
 * object into a Payment and a Payment back into an object.
 */
using RalmeVia.Module.PRPay23.Data.Dto.Import;
using RalmeVia.Module.PRPay23.Data.Entities;
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay23.Data.Enums;
using RalmeVia.Module.PRPay23.Data.Dto.Export;

namespace RalmeVia.Module.PRPay23.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        /// <summary>
        /// Null until assigned, since nothing here initializes it; each delegate takes an untyped
        /// object and must build the Payment itself.
        /// </summary>
        public static Dictionary<InformativeType, Func<object, Payment>> MapImport { get; set; }
        /// <summary>
        /// Runs the opposite direction to MapImport for each type; the shape of the returned object
        /// is left to each delegate.
        /// </summary>
        public static Dictionary<InformativeType, Func<Payment, object>> MapExport { get; set; }
    }
}
