/*
 * Builds a PRPay17 informative entity from a payment and its contractor, picking the entity class
 * by informative type. A static table, filled once by the static constructor, links each of seven
 * informative types to a factory, and Map looks up the type and runs that factory. Every factory
 * sets CompanyId, PaymentId, ContractorId, InformativeType and Contractor on a new entity. It
 * fills Data by passing the payment to InformativeJsonDocumentConverter for the matching form
 * type. Callers receive an object and must cast it to the concrete informative class.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public class PaymentToInformativeMapper
    {
        /// <summary>
        /// The reference is readonly, and entries are added only in the static constructor, so
        /// every lookup after that sees the same seven keys.
        /// </summary>
        readonly static Dictionary<InformativeType, Func<Payment, Contractor, object>> MapInternal;

        /// <summary>
        /// The runtime runs this once, before the first use of the class, so Map never sees a
        /// partly filled table.
        /// </summary>
        static PaymentToInformativeMapper()
        {
            // A capacity of 10 only sets the initial size; seven entries are added below.
            MapInternal = new Dictionary<InformativeType, Func<Payment, Contractor, object>>(10);
            MapInternal.Add(InformativeType.I480_6C, (payment, contractor) =>
             {
                 // InformativeType on the result comes from payment.InformativeTypeId, not from
                 // the key that chose this factory, so the stored type is whatever the payment
                 // holds.
                 return new Informative4806C
                 {
                     CompanyId = payment.CompanyId,
                     Contractor = contractor,
                     PaymentId = payment.Id,
                     ContractorId = contractor.Id,
                     InformativeType = payment.InformativeTypeId,
                     Data = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(payment)
                 };
             });

            // This factory has the same shape as the I480_6C one; only the entity class and the
            // converter's type argument change.
            MapInternal.Add(InformativeType.I480_6D, (payment, contractor) =>
            {
                // contractor.Id is read here, so a null contractor throws NullReferenceException,
                // while payment fields are copied as they are.
                return new Informative4806D
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    PaymentId = payment.Id,
                    ContractorId = contractor.Id,
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_6D)InformativeJsonDocumentConverter<I480_6D>.Convert(payment)
                };
            });

            MapInternal.Add(InformativeType.I480_7, (payment, contractor) =>
            {
                return new Informative4807
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    PaymentId = payment.Id,
                    ContractorId = contractor.Id,
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7)InformativeJsonDocumentConverter<I480_7>.Convert(payment)
                };
            });

            MapInternal.Add(InformativeType.I480_7A, (payment, contractor) =>
            {
                return new Informative4807A
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    PaymentId = payment.Id,
                    ContractorId = contractor.Id,
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7A)InformativeJsonDocumentConverter<I480_7A>.Convert(payment)
                };
            });

            MapInternal.Add(InformativeType.I480_7B, (payment, contractor) =>
            {
                return new Informative4807B
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    PaymentId = payment.Id,
                    ContractorId = contractor.Id,
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7B)InformativeJsonDocumentConverter<I480_7B>.Convert(payment)
                };
            });

            MapInternal.Add(InformativeType.I480_7C, (payment, contractor) =>
            {
                return new Informative4807C
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    PaymentId = payment.Id,
                    ContractorId = contractor.Id,
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7C)InformativeJsonDocumentConverter<I480_7C>.Convert(payment)
                };
            });

            // Supporting another informative type means adding an entry here with its entity class
            // and converter type; Map itself needs no change.
            MapInternal.Add(InformativeType.I480_7D, (payment, contractor) =>
            {
                return new Informative4807D
                {
                    CompanyId = payment.CompanyId,
                    Contractor = contractor,
                    PaymentId = payment.Id,
                    ContractorId = contractor.Id,
                    InformativeType = payment.InformativeTypeId,
                    Data = (I480_7D)InformativeJsonDocumentConverter<I480_7D>.Convert(payment)
                };
            });
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for an informativeType with no entry,
        /// for example any InformativeType value other than the seven added above.
        /// </summary>
        public static object Map(InformativeType informativeType, Payment data, Contractor contractor)
        {
            // Each call runs the factory again and returns a new entity; nothing is cached between
            // calls.
            return MapInternal[informativeType](data, contractor);
        }
    }
}
