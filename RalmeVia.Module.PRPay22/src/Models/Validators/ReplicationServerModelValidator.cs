/*
 * Requires a non-empty IP address string, without checking its format, and a port greater than
 * zero.
 */
using FluentValidation;
using RalmeVia.Module.PRPay22.Models.Infrastructure;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
    public class ReplicationServerModelValidator : AbstractValidator<ReplicationServerModel>
    {
        public ReplicationServerModelValidator()
        {
            RuleFor(r => r.IPAddress).NotNull().NotEmpty();
            RuleFor(r => r.Port).GreaterThan(0);
        }
    }
}
