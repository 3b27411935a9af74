/*
 * Rejects a new employee whose SSN already exists in the same company by querying the
 * Employee_Search index through the Raven session.
 */
using System.Linq;
using FluentValidation;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Employee;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
    public class EmployeeNewModelValidator : AbstractValidator<EmployeeNewModel>
    {
        private readonly IDocumentSession _session;

        public EmployeeNewModelValidator(IDocumentSession session)
        {
            _session = session;

            // The rule targets the whole model and fails with the shown message when UniqueSSN
            // returns false.
            RuleFor(a => a).NotEmpty().Must(UniqueSSN).WithMessage("SSN already exist in this company!");
        }


        /// <summary>
        /// Adds the "companies/" prefix to the raw company id, so "5" becomes "companies/5". The
        /// method passes only when no indexed employee matches both that company and the SSN.
        /// </summary>
        private bool UniqueSSN(EmployeeNewModel arg)
        {
            return _session.Query<Employee_Search.Result, Employee_Search>().Count(x => x.CompanyId == string.Format("companies/{0}", arg.CompanyId) && x.SSN == arg.SSN) == 0;
        }
    }
}
