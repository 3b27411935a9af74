/*
 * Builds PayrollNonTaxable from fixed positions of a split text-import record, fields 27 to 30 and
 * 45 to 46. Each field is left at zero when the record ends before it.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class PayrollNonTaxableTextImporterResolver : ValueResolver<string[], PayrollNonTaxable> {

        protected override PayrollNonTaxable ResolveCore(string[] source) {
            // Positions are not in property order: HealthPlan is source[45] and
            // CharityContribution is source[46]. A 46-field record therefore gets HealthPlan and a
            // zero CharityContribution. Empty fields throw on conversion.
            return new PayrollNonTaxable {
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
