/*
 * Builds an export object from a Payment: a converter typed by the entity reshapes it, then
 * AutoMapper maps the result.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay21.Mappings
{
	public static partial class PaymentImportExportMapping
	{
		private static Object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(Payment payment)
		{
			// The result is returned as Object, so callers must cast it back to the export
			// structure type.
			return Mapper.Map<TPaymentI480ExportStructure>(InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
		}
	}
}
