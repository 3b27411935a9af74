/*
 * Defines form records: I480_6SP2 and I480_30 derive from RavenEntity and carry a CompanyId, while
 * I480_7G is a plain value object without one. Each constructor creates its nested amount or part
 * objects, so they are non-null on a new instance. Totals such as TotalAmountPaid,
 * TotalAmountWithheld, YTDPaidTotal and I480_7GAmountPaid.Total are stored fields, not computed
 * from their lines, and nothing here keeps them in step.
 */
using RalmeVia.Data;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    [Serializable]
    public class I480_7G
    {
        public I480_7G()
        {
            AmountPaid = new I480_7GAmountPaid();
        }

        public I480_7GAmountPaid AmountPaid { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal SubYTDWithheldTotal { get; set; }
        public decimal YTDWithheldTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }
        public bool Line1 { get; set; }
        /// <summary>
        /// Line1 and Line3 are booleans while Line2 and Line7 are strings. Line2Other is a separate
        /// text field next to Line2.
        /// </summary>
        public string Line2 { get; set; }
        public string Line2Other { get; set; }
        public bool Line3 { get; set; }
        public string Line7 { get; set; }
    }

    [Serializable]
    public class I480_7GAmountPaid
    {
        public decimal Line4 { get; set; }
        public decimal Line5 { get; set; }
        public decimal Line6 { get; set; }
        public decimal Total { get; set; }
    }

    [Serializable]
    public class I480_6SP2 : RavenEntity
    {
        public I480_6SP2()
        {
            AmountPaid = new I480_6SP2AmountPaid();
            AmountWithheld = new I480_6SP2AmountWithheld();
        }

        public string CompanyId { get; set; }
        public I480_6SP2AmountPaid AmountPaid { get; set; }
        public I480_6SP2AmountWithheld AmountWithheld { get; set; }
        public decimal TotalAmountPaid { get; set; }
        public decimal TotalAmountWithheld { get; set; }
        /// <summary>
        /// TotalCount is a string, not an int, so no count is derived or checked here.
        /// </summary>
        public string TotalCount { get; set; }
    }

    /// <summary>
    /// Six paid amounts, all decimals starting at 0. Two of the names also appear in
    /// I480_6SP2AmountWithheld: here they record the amount paid, and there the amount withheld.
    /// </summary>
    [Serializable]
    public class I480_6SP2AmountPaid
    {
        public decimal PaymentsServicesIndividualsNotWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnerships { get; set; }
        public decimal PaymentsServicesIndividualsWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal ReimbursedExpenses { get; set; }
        public decimal ResponsibilityPaymentHealthProviders { get; set; }
    }

    [Serializable]
    public class I480_6SP2AmountWithheld
    {
        public decimal PaymentsServicesIndividualsWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal SpecialContributionProfessionalAdvisoryAct482013 { get; set; }
    }

    [Serializable]  
    public class I480_30 : RavenEntity
    {
        /// <summary>
        /// Creates Part1, Part2 and Part3, so they are non-null on a new I480_30. DividendsPercent,
        /// RoyaltiesPercent and ProfesionalAndAdvisorAct48 start at 0, with no range checked.
        /// </summary>
        public I480_30()
        {
            Part1 = new I480_30Part1();
            Part2 = new I480_30Part2();
            Part3 = new I480_30Part3();
        }

        public string CompanyId { get; set; }
        public decimal ProfesionalAndAdvisorAct48 { get; set; }
        /// <summary>
        /// Like I480_6SP2.TotalCount, this is a string, so no count is derived here.
        /// </summary>
        public string TotalCount { get; set; }
        public decimal DividendsPercent { get; set; }
        public decimal RoyaltiesPercent { get; set; }


        public I480_30Part1 Part1 { get; set; }
        public I480_30Part2 Part2 { get; set; }
        public I480_30Part3 Part3 { get; set; }
    }
}
