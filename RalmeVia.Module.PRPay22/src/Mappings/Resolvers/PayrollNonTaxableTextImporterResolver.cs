/*
 * Builds non-taxable payroll amounts from a split import line, each amount taken from its own
 * fixed field position.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class PayrollNonTaxableTextImporterResolver : ValueResolver<string[], PayrollNonTaxable>
    {

        protected override PayrollNonTaxable ResolveCore(string[] source)
        {
            // Fields 27 to 30 and 45 to 46 are checked one by one, so a 31-field line fills
            // Cafeteria, N401Income, OtherRetirement and Reimbursement, and leaves HealthPlan and
            // CharityContribution at 0.
            return new PayrollNonTaxable()
            {
                Cafeteria = source.Length >= 30 ? Convert.ToDecimal(source[29]) : 0,
                N401Income = source.Length >= 28 ? Convert.ToDecimal(source[27]) : 0,
                OtherRetirement = source.Length >= 29 ? Convert.ToDecimal(source[28]) : 0,
                Reimbursement = source.Length >= 31 ? Convert.ToDecimal(source[30]) : 0,
                CharityContribution = source.Length >= 47 ? Convert.ToDecimal(source[46]) : 0,
                HealthPlan = source.Length >= 46 ? Convert.ToDecimal(source[45]) : 0
            };
        }
    }
}
