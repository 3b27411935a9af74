/*
 * Requires a replication server model to have non-empty IP address text and a port above zero.
 */
using FluentValidation;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class ReplicationServerModelValidator : AbstractValidator<ReplicationServerModel>
    {
        public ReplicationServerModelValidator()
        {
            RuleFor(r => r.IPAddress)
                .NotNull()
                .NotEmpty();

            // A port of 0 or any negative number fails.
            RuleFor(r => r.Port)
                .GreaterThan(0);
        }
    }
}
