/*
 * Holds two static lookup tables keyed by InformativeType, one turning raw objects into Payment
 * entities and one turning Payment entities back into objects.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Mappings
{
	/// <summary>
	/// The payment import export mapping.
	/// </summary>
	public static partial class PaymentImportExportMapping
	{
		/// <summary>
		/// Has no initializer, so it stays null until something assigns it; indexing a type with no
		/// entry throws KeyNotFoundException.
		/// </summary>
		public static Dictionary <InformativeType, Func<object, Payment>> MapImport { set; get; }

		/// <summary>
		/// Export direction of the same per-type conversion, likewise null until assigned.
		/// </summary>
		public static Dictionary<InformativeType, Func<Payment, object>> MapExport { set; get; }
	}
}
