using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_6SPPdf
    {
        /// <summary>
        /// Amended and Deleted are separate flags, so a record can carry either one, both or
        /// neither.
        /// </summary>
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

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
        /// The waiver number is printed as given and is not checked here.
        /// </summary>
        public string WaiverNumber { get; set; }

        public string PayeeEmail { get; set; }

        /// <summary>
        /// ControlNumberOriginal refers to the document being amended. ControlNumber identifies
        /// this record.
        /// </summary>
        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        /// Section 1 - CheckBox for Health care services
        /// </summary>
        public bool HealthServices { get; set; }

        /// <summary>
        /// Section 2 - CheckBox for Physicians Act 141-2017
        /// </summary>
        public bool PhysiciansAct142017 { get; set; }

        /// <summary>
        /// Section 3 - CheckBox for Sworn statement provider
        /// </summary>
        public bool SwornStatementProvider { get; set; }

        /// <summary>
        /// Section 4 - CheckBox for Outsourced services
        /// </summary>
        public bool OutsourcedServices { get; set; }

        /// <summary>
        /// Section 5 - CheckBox for Health professionals associated with NUM no later than D.A. #201 subject to Section 767.05
        /// </summary>
        public bool HealthProfessionalsLett201 { get; set; }

        /// <summary>
        /// Section 5C - Payments for services to individuals
        /// </summary>
        public string PaymentsServicesIndividualsAmountPaidNotWithholding { get; set; }

        /// <summary>
        /// Section 6C - Payments for services to corporations and partnerships
        /// </summary>
        public string PaymentsServicesCorporationsAmountPaidPartnerships { get; set; }

        /// <summary>
        /// Section 5A - Payments for services to individuals
        /// </summary>
        public string PaymentsServicesIndividualsAmountPaidWithholding { get; set; }

        /// <summary>
        /// Section 6A - Payments for services to corporations and partnerships
        /// </summary>
        public string PaymentsServicesCorporationsAmountPaidPartnershipsWithholding { get; set; }

        /// <summary>
        /// Section 7 - Reimbursed expenses to providers of services
        /// </summary>
        public string ReimbursedExpenses { get; set; }

        /// <summary>
        /// Section 8 - Payment responsibility of patients to health care providers
        /// </summary>
        public string ResponsibilityPaymentHealthProviders { get; set; }

        /// <summary>
        /// Section 5B - Payments for services to individuals
        /// </summary>
        public string PaymentsServicesIndividualsWithholding { get; set; }

        /// <summary>
        /// Section 6B - Payments for services to corporations and partnerships
        /// </summary>
        public string PaymentsServicesCorporationsPartnershipsWithholding { get; set; }

        /// <summary>
        /// Section 9 - Special contribution of 0.25% of the monthly gross income of each service
        /// </summary>
        public string SpecialContributionProfessionalAdvisoryAct482013 { get; set; }

        /// <summary>
        /// This code has to be less than 100
        /// </summary>
        public string ExemptionCode { get; set; }
    }
}
