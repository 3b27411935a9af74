/*
 * Requires non-empty Name and Type; WithName sets the labels "Template Name" and "Import Type"
 * used in error messages.
 */
using FluentValidation;
using RalmeVia.Module.PRPay22.Models.Template;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
    public class TemplateModelValidator : AbstractValidator<TemplateModel>
    {
        public TemplateModelValidator()
        {
            RuleFor(t => t.Name).NotEmpty().WithName("Template Name");
            RuleFor(t => t.Type).NotEmpty().WithName("Import Type");
        }
    }
}
