/*
 * Turns a payment's informative section into its matching entity type. ResolveCore reads
 * InformativeTypeId by reflection. InformativeJsonDocumentConverter then turns the Informative
 * value into the view model for that type, and the static Mapper maps that view model to its
 * entity. Two types are trimmed before mapping: I480_7B loses its contributor data unless it is
 * prepared for a contributor, and I480_7D loses payment lines with no account number. An
 * unrecognized type throws.
 */
using System;
using System.Management.Instrumentation;
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Data.Enums;

using RalmeVia.Utils.Extensions;
using Newtonsoft.Json;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers.Payment
{
    /// <summary>
    /// Typed object to object, so any source exposing InformativeTypeId and Informative properties
    /// can be resolved. The runtime type of the result depends on the informative type.
    /// </summary>
    class InformativeModelResolver : ValueResolver<object, object>
    {
        protected override object ResolveCore(object source)
        {
            // The boxed value is cast straight to InformativeType. If the property is missing,
            // GetProperty returns null and this line throws.
            var informativeTypeId =
                (InformativeType)source.GetType().GetProperty("InformativeTypeId").GetValue(source, null);
            switch (informativeTypeId)
            {
                // The cast succeeds only when Convert returns that view model, either deserialized
                // from JSON or already held in Informative as that type.
                case InformativeType.I480_6AB:
                    return Mapper.Map<I480_6ABViewModel, I480_6AB>(
                        (I480_6ABViewModel)InformativeJsonDocumentConverter<I480_6ABViewModel>.Convert(source));
                case InformativeType.I480_6C:
                    return Mapper.Map<I480_6CViewModel, I480_6C>(
                        (I480_6CViewModel)InformativeJsonDocumentConverter<I480_6CViewModel>.Convert(source));
                case InformativeType.I480_6D:
                    return Mapper.Map<I480_6DViewModel, I480_6D>(
                        (I480_6DViewModel)InformativeJsonDocumentConverter<I480_6DViewModel>.Convert(source));
                case InformativeType.I480_7:
                    return Mapper.Map<I480_7ViewModel, I480_7>(
                        (I480_7ViewModel)InformativeJsonDocumentConverter<I480_7ViewModel>.Convert(source));
                case InformativeType.I480_7A:
                    return Mapper.Map<I480_7AViewModel, I480_7A>(
                        (I480_7AViewModel)InformativeJsonDocumentConverter<I480_7AViewModel>.Convert(source));
                case InformativeType.I480_7B:
                    var i480_7B = (I480_7BViewModel)InformativeJsonDocumentConverter<I480_7BViewModel>.Convert(source);
                    // Contributor details are cleared unless PreparedForId is Contributor, so the
                    // mapped I480_7B carries none for other preparers.
                    if (i480_7B.PreparedForId != PreparedFor.Contributor)
                    {
                        i480_7B.ContributorInformation = null;
                    }
                    return Mapper.Map<I480_7BViewModel, I480_7B>(i480_7B);
                case InformativeType.I480_7C:
                    return Mapper.Map<I480_7CViewModel, I480_7C>(
                        (I480_7CViewModel)InformativeJsonDocumentConverter<I480_7CViewModel>.Convert(source));
                case InformativeType.I480_7D:
                    var i480_7D = (I480_7DViewModel)InformativeJsonDocumentConverter<I480_7DViewModel>.Convert(source);
                    // Payment lines without an account are nulled first, so the entity gets null
                    // in their place instead of empty lines.
                    I480_7DSetInvalidFieldsToNull(i480_7D);
                    return Mapper.Map<I480_7DViewModel, I480_7D>(i480_7D);
                case InformativeType.I480_6B1:
                    return Mapper.Map<I480_6B1ViewModel, I480_6B1>(
                        (I480_6B1ViewModel)InformativeJsonDocumentConverter<I480_6B1ViewModel>.Convert(source));
                // Any new InformativeType needs its own case here and a Mapper configuration for
                // its view model and entity pair; otherwise it ends in this throw.
                default:
                    throw new InstanceNotFoundException("Informative Type not supported yet!");
            }
        }

        /// <summary>
        /// Checks PaymentReceivedLine1 through PaymentReceivedLine10 one by one. A line that exists
        /// but has a null or empty AccountNumber is replaced with null, e.g. a line with
        /// AccountNumber "" becomes null while one with "123" is kept. Lines that are already null
        /// stay null.
        /// </summary>
        private void I480_7DSetInvalidFieldsToNull(I480_7DViewModel model)
        {
            if (model.PaymentReceivedLine1 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine1.AccountNumber))
                    model.PaymentReceivedLine1 = null;
            if (model.PaymentReceivedLine2 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine2.AccountNumber))
                    model.PaymentReceivedLine2 = null;
            if (model.PaymentReceivedLine3 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine3.AccountNumber))
                    model.PaymentReceivedLine3 = null;
            if (model.PaymentReceivedLine4 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine4.AccountNumber))
                    model.PaymentReceivedLine4 = null;
            if (model.PaymentReceivedLine5 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine5.AccountNumber))
                    model.PaymentReceivedLine5 = null;
            if (model.PaymentReceivedLine6 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine6.AccountNumber))
                    model.PaymentReceivedLine6 = null;
            if (model.PaymentReceivedLine7 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine7.AccountNumber))
                    model.PaymentReceivedLine7 = null;
            if (model.PaymentReceivedLine8 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine8.AccountNumber))
                    model.PaymentReceivedLine8 = null;
            if (model.PaymentReceivedLine9 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine9.AccountNumber))
                    model.PaymentReceivedLine9 = null;
            if (model.PaymentReceivedLine10 != null)
                if (string.IsNullOrEmpty(model.PaymentReceivedLine10.AccountNumber))
                    model.PaymentReceivedLine10 = null;
            
        }
    }
}
