/*
 * Converts an entity carrying an informative return into the view model for its form type, working
 * as an AutoMapper value resolver. The type is read by reflection from the source's
 * InformativeTypeId property, the stored document is converted into the typed document class, and
 * AutoMapper's static Mapper produces the view model. For 480.6AB and 480.6C payments, totals are
 * recalculated with the injected calculators when the converted document fails IsValidJson.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Interfaces;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Utils.Extensions;
using System;
using System.Reflection;
using System.Text;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers.Payment
{
    internal class InformativeResolver : ValueResolver<object, object>
    {
        /// <summary>
        /// Used only in the I480_6AB and I480_6C cases; both calculators come in through the
        /// constructor.
        /// </summary>
        private readonly CalculatePayment6AB _payment6AbCalculator;
        private readonly CalculatePayment6C _payment6CCalculator;

        public InformativeResolver(CalculatePayment6AB payment6AbCalculator, CalculatePayment6C payment6CCalculator)
        {
            _payment6AbCalculator = payment6AbCalculator;
            _payment6CCalculator = payment6CCalculator;
        }

        protected override object ResolveCore(object source)
        {
            object tempDoc;
            // The source needs a public property named InformativeTypeId; without it GetProperty
            // returns null and the call fails.
            switch ((InformativeType)source.GetType().GetProperty("InformativeTypeId").GetValue(source, null) )
            {
                case InformativeType.I480_6AB:
                    tempDoc = InformativeJsonDocumentConverter<I480_6AB>.Convert(source);

                    // Passes when the source's runtime type is Payment or one of its base types,
                    // since ContractorId and PayDate are read from the Payment.
                    if (source.GetType().IsAssignableFrom(typeof (Data.Entities.Payment)))
                    {
                        var payment = (Data.Entities.Payment) source;
                        if (!tempDoc.IsValidJson())
                        {
                            // The calculator's result replaces the converted document before it is
                            // mapped.
                            tempDoc = _payment6AbCalculator.CalculateTotals(payment.ContractorId, payment.PayDate, (I480_6AB)tempDoc);
                        }
                    }

                    // Mapper.Map needs the static AutoMapper configuration to hold a map from the
                    // document type to this view model.
                    return Mapper.Map<I480_6ABViewModel>(tempDoc);
                case InformativeType.I480_6C:
                    tempDoc = InformativeJsonDocumentConverter<I480_6C>.Convert(source);

                    if (source.GetType().IsAssignableFrom(typeof(Data.Entities.Payment)))
                    {
                        var payment = (Data.Entities.Payment)source;
                        if (!tempDoc.IsValidJson())
                        {
                            tempDoc = _payment6CCalculator.CalculateTotals(payment.ContractorId, payment.PayDate, (I480_6C)tempDoc);
                        }
                    }

                    return Mapper.Map<I480_6CViewModel>(tempDoc);
                // The remaining types are converted and mapped with no recalculation.
                case InformativeType.I480_6D:
                    return Mapper.Map<I480_6DViewModel>(InformativeJsonDocumentConverter<I480_6D>.Convert(source));
                case InformativeType.I480_7:
                    return Mapper.Map<I480_7ViewModel>(InformativeJsonDocumentConverter<I480_7>.Convert(source));
                case InformativeType.I480_7A:
                    return Mapper.Map<I480_7AViewModel>(InformativeJsonDocumentConverter<I480_7A>.Convert(source));
                case InformativeType.I480_7B:
                    return Mapper.Map<I480_7BViewModel>(InformativeJsonDocumentConverter<I480_7B>.Convert(source));
                case InformativeType.I480_7C:
                    return Mapper.Map<I480_7CViewModel>(InformativeJsonDocumentConverter<I480_7C>.Convert(source));
                case InformativeType.I480_7D:
                    return Mapper.Map<I480_7DViewModel>(InformativeJsonDocumentConverter<I480_7D>.Convert(source));
                case InformativeType.I480_6B1:
                    return Mapper.Map<I480_6B1ViewModel>(InformativeJsonDocumentConverter<I480_6B1>.Convert(source));
                default:
                    // Types without a case here, such as I480_6A, I480_6B or All, throw.
                    throw new System.Management.Instrumentation.InstanceNotFoundException(
                        "Informative Type not supported yet!");
            }
        }
    }
}
