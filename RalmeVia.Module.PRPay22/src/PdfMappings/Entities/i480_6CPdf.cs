/*
 * Carries the values for one 480.6C PDF: print and status flags, the withholding agent and payee,
 * percentages for dividends and royalties, and a string for each payment line and its withheld
 * amount. Totals, year-to-date figures and control numbers are stored as given; the class computes
 * none of them.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_6CPdf
    {
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        /// <summary>
        /// Extra flag that the 480.6A and 480.6B models in this folder do not have.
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
        /// Percentages are strings kept apart from the amounts they relate to; nothing here checks
        /// their range.
        /// </summary>
        public string DividendsPercent { get; set; }

        public string RoyaltiesPercent { get; set; }

        /// <summary>
        /// Each payment line from here through Others has a twin with a Withheld prefix further
        /// down, so keep both in step when adding a line; the two lines after Others have no
        /// withheld twin.
        /// </summary>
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
        /// Obsolete with error false, so code still using it compiles with a warning only; it stays
        /// in place together with its withheld twin.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public string PartnershipsDistributions { get; set; }

        public string Others { get; set; }

        public string PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }

        public string OtherPaymentsNotSubjectWithholding { get; set; }

        public string WithheldProfesionalAndAdvisorAct48 { get; set; }

        /// <summary>
        /// Not computed from the lines above; it holds whatever string the caller sets.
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

        [Obsolete("This property is obsolete for this version.", false)]
        public string WithheldPartnershipsDistributions { get; set; }

        public string WithheldOthers { get; set; }

        public string WithheldTotal { get; set; }

        /// <summary>
        /// The year-to-date totals and their sub-totals are plain strings too, independent of Total
        /// and WithheldTotal.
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
