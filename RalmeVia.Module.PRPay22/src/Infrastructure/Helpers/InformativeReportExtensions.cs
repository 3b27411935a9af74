/*
 * Builds the rows of the informatives list report from a set of forms. One bus query loads every
 * contractor of the company, inactive ones included, before any form is read. Each form then takes
 * its own contractor or the loaded one whose Id matches its ContractorId. When neither exists,
 * every contractor column of that row stays null.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers
{
    public static class InformativeReportExtensions
    {
        /// <summary>
        /// One row of the informatives list report per form, with its contractor: the one the form
        /// carries (client informatives) or else the company's contractor of the form.
        /// </summary>
        public static List<InformativesReportModel> MapToReportList<T>(this IEnumerable<T> informatives, Company company) where T : InformativeReturnBase
        {
            // Inactive contractors are included so that a form tied to a contractor who was later
            // deactivated still finds its contractor here.
            var contractors = simplyCQRS.Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery { CompanyId = company.Id, IncludeInactives = true }).Contractors;
            return informatives.Select(informative =>
            {
                // The form's own Contractor wins over the lookup, so a form that carries one never
                // depends on the company list.
                var contractor = informative.Contractor ?? contractors.FirstOrDefault(x => x.Id == informative.ContractorId);
                var servicesRendered = informative as Informative4806SP;
                // ContractorName joins first name, last name and company name with spaces,
                // skipping null or empty parts: "Ana", null, "Acme" gives "Ana Acme". A form that
                // is not an Informative4806SP gets false for both 500 options.
                return new InformativesReportModel
                {
                    Id = informative.Id,
                    ContractorSocialSecurity = contractor?.SSN,
                    ContractorName = contractor == null ? null : string.Join(" ", new[] { contractor.FirstName, contractor.LastName, contractor.CompanyName }.Where(x => !string.IsNullOrEmpty(x))),
                    ContractorNumber = contractor?.AlternateId,
                    ContractorLocation = contractor?.PostalAddress?.City,
                    SerialNumber = informative.SerialNumber.ToString(),
                    EFileConfirmationNumber = informative.EFileConfirmationNumber,
                    DocumentType = informative.DocumentType.ToString(),
                    ExemptCode = contractor?.ExemptCode,
                    CreatedWithAllowLessThan500Option = servicesRendered?.CreatedWithAllowLessThan500Option ?? false,
                    CreatedWithAllowMoreThan500Option = servicesRendered?.CreatedWithAllowMoreThan500Option ?? false
                };
            }).ToList();
        }
    }
}
