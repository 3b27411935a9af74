/*
 * Validates a new payroll: the pay date must lie in a window derived from the module's suite year,
 * and Deductions.TotalWeeks may be at most 52.
 */
using System;
using FluentValidation;
using FluentValidation.Validators;
using RalmeVia.Module.PRPay22.Models.Payroll;
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
	public class PayrollNewModelValidator : AbstractValidator<PayrollNewModel>
	{
		public PayrollNewModelValidator()
		{
			RuleFor(p => p.PayDate).SetValidator(new PayDateValidator<string>());
			RuleFor(p => p.Deductions.TotalWeeks).LessThanOrEqualTo(52).WithMessage("Total weeks cannot be more than 52");
		}
	}
	
	/// <summary>
	/// Property validator for pay dates. The base message fills {PropertyName} with the failing
	/// property's name.
	/// </summary>
	public class PayDateValidator<T> : PropertyValidator
	{
		public PayDateValidator() : base("{PropertyName} is out of range.") { }

		protected override bool IsValid(PropertyValidatorContext context)
		{
			// Reads the module configuration for this class's assembly on every call to get
			// SuiteYear.
			var moduleConfig = ModuleConfig.GetModuleConfig(GetType().Assembly);
			
			// A null value passes, so this validator alone never makes the pay date required.
			if (context.PropertyValue == null) return true;
			
			// DateTime.TryParse uses the current culture; text it cannot parse fails validation.
			DateTime payDate;
			if (!DateTime.TryParse(context.PropertyValue.ToString(), out payDate)) return false;

			// Inclusive window from July 1 of the year before SuiteYear to December 31 of
			// SuiteYear; for SuiteYear 2022 that is 2021-07-01 to 2022-12-31.
			return payDate >= new DateTime(moduleConfig.SuiteYear - 1, 7, 1) && payDate <= new DateTime(moduleConfig.SuiteYear, 12, 31);
		}
	}
}
