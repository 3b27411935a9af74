/*
 * Turns a payment's informative document into its entity type for AutoMapper. The source is read
 * by reflection: its InformativeTypeId picks the form, InformativeJsonDocumentConverter
 * deserializes the Informative JSON into that form's view model, and Mapper.Map converts the view
 * model into the entity. Two forms are cleaned up before they are mapped: 7B drops contributor
 * data unless the form is prepared for a contributor, and 7D drops payment lines that have no
 * account number. Any type without a case ends in the exception built by TypeNotSupported.
 */
using AutoMapper;
using Newtonsoft.Json;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Extensions;
using System;
using System.Management.Instrumentation;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment
{
    /// <summary>
    /// The resolver is typed object to object because each form produces a different entity type;
    /// the source must carry InformativeTypeId and Informative properties.
    /// </summary>
    internal class InformativeModelResolver : ValueResolver<object, object>
    {
        protected override object ResolveCore(object source)
        {
            // The InformativeTypeId value is cast straight to InformativeType, and that value
            // alone decides which branch runs.
            var informativeType = (InformativeType)source.GetType().GetProperty("InformativeTypeId").GetValue(source, null);
            switch (informativeType)
            {
                // No 6AB view model in this revision: the document is read as the entity.
                case InformativeType.I480_6AB:
                    // Unlike the other cases, no Mapper.Map step runs here: the converter's
                    // result, either the deserialized entity or the raw Informative value, is
                    // returned directly.
                    return InformativeJsonDocumentConverter<I480_6AB>.Convert(source);
                case InformativeType.I480_6A:
                    // The remaining cases follow one pattern: deserialize into the form's view
                    // model, cast it, then map it to the entity; the cast throws
                    // InvalidCastException when Informative was not JSON and is not already that
                    // view model.
                    return Mapper.Map<I480_6AViewModel, I480_6A>((I480_6AViewModel)InformativeJsonDocumentConverter<I480_6AViewModel>.Convert(source));
                case InformativeType.I480_6B:
                    return Mapper.Map<I480_6BViewModel, I480_6B>((I480_6BViewModel)InformativeJsonDocumentConverter<I480_6BViewModel>.Convert(source));
                case InformativeType.I480_6C:
                    return Mapper.Map<I480_6CViewModel, I480_6C>((I480_6CViewModel)InformativeJsonDocumentConverter<I480_6CViewModel>.Convert(source));
                case InformativeType.I480_6D:
                    return Mapper.Map<I480_6DViewModel, I480_6D>((I480_6DViewModel)InformativeJsonDocumentConverter<I480_6DViewModel>.Convert(source));
                case InformativeType.I480_6E:
                    return Mapper.Map<I480_6EViewModel, I480_6E>((I480_6EViewModel)InformativeJsonDocumentConverter<I480_6EViewModel>.Convert(source));
                case InformativeType.I480_6G:
                    return Mapper.Map<I480_6GViewModel, I480_6G>((I480_6GViewModel)InformativeJsonDocumentConverter<I480_6GViewModel>.Convert(source));
                case InformativeType.I480_6SP:
                    return Mapper.Map<I480_6SPViewModel, I480_6SP>((I480_6SPViewModel)InformativeJsonDocumentConverter<I480_6SPViewModel>.Convert(source));
                case InformativeType.I480_7:
                    return Mapper.Map<I480_7ViewModel, I480_7>((I480_7ViewModel)InformativeJsonDocumentConverter<I480_7ViewModel>.Convert(source));
                case InformativeType.I480_7A:
                    return Mapper.Map<I480_7AViewModel, I480_7A>((I480_7AViewModel)InformativeJsonDocumentConverter<I480_7AViewModel>.Convert(source));
                case InformativeType.I480_7B:
                    var viewModel7B = (I480_7BViewModel)InformativeJsonDocumentConverter<I480_7BViewModel>.Convert(source);
                    
                    //We just need to check this if is for contributors because if the model is comming with data
                    //in the customer person or delegated person for some test reasons this will fill the data 
                    //in the wrong table.
                    if (viewModel7B.PreparedForId != PreparedFor.Contributor)
                    {
                        viewModel7B.ContributorInformation = null;
                    }

                    // The map runs on the edited view model, so clearing ContributorInformation
                    // above carries through to the entity.
                    return Mapper.Map<I480_7BViewModel, I480_7B>(viewModel7B);
                case InformativeType.I480_7C:
                    return Mapper.Map<I480_7CViewModel, I480_7C>((I480_7CViewModel)InformativeJsonDocumentConverter<I480_7CViewModel>.Convert(source));
                case InformativeType.I480_7D:
                    var viewModel = (I480_7DViewModel)InformativeJsonDocumentConverter<I480_7DViewModel>.Convert(source);
                    //Only if the field of the grid has a value will be sent to the db.
                    I480_7DSetInvalidFieldsToNull(viewModel);
                    // Lines cleared by the cleanup map as null, so only payment lines that have an
                    // account number reach the entity.
                    return Mapper.Map<I480_7DViewModel, I480_7D>(viewModel);
                case InformativeType.I480_7E:
                    return Mapper.Map<I480_7EViewModel, I480_7E>((I480_7EViewModel)InformativeJsonDocumentConverter<I480_7EViewModel>.Convert(source));
                case InformativeType.I480_7F:
                    return Mapper.Map<I480_7FViewModel, I480_7F>((I480_7FViewModel)InformativeJsonDocumentConverter<I480_7FViewModel>.Convert(source));
                case InformativeType.I480_7G:
                    return Mapper.Map<I480_7GViewModel, I480_7G>((I480_7GViewModel)InformativeJsonDocumentConverter<I480_7GViewModel>.Convert(source));
                case InformativeType.I480_6B1:
                    return Mapper.Map<I480_6B1ViewModel, I480_6B1>((I480_6B1ViewModel)InformativeJsonDocumentConverter<I480_6B1ViewModel>.Convert(source));
                default:
                    // Every InformativeType value without a case above lands here and throws.
                    throw TypeNotSupported();
            }
        }

        /// <summary>
        /// Made apart from the switches: Mono's System.Core lacks InstanceNotFoundException, so there
        /// only this method fails to compile (a TypeLoadException), not the resolvers that call it.
        /// </summary>
        internal static Exception TypeNotSupported()
        {
            // The exception is returned, not thrown, so callers write throw TypeNotSupported() and
            // the compiler treats that branch as ending.
            return new InstanceNotFoundException("Informative Type not supported yet!");
        }

        private void I480_7DSetInvalidFieldsToNull(I480_7DViewModel model)
        {   
            //If the account numbers are null in any of the interest line, set the whole line to null
            if(model.PaymentReceivedLine1 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine1.AccountNumber)) model.PaymentReceivedLine1 = null;
            if (model.PaymentReceivedLine2 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine2.AccountNumber)) model.PaymentReceivedLine2 = null;
            if (model.PaymentReceivedLine3 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine3.AccountNumber)) model.PaymentReceivedLine3 = null;
            if (model.PaymentReceivedLine4 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine4.AccountNumber)) model.PaymentReceivedLine4 = null;
            if (model.PaymentReceivedLine5 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine5.AccountNumber)) model.PaymentReceivedLine5 = null;
            if (model.PaymentReceivedLine6 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine6.AccountNumber)) model.PaymentReceivedLine6 = null;
            if (model.PaymentReceivedLine7 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine7.AccountNumber)) model.PaymentReceivedLine7 = null;
            if (model.PaymentReceivedLine8 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine8.AccountNumber)) model.PaymentReceivedLine8 = null;
            if (model.PaymentReceivedLine9 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine9.AccountNumber)) model.PaymentReceivedLine9 = null;
            if (model.PaymentReceivedLine10 != null) if (string.IsNullOrEmpty(model.PaymentReceivedLine10.AccountNumber)) model.PaymentReceivedLine10 = null;
        }
    }
}
