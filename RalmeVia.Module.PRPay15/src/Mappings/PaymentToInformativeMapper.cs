/*
 * Turns a payment and its contractor into an informative record whose concrete class is chosen by
 * the informative type. A static table maps each supported InformativeType to a factory lambda,
 * and Map looks up the factory and runs it. Every factory copies the company, payment and
 * contractor identifiers, takes InformativeType from the payment, and fills Data by converting the
 * payment with InformativeJsonDocumentConverter<T> for the matching data type. The result comes
 * back typed as object, so callers cast it to the class they expect.
 */
namespace RalmeVia.Module.PRPay15.Mappings
{
    using RalmeVia.Module.PRPay15.Data.Entities;
    using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay15.Data.Entities.PaymentTypes;
    using RalmeVia.Module.PRPay15.Data.Enums;
    using RalmeVia.Module.PRPay15.Mappings.Resolvers.Payment;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds no instance state; the table is built once when the type is initialized and shared by
    /// every caller.
    /// </summary>
    public class PaymentToInformativeMapper
    {
        /// <summary>
        /// Has seven entries: I480_6C, I480_6D, I480_7, I480_7A, I480_7B, I480_7C and I480_7D, so a
        /// new informative type needs its own entry here. The lookup key picks the result class,
        /// but the stored InformativeType comes from payment.InformativeTypeId, so the two agree
        /// only when the caller passes the payment's own type. Each cast of Convert's result to T
        /// throws InvalidCastException if the converter returns another type. A null contractor
        /// throws when contractor.Id is read.
        /// </summary>
        private static readonly Dictionary<InformativeType, Func<Payment, Contractor, object>> MapInternal =
            new Dictionary<InformativeType, Func<Payment, Contractor, object>>
            {
                { InformativeType.I480_6C,  (payment, contractor) => new Informative4806C
                    {
                        CompanyId = payment.CompanyId,
                        Contractor = contractor,
                        PaymentId = payment.Id,
                        ContractorId = contractor.Id,
                        InformativeType = payment.InformativeTypeId,
                        Data = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(payment)
                    }
                },

                { InformativeType.I480_6D,  (payment, contractor) => new Informative4806D
                    {
                        CompanyId = payment.CompanyId,
                        Contractor = contractor,
                        PaymentId = payment.Id,
                        ContractorId = contractor.Id,
                        InformativeType = payment.InformativeTypeId,
                        Data = (I480_6D)InformativeJsonDocumentConverter<I480_6D>.Convert(payment)
                    }
                },

                { InformativeType.I480_7,   (payment, contractor) => new Informative4807
                    {
                        CompanyId = payment.CompanyId,
                        Contractor = contractor,
                        PaymentId = payment.Id,
                        ContractorId = contractor.Id,
                        InformativeType = payment.InformativeTypeId,
                        Data = (I480_7)InformativeJsonDocumentConverter<I480_7>.Convert(payment)
                    }
                },

                { InformativeType.I480_7A,  (payment, contractor) => new Informative4807A
                    {
                        CompanyId = payment.CompanyId,
                        Contractor = contractor,
                        PaymentId = payment.Id,
                        ContractorId = contractor.Id,
                        InformativeType = payment.InformativeTypeId,
                        Data = (I480_7A)InformativeJsonDocumentConverter<I480_7A>.Convert(payment)
                    }
                },

                { InformativeType.I480_7B,  (payment, contractor) => new Informative4807B
                    {
                        CompanyId = payment.CompanyId,
                        Contractor = contractor,
                        PaymentId = payment.Id,
                        ContractorId = contractor.Id,
                        InformativeType = payment.InformativeTypeId,
                        Data = (I480_7B)InformativeJsonDocumentConverter<I480_7B>.Convert(payment)
                    }
                },

                { InformativeType.I480_7C,  (payment, contractor) => new Informative4807C
                    {
                        CompanyId = payment.CompanyId,
                        Contractor = contractor,
                        PaymentId = payment.Id,
                        ContractorId = contractor.Id,
                        InformativeType = payment.InformativeTypeId,
                        Data = (I480_7C)InformativeJsonDocumentConverter<I480_7C>.Convert(payment)
                    }
                },

                { InformativeType.I480_7D,  (payment, contractor) => new Informative4807D
                    {
                        CompanyId = payment.CompanyId,
                        Contractor = contractor,
                        PaymentId = payment.Id,
                        ContractorId = contractor.Id,
                        InformativeType = payment.InformativeTypeId,
                        Data = (I480_7D)InformativeJsonDocumentConverter<I480_7D>.Convert(payment)
                    }
                }
            };

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for any type not in the table. For
        /// example, Map(InformativeType.I480_7A, payment, contractor) runs the I480_7A factory and
        /// returns an Informative4807A holding payment.Id and contractor.Id.
        /// </summary>
        public static object Map(InformativeType informativeType, Payment data, Contractor contractor) => MapInternal[informativeType](data, contractor);
    }
}
