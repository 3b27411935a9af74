/*
 * Validates a new payroll. The pay date must fall in a window derived from the module's suite
 * year, and deduction total weeks may not exceed 52. On each check, PayDateValidator reads the
 * suite year from the module config for its own assembly.
 */
using FluentValidation;
using FluentValidation.Validators;
using RalmeVia.Config;
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class PayrollNewModelValidator : AbstractValidator<PayrollNewModel>
    {
        public PayrollNewModelValidator()
        {
            RuleFor(p => p.PayDate)
                .SetValidator(new PayDateValidator<string>());

            // A total of exactly 52 weeks passes; 53 fails with the custom message.
            DefaultValidatorOptions.WithMessage(RuleFor(p => p.Deductions.TotalWeeks)
                .LessThanOrEqualTo(52)
            , "Total weeks cannot be more than 52");
            
        }
    }


    public class PayDateValidator<T> : PropertyValidator
    {
        public PayDateValidator()
            :base("{PropertyName} is out of range.")
        {
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            var module = ModuleConfig.GetModuleConfig(GetType().Assembly);

            // A missing pay date is accepted; only a supplied value is range-checked.
            if (context.PropertyValue == null)
            {
                return true;
            }

            // The value's string form goes through DateTime.Parse, which throws on text that is
            // not a date.
            DateTime date = DateTime.Parse(context.PropertyValue.ToString());
            
            // The window runs from July 1 of the year before the suite year to December 31 of the
            // suite year, both ends inclusive, so for suite year Y any date from Y-1/07/01 to
            // Y/12/31 passes.
            return date >= new DateTime(module.SuiteYear - 1, 7, 1) && date <= new DateTime(module.SuiteYear, 12, 31);
        }
    }
}
