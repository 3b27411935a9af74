/*
 * Holds per-InformativeType delegates that convert untyped import models into Payment entities and
 * Payment entities into untyped export objects.
 */
using System;
using RalmeVia.Module.PRPay19.Data.Enums;
using RalmeVia.Module.PRPay19.Data.Entities;
using System.Collections.Generic;
using RalmeVia.Utils;
using RalmeVia.Module.PRPay19.Imports.Models;
using RalmeVia.Module.PRPay19.Exports.Models;

namespace RalmeVia.Module.PRPay19.Mappings
{
	public static partial class PaymentImportExportMapping
	{
		/// <summary>
		/// Each delegate receives an untyped import model and returns a Payment.
		/// </summary>
		public static Dictionary<InformativeType, Func<object, Payment>> MapImport { get; set; }
		/// <summary>
		/// Each delegate builds an untyped export object from a Payment.
		/// </summary>
		public static Dictionary<InformativeType, Func<Payment, object>> MapExport { get; set; }
	}
}
