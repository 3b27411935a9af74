using System;
using System.Management.Instrumentation;
using AutoMapper;
using NLog;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment
{
    /// <summary>
    /// Resolves a source object to the I480 view model selected by its InformativeTypeId, first
    /// converting the stored document into the matching I480 model.
    /// </summary>
    internal class InformativeResolver : ValueResolver<object, object>
    {
        private readonly CalculatePayment6AB _payment6AbCalculator;
        private readonly CalculatePayment6A _payment6ACalculator;
        private readonly CalculatePayment6B _payment6BCalculator;
        private readonly CalculatePayment6SP _payment6SPCalculator;
        private readonly CalculatePayment6C _payment6CCalculator;
        private readonly CalculatePayment7E _payment7ECalculator;
        private readonly CalculatePayment7F _payment7FCalculator;
        private readonly CalculatePayment7G _payment7GCalculator;

        public InformativeResolver(CalculatePayment6AB payment6AbCalculator, CalculatePayment6C payment6CCalculator,
            CalculatePayment6B payment6BCalculator,
            CalculatePayment6SP payment6SPCalculator, CalculatePayment7E payment7ECalculator,
            CalculatePayment7F payment7FCalculator,
            CalculatePayment7G payment7GCalculator, CalculatePayment6A payment6ACalculator)
        {
            this._payment6AbCalculator = payment6AbCalculator;
            this._payment6ACalculator = payment6ACalculator;
            this._payment6BCalculator = payment6BCalculator;
            this._payment6SPCalculator = payment6SPCalculator;
            this._payment6CCalculator = payment6CCalculator;
            this._payment7ECalculator = payment7ECalculator;
            this._payment7FCalculator = payment7FCalculator;
            this._payment7GCalculator = payment7GCalculator;
        }

        /// <summary>
        /// The source is read by reflection, so any object with an InformativeTypeId property
        /// holding an InformativeType works. A source without that property fails before the switch
        /// is reached.
        /// </summary>
        protected override object ResolveCore(object source)
        {
            object informativeObj;
            switch ((InformativeType) source.GetType().GetProperty("InformativeTypeId").GetValue(source, null))
            {
                // The combined 6AB form (PRPay17's case) has no view model in this revision: the
                // calculated document itself is returned.
                case InformativeType.I480_6AB:
                    informativeObj = InformativeJsonDocumentConverter<I480_6AB>.Convert(source);
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment)source;
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment6AbCalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_6AB)informativeObj);
                        }
                    }

                    return informativeObj;
                case InformativeType.I480_6A:
                    informativeObj = InformativeJsonDocumentConverter<I480_6A>.Convert(source);
                    // The recalculation branch needs ContractorId and PayDate, which it reads only
                    // after casting the source to the Payment entity. Any other source maps the
                    // converted document as it stands.
                    if (typeof (Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment) source;
                        // If the converted document is not valid JSON, the record has no stored
                        // data, so totals are computed from the contractor's payments for that pay
                        // date. The result replaces the converted object before mapping.
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment6ACalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_6A) informativeObj);
                        }
                    }

                    return
                        Mapper.Map<I480_6AViewModel>(informativeObj);
                case InformativeType.I480_6B:
                    informativeObj = InformativeJsonDocumentConverter<I480_6B>.Convert(source);
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment)source;
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment6BCalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_6B)informativeObj);
                        }
                    }

                    return
                        Mapper.Map<I480_6BViewModel>(informativeObj);
                case InformativeType.I480_6C:
                    informativeObj = InformativeJsonDocumentConverter<I480_6C>.Convert(source);
                    if (typeof (Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment) source;
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment6CCalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_6C) informativeObj);
                        }
                    }

                    return
                        Mapper.Map<I480_6CViewModel>(informativeObj);

                // 6D, 6E and 6G have no calculator, so their converted document is mapped without
                // any recalculation.
                case InformativeType.I480_6D:
                       return
                        Mapper.Map<I480_6DViewModel>(InformativeJsonDocumentConverter<I480_6D>.Convert(source));
                case InformativeType.I480_6E:
                    return
                    Mapper.Map<I480_6EViewModel>(InformativeJsonDocumentConverter<I480_6E>.Convert(source));
                case InformativeType.I480_6G:
                    return
                    Mapper.Map<I480_6GViewModel>(InformativeJsonDocumentConverter<I480_6G>.Convert(source));
                case InformativeType.I480_6SP:
                    informativeObj = InformativeJsonDocumentConverter<I480_6SP>.Convert(source);
                    if (typeof (Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment) source;
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment6SPCalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_6SP) informativeObj);
                        }
                    }

                    return
                        Mapper.Map<I480_6SPViewModel>(informativeObj);

                // The 7, 7A, 7B, 7C and 7D types likewise map the converted document directly,
                // with no recalculation.
                case InformativeType.I480_7:
                    return
                        Mapper.Map<I480_7ViewModel>(InformativeJsonDocumentConverter<I480_7>.Convert(source));
                case InformativeType.I480_7A:
                    return
                        Mapper.Map<I480_7AViewModel>(InformativeJsonDocumentConverter<I480_7A>.Convert(source));
                case InformativeType.I480_7B:
                    return
                        Mapper.Map<I480_7BViewModel>(InformativeJsonDocumentConverter<I480_7B>.Convert(source));
                case InformativeType.I480_7C:
                    return
                        Mapper.Map<I480_7CViewModel>(InformativeJsonDocumentConverter<I480_7C>.Convert(source));
                case InformativeType.I480_7D:
                    return
                        Mapper.Map<I480_7DViewModel>(InformativeJsonDocumentConverter<I480_7D>.Convert(source));
                // 7E, 7F and 7G follow the same recalculation pattern as 6A, each with its own
                // calculator.
                case InformativeType.I480_7E:
                    informativeObj = InformativeJsonDocumentConverter<I480_7E>.Convert(source);
                    if (typeof (Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment) source;
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment7ECalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_7E) informativeObj);
                        }
                    }

                    return
                        Mapper.Map<I480_7EViewModel>(informativeObj);
                case InformativeType.I480_7F:
                    informativeObj = InformativeJsonDocumentConverter<I480_7F>.Convert(source);
                    if (typeof (Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment) source;
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment7FCalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_7F) informativeObj);
                        }
                    }

                    return
                        Mapper.Map<I480_7FViewModel>(informativeObj);
                case InformativeType.I480_7G:
                    informativeObj = InformativeJsonDocumentConverter<I480_7G>.Convert(source);
                    if (typeof (Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var payment = (Data.Entities.Payment) source;
                        if (!informativeObj.IsValidJson())
                        {
                            informativeObj = _payment7GCalculator.CalculateTotals(payment.ContractorId,
                                payment.PayDate,
                                (I480_7G) informativeObj);
                        }
                    }

                    return
                        Mapper.Map<I480_7GViewModel>(informativeObj);
                case InformativeType.I480_6B1:
                    return
                        Mapper.Map<I480_6B1ViewModel>(InformativeJsonDocumentConverter<I480_6B1>.Convert(source));
                default:
                    // Any type without a case throws here instead of returning null, so adding an
                    // InformativeType value also needs a case in this switch.
                    throw InformativeModelResolver.TypeNotSupported();
            }
        }
    }
}
