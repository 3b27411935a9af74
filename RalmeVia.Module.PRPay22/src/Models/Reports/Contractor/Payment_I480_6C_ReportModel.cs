/*
 * Report row in the 6C layout: header fields with AlternateId in place of ContractorId, then paid
 * amounts by category, a paid total, withheld amounts by category and several withheld totals.
 * Every total is a settable decimal rather than a computed one, so the code filling the row
 * decides what each one sums. Category names follow Informative4806CReportModel with an
 * I480_6CAmountPaid or I480_6CAmountWithheld prefix.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_6C_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string AlternateId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        #region Tributables

        public decimal I480_6CAmountPaidSalariesWagesCompensations { get; set; }

        public decimal I480_6CAmountPaidServicesRenderedIndependentContractors { get; set; }

        public decimal I480_6CAmountPaidCompensationPaidByIntlAsscFedSportTeam { get; set; }
        
        public decimal I480_6CAmountPaidSaleOfProperty { get; set; }
        
        public decimal I480_6CAmountPaidDividends { get; set; }

        public decimal I480_6CAmountPaidDividends10 { get; set; }

        public decimal I480_6CAmountPaidDividends15 { get; set; }

        public decimal I480_6CAmountPaidRoyalties { get; set; }

        public decimal I480_6CAmountPaidRoyaltiesGreater10Pct { get; set; }

        public decimal I480_6CAmountPaidInterest { get; set; }

        public decimal I480_6CAmountPaidRents { get; set; }

        public decimal I480_6CAmountPaidPublicShows { get; set; }

        /// <summary>
        /// Unlike the matching property in Informative4806CReportModel, this one is not marked
        /// Obsolete.
        /// </summary>
        public decimal I480_6CAmountPaidPartnershipsDistributions { get; set; }

        public decimal I480_6CAmountPaidOthers { get; set; }

        /// <summary>
        /// This field and the next use the shorter I480_ prefix and have no withheld counterpart
        /// below.
        /// </summary>
        public decimal I480_PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }

        public decimal I480_OtherPaymentsNotSubjectWithholding { get; set; }
        #endregion

        #region Not tributables
        /// <summary>
        /// Sits in the not-tributable region on the paid side, yet a withheld counterpart still
        /// exists below.
        /// </summary>
        public decimal I480_6CAmountPaidProfesionalAndAdvisorAct48 { get; set; }

        #endregion

        /// <summary>
        /// Settable value; nothing here sums the paid properties into it, so it stays 0 unless
        /// assigned.
        /// </summary>
        public decimal I480_6CAmountPaidTotal { get; set; }

        public decimal I480_6CAmountWithheldSalariesWagesCompensations { get; set; }

        public decimal I480_6CAmountWithheldServicesRenderedIndependentContractors { get; set; }

        public decimal I480_6CAmountWithheldCompensationPaidByIntlAsscFedSportTeam { get; set; }
        
        public decimal I480_6CAmountWithheldSaleOfProperty { get; set; }
        
        public decimal I480_6CAmountWithheldDividends { get; set; }

        public decimal I480_6CAmountWithheldDividends10 { get; set; }

        public decimal I480_6CAmountWithheldDividends15 { get; set; }

        public decimal I480_6CAmountWithheldRoyalties { get; set; }

        public decimal I480_6CAmountWithheldRoyaltiesGreater10Pct { get; set; }

        public decimal I480_6CAmountWithheldInterest { get; set; }

        public decimal I480_6CAmountWithheldRents { get; set; }

        public decimal I480_6CAmountWithheldPublicShows { get; set; }

        public decimal I480_6CAmountWithheldPartnershipsDistributions { get; set; }

        public decimal I480_6CAmountWithheldOthers { get; set; }

        public decimal I480_6CAmountWithheldProfesionalAndAdvisorAct48 { get; set; }


        /// <summary>
        /// Like the paid total, set by the caller rather than derived from the withheld fields.
        /// </summary>
        public decimal I480_6CAmountWithheldTotal { get; set; }
        
        /// <summary>
        /// Two further withheld totals with no source fields here; both default to 0 when unset.
        /// </summary>
        public decimal I480_6CAmountWithheldYTDServicesTotal { get; set; }
        
        public decimal I480_6CAmountWithheldSubYTDServicesTotal { get; set; }
        
        
        
    }

}
