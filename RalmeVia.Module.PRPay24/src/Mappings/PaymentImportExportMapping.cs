/*
 * Two settable static tables keyed by informative type: one turns imported objects into Payment
 * entities, the other turns Payments back into export objects.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Module.PRPay24.Data.Entities;
using RalmeVia.Module.PRPay23.Data.Version1 ;

namespace RalmeVia.Module.PRPay24.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        
        /// <summary>
        /// Each informative type gets its own converter, chosen by dictionary lookup.
        /// </summary>
        public static Dictionary<InformativeType, Func<Object, Payment>> MapImport { get; set; }
        public static Dictionary<InformativeType, Func<Payment, Object>> MapExport { get; set; }
    }
}
