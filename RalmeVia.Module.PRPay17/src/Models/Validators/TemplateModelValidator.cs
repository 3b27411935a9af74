/*
 * Requires a template to have a name and a type, calling them Template Name and Import Type in the
 * error messages.
 */
using FluentValidation;
using System;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class TemplateModelValidator : AbstractValidator<TemplateModel>
    {
        public TemplateModelValidator()
        {
            DefaultValidatorOptions.WithName(RuleFor(t => t.Name).NotEmpty(), "Template Name");
            DefaultValidatorOptions.WithName(RuleFor(t => t.Type).NotEmpty(), "Import Type");
        }
    }
}
