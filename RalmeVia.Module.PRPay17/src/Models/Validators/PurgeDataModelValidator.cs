/*
 * Requires a purge request to carry an Employers value, which may still be empty because only null
 * is rejected.
 */
using FluentValidation;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class PurgeDataModelValidator : AbstractValidator<PurgeDataModel>
    {
        public PurgeDataModelValidator()
        {
            RuleFor(p => p.Employers)
                .NotNull();
        }
    }
}
