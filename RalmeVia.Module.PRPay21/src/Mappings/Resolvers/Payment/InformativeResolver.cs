/*
 * Turns a stored informative document into its view model during AutoMapper mapping. ResolveCore
 * reads the source's InformativeTypeId by reflection and converts the source into the matching
 * I480 document with InformativeJsonDocumentConverter. It then maps that document to the
 * corresponding view model. For 6A, 6B, 6C, 6SP, 7E, 7F and 7G, the injected calculator first
 * recomputes the totals if the source is a Payment and the converted document is not valid JSON.
 * It uses the payment's contractor and pay date. Any other type id throws.
 */
using System;
using System.Reflection;
using System.Text;
using AutoMapper;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay21.Data.Enums;
using RalmeVia.Module.PRPay21.Infrastructure.Calculations;
using RalmeVia.Module.PRPay21.Models.I480;
using RalmeVia.Module.PRPay21.Models.Payment6146;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay21.Mappings.Resolvers.Payment
{
    /// <summary>
    /// Holds calculators only for the informative types whose totals can be recomputed; the
    /// resolver keeps no other state between calls.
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

        /// <summary>
        /// The parameter order differs from the field order; each argument is assigned to its field
        /// by name, so positional callers must follow this signature.
        /// </summary>
        public InformativeResolver(CalculatePayment6AB payment6AbCalculator, CalculatePayment6C payment6CCalculator, CalculatePayment6B payment6BCalculator, CalculatePayment6SP payment6SPCalculator, CalculatePayment7E payment7ECalculator, CalculatePayment7F payment7FCalculator, CalculatePayment7G payment7GCalculator, CalculatePayment6A payment6ACalculator)
        {
            _payment6AbCalculator = payment6AbCalculator;
            _payment6ACalculator = payment6ACalculator;
            _payment6BCalculator = payment6BCalculator;
            _payment6SPCalculator = payment6SPCalculator;
            _payment6CCalculator = payment6CCalculator;
            _payment7ECalculator = payment7ECalculator;
            _payment7FCalculator = payment7FCalculator;
            _payment7GCalculator = payment7GCalculator;
        }

        protected override object ResolveCore(object source)
        {
            // Reflection lets any source exposing InformativeTypeId be resolved, not only Payment.
            // If the property is missing, GetProperty returns null and the call throws
            // NullReferenceException. The value must be a boxed InformativeType or its underlying
            // integer type, or the unboxing cast throws InvalidCastException.
            switch ((InformativeType)source.GetType().GetProperty("InformativeTypeId").GetValue(source, null))
            {
                case InformativeType.I480_6A:
                    // Conversion runs for every source; the recalculation below can only replace
                    // this result, never skip it.
                    var result6A = InformativeJsonDocumentConverter<I480_6A>.Convert(source);
                    
                    // Note the direction: this asks whether the source's type can be assigned to
                    // Payment, so it holds for Payment itself and for types derived from it.
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var pay6A = (Data.Entities.Payment) source;
                        // A document that reports valid JSON is mapped as converted. Otherwise
                        // CalculateTotals receives the payment's ContractorId, its PayDate and the
                        // converted document, and its return value replaces the result before
                        // mapping.
                        if (!result6A.IsValidJson())
                        {
                            result6A = _payment6ACalculator.CalculateTotals(pay6A.ContractorId, pay6A.PayDate, (I480_6A) result6A);
                        }
                    }

                    // Mapper.Map uses the static AutoMapper configuration, so a map from the
                    // converted document to I480_6AViewModel must be registered before this
                    // resolver runs.
                    return Mapper.Map<I480_6AViewModel>(result6A);
                    
                case InformativeType.I480_6B:
                    // Same convert, recalculate-if-invalid and map sequence as 6A, using the 6B
                    // calculator; 6C, 6SP, 7E, 7F and 7G below follow it with their own
                    // calculators.
                    var result6B = InformativeJsonDocumentConverter<I480_6B>.Convert(source);
                    
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var pay6B = (Data.Entities.Payment) source;
                        if (!result6B.IsValidJson())
                        {
                            result6B = _payment6BCalculator.CalculateTotals(pay6B.ContractorId, pay6B.PayDate, (I480_6B)result6B);
                        }
                    }

                    return Mapper.Map<I480_6BViewModel>(result6B);
                case InformativeType.I480_6C:
                    var result6C = InformativeJsonDocumentConverter<I480_6C>.Convert(source);
                    
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var pay6C = (Data.Entities.Payment) source;
                        if (!result6C.IsValidJson())
                        {
                            result6C = _payment6CCalculator.CalculateTotals(pay6C.ContractorId, pay6C.PayDate, (I480_6C)result6C);
                        }
                    }

                    return Mapper.Map<I480_6CViewModel>(result6C);
                case InformativeType.I480_6D:
                    // 6D, 6E, 6G, 7, 7A, 7B, 7C and 7D have no calculator here, so the converted
                    // document is mapped even when it is not valid JSON.
                    var result6D = InformativeJsonDocumentConverter<I480_6D>.Convert(source);
                    
                    return Mapper.Map<I480_6DViewModel>(result6D);
                case InformativeType.I480_6E:
                    var result6E = InformativeJsonDocumentConverter<I480_6E>.Convert(source);

                    return Mapper.Map<I480_6EViewModel>(result6E);
                case InformativeType.I480_6G:
                    var result6G = InformativeJsonDocumentConverter<I480_6G>.Convert(source);

                    return Mapper.Map<I480_6GViewModel>(result6G);
                case InformativeType.I480_6SP:
                    var result6Sp = InformativeJsonDocumentConverter<I480_6SP>.Convert(source);
                    
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var pay6Sp = (Data.Entities.Payment) source;
                        if (!result6Sp.IsValidJson())
                        {
                            result6Sp = _payment6SPCalculator.CalculateTotals(pay6Sp.ContractorId, pay6Sp.PayDate, (I480_6SP)result6Sp);
                        }
                    }

                    return Mapper.Map<I480_6SPViewModel>(result6Sp);
                case InformativeType.I480_7:
                    var result7 = InformativeJsonDocumentConverter<I480_7>.Convert(source);

                    return Mapper.Map<I480_7ViewModel>(result7);
                case InformativeType.I480_7A:
                    var result7A = InformativeJsonDocumentConverter<I480_7A>.Convert(source);

                    return Mapper.Map<I480_7AViewModel>(result7A);
                case InformativeType.I480_7B:
                    var result7B = InformativeJsonDocumentConverter<I480_7B>.Convert(source);

                    return Mapper.Map<I480_7BViewModel>(result7B);
                case InformativeType.I480_7C:
                    var result7C = InformativeJsonDocumentConverter<I480_7C>.Convert(source);

                    return Mapper.Map<I480_7CViewModel>(result7C);
                case InformativeType.I480_7D:
                    var result7D = InformativeJsonDocumentConverter<I480_7D>.Convert(source);

                    return Mapper.Map<I480_7DViewModel>(result7D);
                case InformativeType.I480_7E:
                    var result7E = InformativeJsonDocumentConverter<I480_7E>.Convert(source);
                    
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var pay7E = (Data.Entities.Payment) source;
                        if (!result7E.IsValidJson())
                        {
                            result7E = _payment7ECalculator.CalculateTotals(pay7E.ContractorId, pay7E.PayDate, (I480_7E)result7E);
                        }
                    }

                    return Mapper.Map<I480_7EViewModel>(result7E);
                case InformativeType.I480_7F:
                    var result7F = InformativeJsonDocumentConverter<I480_7F>.Convert(source);
                    
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var pay7F = (Data.Entities.Payment) source;
                        if (!result7F.IsValidJson())
                        {
                            result7F = _payment7FCalculator.CalculateTotals(pay7F.ContractorId, pay7F.PayDate, (I480_7F)result7F);
                        }
                    }

                    return Mapper.Map<I480_7FViewModel>(result7F);
                case InformativeType.I480_7G:
                    var result7G = InformativeJsonDocumentConverter<I480_7G>.Convert(source);
                    
                    if (typeof(Data.Entities.Payment).IsAssignableFrom(source.GetType()))
                    {
                        var pay7G = (Data.Entities.Payment) source;
                        if (!result7G.IsValidJson())
                        {
                            result7G = _payment7GCalculator.CalculateTotals(pay7G.ContractorId, pay7G.PayDate, (I480_7G)result7G);
                        }
                    }

                    return Mapper.Map<I480_7GViewModel>(result7G);
                default:
                    // Reached for any InformativeType value without a case above.
                    throw new System.Management.Instrumentation.InstanceNotFoundException("Informative Type not supported yet!");
            }
        }
    }
}
