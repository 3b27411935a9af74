/*
 * Validator for employee edits: it keeps a RavenDB document session but declares no rules, so
 * FluentValidation passes every EmployeeEditModel as valid.
 */
using FluentValidation;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class EmployeeEditModelValidator : AbstractValidator<EmployeeEditModel>
    {
        private readonly IDocumentSession _session;

        public EmployeeEditModelValidator(IDocumentSession session)
        {
            _session = session;
        }
    }
}
