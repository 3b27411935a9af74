/*
 * Requires Employers to be non-null; an empty collection still passes.
 */
using FluentValidation;
using RalmeVia.Module.PRPay22.Models.Purge;
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
    public class PurgeDataModelValidator : AbstractValidator<PurgeDataModel>
    {
        public PurgeDataModelValidator()
        {
          RuleFor(p => p.Employers).NotNull();
        }
    }
}
