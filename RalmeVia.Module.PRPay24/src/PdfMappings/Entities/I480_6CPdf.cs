/*
 * Flat input for one payee's I480_6C form. It holds agent and payee identity, an alien flag,
 * contacts, amendment or deletion state and control numbers. It also has one string per payment
 * line and a matching Withheld string for most lines, along with totals and four year-to-date
 * strings.
 */
namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    using System;

    using Data.Entities;

    public class I480_6CPdf
    {
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        /// <summary>
        /// IsAlien is a plain flag that defaults to false.
        /// </summary>
        public bool IsAlien { get; set; }

        public string WithholdingAgentEin { get; set; }

        public string WithholdingAgentName { get; set; }

        public Address WithholdingAgentAddress { get; set; }

        public string CompanyPhone { get; set; }

        public string CompanyEmail { get; set; }

        public string PayeeSSN { get; set; }

        public string PayeeName { get; set; }

        public Address PayeeAddress { get; set; }

        public string PayeeBankAccountNo { get; set; }

        /// <summary>
        /// Both percentages are strings, so they are printed as supplied, not computed from the
        /// amounts.
        /// </summary>
        public string DividendsPercent { get; set; }

        public string RoyaltiesPercent { get; set; }

        public string SalariesWagesCompensations { get; set; }

        public string ServicesRenderedIndependentContractors { get; set; }

        public string CompensationPaidByIntlAsscFedSportTeam { get; set; }

        public string SaleOfProperty { get; set; }

        public string Dividends { get; set; }

        public string Dividends10 { get; set; }

        public string Dividends15 { get; set; }

        public string Royalties { get; set; }

        public string RoyaltiesGreater10Pct { get; set; }

        public string Interest { get; set; }

        public string Rents { get; set; }

        public string PublicShows { get; set; }

        /// <summary>
        /// Marked Obsolete with error set to false, so any code that still reads or writes it
        /// compiles with a warning, not an error.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public string PartnershipsDistributions { get; set; }

        public string Others { get; set; }

        /// <summary>
        /// These two payment lines have no Withheld counterpart in the list below.
        /// </summary>
        public string PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }

        public string OtherPaymentsNotSubjectWithholding { get; set; }

        /// <summary>
        /// This withheld amount sits among the payment lines and has no matching payment property.
        /// </summary>
        public string WithheldProfesionalAndAdvisorAct48 { get; set; }

        /// <summary>
        /// Total and WithheldTotal are supplied strings, not sums of the lines, so they must be
        /// filled in to agree with them.
        /// </summary>
        public string Total { get; set; }

        public string WithheldSalariesWagesCompensations { get; set; }

        public string WithheldServicesRenderedIndependentContractors { get; set; }

        public string WithheldCompensationPaidByIntlAsscFedSportTeam { get; set; }

        public string WithheldSaleOfProperty { get; set; }

        public string WithheldDividends { get; set; }

        public string WithheldDividends10 { get; set; }

        public string WithheldDividends15 { get; set; }

        public string WithheldRoyalties { get; set; }

        public string WithheldRoyaltiesGreater10Pct { get; set; }

        public string WithheldInterest { get; set; }

        public string WithheldRents { get; set; }

        public string WithheldPublicShows { get; set; }

        /// <summary>
        /// Also Obsolete with error false, paired with PartnershipsDistributions above.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public string WithheldPartnershipsDistributions { get; set; }

        public string WithheldOthers { get; set; }

        public string WithheldTotal { get; set; }

        /// <summary>
        /// Four separate year-to-date strings, set independently of the per-line amounts.
        /// </summary>
        public string YTDPaidTotal { get; set; }

        public string SubYTDPaidTotal { get; set; }

        public string YTDServicesTotal { get; set; }

        public string SubYTDServicesTotal { get; set; }

        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        public string PayeeEmail { get; set; }
    }
}
