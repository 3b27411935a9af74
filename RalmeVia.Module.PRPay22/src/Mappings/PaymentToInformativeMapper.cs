/*
 * Builds an informative-return object from one contractor payment, picking the concrete
 * Informative48xx type by the requested InformativeType. A static table maps each of fourteen
 * types to a factory delegate; the static constructor fills it once, and Map only looks up and
 * invokes the entry. Every factory copies the payment's company id and informative type, links the
 * contractor, and converts the payment into the form's data model through
 * InformativeJsonDocumentConverter. Each factory also starts the PaymentId list either empty or
 * holding the payment's own Id. Four forms also get a new monthly summary.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Mappings
{
    /// <summary>
    /// Has no instance members. Callers use the static Map, which returns object, so they must cast
    /// the result to the concrete informative type they asked for.
    /// </summary>
    public class PaymentToInformativeMapper
    {
        /// <summary>
        /// Keyed by form type; each value takes the payment and its contractor and returns a new
        /// informative. The 10 is only the starting capacity, and the dictionary grows to hold the
        /// fourteen entries. Once the static constructor finishes nothing writes to it, so
        /// concurrent Map calls only read.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<InformativeType, System.Func<Payment, Contractor, object>> MapInternal =
            new System.Collections.Generic.Dictionary<InformativeType, System.Func<Payment, Contractor, object>>(10);

        /// <summary>
        /// The runtime runs this once, before the first Map call, so every entry exists by the time
        /// a lookup happens. Add throws on a repeated key, which would make the type fail to
        /// initialise; each key below appears once.
        /// </summary>
        static PaymentToInformativeMapper()
        {
            // In this entry and the ones below, contractor.Id is read directly, so a null
            // contractor throws inside the factory. The cast on Data throws InvalidCastException
            // if the converter returns something other than the requested model. InformativeType
            // is taken from payment.InformativeTypeId rather than the dictionary key, so the
            // stored type follows the payment.
            MapInternal.Add(InformativeType.I480_6A,
                (Payment payment, Contractor contractor) => new Informative4806A
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string>(),
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_6A)InformativeJsonDocumentConverter<I480_6A>.Convert(payment)
                });

            // Like 6A, this starts with an empty PaymentId list. 6B also starts a fresh
            // I4806B1MonthlySummary, its own summary type, whereas 4807, 7B and 7C use
            // MonthlySummary.
            MapInternal.Add(InformativeType.I480_6B,
                (Payment payment, Contractor contractor) => new Informative4806B
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string>(),
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_6B)InformativeJsonDocumentConverter<I480_6B>.Convert(payment),
                    MonthlySummary = new I4806B1MonthlySummary()
                });

            MapInternal.Add(InformativeType.I480_6C,
                (Payment payment, Contractor contractor) => new Informative4806C
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string>(),
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(payment)
                });

            // 6D is the first entry whose PaymentId list starts with the payment's Id, so the new
            // informative already references the payment it was built from. 6G, 7, 7A, 7B, 7C and
            // 7D do the same.
            MapInternal.Add(InformativeType.I480_6D,
                (Payment payment, Contractor contractor) => new Informative4806D
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string> {payment.Id},
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_6D)InformativeJsonDocumentConverter<I480_6D>.Convert(payment)
                });

            MapInternal.Add(InformativeType.I480_6G,
                (Payment payment, Contractor contractor) => new Informative4806G
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string> {payment.Id},
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_6G)InformativeJsonDocumentConverter<I480_6G>.Convert(payment)
                });

            // 6SP follows the empty-list pattern of 6A and 6C, with no summary.
            MapInternal.Add(InformativeType.I480_6SP,
                (Payment payment, Contractor contractor) => new Informative4806SP
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string>(),
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_6SP)InformativeJsonDocumentConverter<I480_6SP>.Convert(payment)
                });

            // Example: Map(InformativeType.I480_7, a payment with Id "p1", contractor) returns an
            // Informative4807 whose PaymentId is ["p1"], whose Data is the converted I480_7 model
            // and whose MonthlySummary is a newly constructed MonthlySummary.
            MapInternal.Add(InformativeType.I480_7,
                (Payment payment, Contractor contractor) => new Informative4807
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string> {payment.Id},
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7)InformativeJsonDocumentConverter<I480_7>.Convert(payment),
                    MonthlySummary = new MonthlySummary()
                });

            MapInternal.Add(InformativeType.I480_7A,
                (Payment payment, Contractor contractor) => new Informative4807A
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string> {payment.Id},
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7A)InformativeJsonDocumentConverter<I480_7A>.Convert(payment)
                });

            // 7B, like 7, pairs the payment's Id with a new MonthlySummary.
            MapInternal.Add(InformativeType.I480_7B,
                (Payment payment, Contractor contractor) => new Informative4807B
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string> {payment.Id},
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7B)InformativeJsonDocumentConverter<I480_7B>.Convert(payment),
                    MonthlySummary = new MonthlySummary()
                });

            // 7C follows the same pattern as 7 and 7B: the payment's Id plus a new MonthlySummary.
            MapInternal.Add(InformativeType.I480_7C,
                (Payment payment, Contractor contractor) => new Informative4807C
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string> {payment.Id},
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7C)InformativeJsonDocumentConverter<I480_7C>.Convert(payment),
                    MonthlySummary = new MonthlySummary()
                });

            // 7D keeps the payment's Id but sets no summary.
            MapInternal.Add(InformativeType.I480_7D,
                (Payment payment, Contractor contractor) => new Informative4807D
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string> {payment.Id},
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7D)InformativeJsonDocumentConverter<I480_7D>.Convert(payment)
                });

            // 7E, 7F and 7G all start with an empty PaymentId list and no summary; they differ
            // only in the informative class and the data model.
            MapInternal.Add(InformativeType.I480_7E,
                (Payment payment, Contractor contractor) => new Informative4807E
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string>(),
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7E)InformativeJsonDocumentConverter<I480_7E>.Convert(payment)
                });

            MapInternal.Add(InformativeType.I480_7F,
                (Payment payment, Contractor contractor) => new Informative4807F
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string>(),
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7F)InformativeJsonDocumentConverter<I480_7F>.Convert(payment)
                });

            MapInternal.Add(InformativeType.I480_7G,
                (Payment payment, Contractor contractor) => new Informative4807G
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    ContractorId = contractor.Id,
                    PaymentId = new System.Collections.Generic.List<string>(),
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7G)InformativeJsonDocumentConverter<I480_7G>.Convert(payment)
                });
        }

        /// <summary>
        /// Looks up the factory for informativeType and calls it with data and contractor, so each
        /// call returns a new object, typed as object.
        /// </summary>
        public static object Map(InformativeType informativeType, Payment data, Contractor contractor)
        {
            // The indexer throws KeyNotFoundException for a type with no entry, which is any
            // InformativeType value outside the fourteen registered in the static constructor.
            return MapInternal[informativeType](data, contractor);
        }
    }
}
