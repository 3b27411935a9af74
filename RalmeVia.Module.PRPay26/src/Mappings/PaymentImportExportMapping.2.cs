/*
 * Builds an export object from a payment in two steps: a converter typed by the entity type turns
 * the payment into an intermediate value, then AutoMapper's static mapper maps that value to the
 * requested export structure.
 */
using AutoMapper;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay26.Mappings
{
	/// <summary>
	/// Provides methods for mapping between payment entities and export/import structures for various payment formats.
	/// </summary>
	public static partial class PaymentImportExportMapping
	{
		#region Private static methods to create export structures for specific payment formats based on the payment entity and the corresponding export structure type.
		private static object ExportI480<TPaymentI480ExportStructure, TPaymentEntity>(Payment payment)
		{
			// The static AutoMapper configuration must already hold a map from the converted value
			// to TPaymentI480ExportStructure, or Map fails.
			return Mapper.Map<TPaymentI480ExportStructure>(InformativeJsonDocumentConverter<TPaymentEntity>.Convert(payment));
		}
		#endregion Private static methods to create export structures for specific payment formats based on the payment entity and the corresponding export structure type.
	}
}
