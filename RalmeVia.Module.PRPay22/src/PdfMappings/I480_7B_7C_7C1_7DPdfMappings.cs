/*
 * Builds the field-to-value maps that fill four PDF forms from their prepared data objects, with
 * one static class per form. Each GetMaps call starts a new MapDefinitions and chains Add,
 * AddCheckbox or AddMoney calls. Each call pairs a PDF field name with a value, and the finished
 * map is returned. No state is shared between the classes or between calls. Checkbox groups driven
 * by comparing one source value against each option tick at most one box. Three of the forms print
 * a fixed year of "2022", while the I480_7C1Pdf form takes its year from the data.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    /// <summary>
    /// Fills the form for I480_7BPdf data: watermark, amendment header, withholding agent,
    /// beneficiary, contributor, account balance lines and taxable income lines.
    /// </summary>
    internal static class I480_7BPdfMapping
    {
        /// <summary>
        /// WithholdingAgentAddress is dereferenced without a null check, so it must be set.
        /// BeneficiaryAddress and ContributorAddress may be null; their street fields are then null
        /// and their city-state strings reduce to spaces. BIRTHDAY joins month, day and year with
        /// slashes, so 3, 5 and 1980 give "3/5/1980".
        /// </summary>
        public static global::PdfEngine.MapDefinitions GetMaps(I480_7BPdf pdf)
        {
            // The amended day, month and year are filled whenever AmendedDate has a value, even if
            // Amended is false; 2022-03-05 gives "05", "03" and "22". ORIG_SERIALNUMBER is filled
            // for amended or deleted returns, Reason only for amended ones. IndicatePurpose is a
            // string compared with the enum names, so only an exact, case-sensitive match such as
            // "Both" ticks a box. BEN1_Y and CONT1_Y are ticked when the matching SSN is
            // non-blank. The agent ZIP goes through ToZipCode only when Zip is not null.
            var map = new MapDefinitions()
            .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
            .Add("CYEAR", "2022")

            .AddCheckbox("AMENDED1_Y", pdf.Amended)
            .Add("AmendedDay", pdf.AmendedDate?.Day.ToString("00") ?? string.Empty)
            .Add("AmendedMonth", pdf.AmendedDate?.Month.ToString("00") ?? string.Empty)
            .Add("AmendedYear", pdf.AmendedDate?.ToString("yy") ?? string.Empty)
            .Add("EFILECONF", pdf.ConfirmationNumber)
            .Add("SERIALNUMBER", pdf.ControlNumber)
            .Add("ORIG_SERIALNUMBER", (pdf.Amended || pdf.Deleted) ? pdf.ControlNumberOriginal : string.Empty)
            .Add("Reason", pdf.Amended ? pdf.AmendedReason : string.Empty)

            // Declarant
            .Add("EID", pdf.WithholdingAgentEin)
            .Add("COMPANY", pdf.WithholdingAgentName)
            .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
            .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
            .Add("COMPANYCSZ", $"{pdf.WithholdingAgentAddress.City}, {pdf.WithholdingAgentAddress.State} ")
            .Add("CompanyPhone", pdf.CompanyPhone)
            .Add("CompanyEmail", pdf.CompanyEmail)
            .Add("ZIP", pdf.WithholdingAgentAddress.Zip?.ToZipCode())


            .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.BeneficiarySSN))
            .AddCheckbox("Contributions", !string.IsNullOrWhiteSpace(pdf.IndicatePurpose) && pdf.IndicatePurpose == Data.Enums.IndicatePurpose.Contributions.ToString())
            .AddCheckbox("Distributions", !string.IsNullOrWhiteSpace(pdf.IndicatePurpose) && pdf.IndicatePurpose == Data.Enums.IndicatePurpose.Distributions.ToString())
            .AddCheckbox("Both", !string.IsNullOrWhiteSpace(pdf.IndicatePurpose) && pdf.IndicatePurpose == Data.Enums.IndicatePurpose.Both.ToString())
            .Add("NAME", pdf.BeneficiaryName)
            .Add("SS", pdf.BeneficiarySSN)
            .Add("BIRTHDAY", $"{pdf.BeneficiaryBirthMonth}/{pdf.BeneficiaryBirthDay}/{pdf.BeneficiaryBirthYear}")
            .Add("C_ADDRESS", pdf.BeneficiaryAddress?.Street)
            .Add("C_ADDRESS2", pdf.BeneficiaryAddress?.Urbanization)
            .Add("C_CSZ", $"{pdf.BeneficiaryAddress?.City} {pdf.BeneficiaryAddress?.State}")
            .Add("C_ZIP", pdf.BeneficiaryAddress?.Zip.ToZipCode())
            .Add("BANKACCOUNT", pdf.BeneficiaryBankAccountNo)
             //Para uso de aportes.
            .AddCheckbox("CONT1_Y", !string.IsNullOrWhiteSpace(pdf.ContributorSSN))
            .Add("SS2", pdf.ContributorSSN)
            .Add("RELATION", pdf.ContributorRelationship)
            .Add("NAME2", pdf.ContributorName)
            .Add("C_ADD2", pdf.ContributorAddress?.Street)
            .Add("C_ADD22", pdf.ContributorAddress?.Urbanization)
            .Add("C_CSZ2", $"{pdf.ContributorAddress?.City} {pdf.ContributorAddress?.State} ")
            .Add("B_ZIP", pdf.ContributorAddress?.Zip.ToZipCode())

           //Balance de la cuenta
            .Add("BLINE_1", pdf.TotalBalanceOfAccount)
            .Add("BLINE_2", pdf.ContributionsDuringTaxableYear)
            .Add("BLINE_3", pdf.RolloverContributions)
            .Add("BLINE_4", pdf.RolloverWithdrawals)
            .Add("BLINE_5", pdf.RefundExcessContributions)

            //Dividendos/intereses e ingresos tributables
            .Add("BLINE_6", pdf.TaxWithheldInterest)
            .Add("BLINE_7", pdf.TaxWithheldDistributions)
            .Add("BLINE_A", pdf.Contributions)
            .Add("BLINE_B", pdf.TaxableInterest)
            .Add("BLINE_C", pdf.ExemptInterest)
            .Add("BLINE_D", pdf.IncomeSourcesInPR)
            .Add("BLINE_E", pdf.IncomeSourcesOutPR)
            .Add("BLINE_F", pdf.Prepaid)
            .Add("BLINE_G", pdf.Total)

           .Add("CONTRACTOR_EMAIL", pdf.BeneficiaryEmail);

            // Returns the map built from a new MapDefinitions on this call.
            return map;
        }
    }


    /// <summary>
    /// Fills the summary form for I480_7C1Pdf: company header, thirteen tax-withheld lines under
    /// WITH1 to WITH13, and the monthly withholding from Part2, January to December plus a total.
    /// </summary>
    internal static class I480_7C1PdfMapping
    {
        /// <summary>
        /// PostalAddress, Form and Form.Part2 are dereferenced directly and must be non-null.
        /// PhysicalAddress may be null, which leaves its street fields null. The null-conditional
        /// chain then also yields null for the zip, so PHYSCSZ becomes a comma followed by two
        /// spaces.
        /// </summary>
        public static global::PdfEngine.MapDefinitions GetMaps(I480_7C1Pdf pdf)
        {
            // DefaultMoneyFormat is set in the object initializer, so it is in place before the
            // first chained AddMoney call. The custom .NET format "#,##0.00" renders 1234.5 as
            // "1,234.50". The year comes from pdf.Year rather than a fixed string, and the
            // watermark repeats SAMPLE four times. EID is formatted with ToEIN. DATE is written as
            // MM/dd/yyyy, so 2022-07-04 gives "07/04/2022"; it is null when FormDate has no value.
            var map = new MapDefinitions() { DefaultMoneyFormat = "#,##0.00" }
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                .Add("EID", pdf.EIN.ToEIN())
                .Add("CYEAR", pdf.Year)
                .Add("COMPANY", pdf.Name)
                .Add("TITLE", pdf.Title)
                .Add("IND_CODE", pdf.IndustrialCodeId)
                .Add("ADDRESS", pdf.PostalAddress.Street)
                .Add("ADDRESS2", pdf.PostalAddress.Urbanization)
                .Add("COMPANYCS", $"{pdf.PostalAddress.City}, {pdf.PostalAddress.State}")
                .Add("COMPANYZIP", pdf.PostalAddress.Zip.ToZipCode())
                .Add("PHYSADDRESS", pdf.PhysicalAddress?.Street)
                .Add("PHYSADDRESS2", pdf.PhysicalAddress?.Urbanization)
                .Add("PHYSCSZ", $"{pdf.PhysicalAddress?.City}, {pdf.PhysicalAddress?.State} {pdf.PhysicalAddress?.Zip.ToZipCode()}")
                .Add("EMAIL", pdf.Email)
                .Add("DATE", pdf.FormDate?.ToString("MM/dd/yyyy"))
                .Add("TOTAL_COUNT", pdf.Form.TotalCount)

            //Taxes withheld
                .AddMoney("WITH1", pdf.Form.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans)
                .AddMoney("WITH2", pdf.Form.TaxWithheldFromLumpSumDistributions20)
                .AddMoney("WITH3", pdf.Form.TaxWithheldFromLumpSumDistributions10)
                .AddMoney("WITH4", pdf.Form.TaxWithheldDistributionsNonQualifiedPlans)
                .AddMoney("WITH5", pdf.Form.TaxWithheldOtherDistributionsQualifiedPlans10)
                .AddMoney("WITH6", pdf.Form.TaxWithheldAnnuities)
                .AddMoney("WITH7", pdf.Form.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount)
                .AddMoney("WITH8", pdf.Form.TaxWithheldDistributionsRetirementSavingsAccountProgram10)
                .AddMoney("WITH9", pdf.Form.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10)
                .AddMoney("WITH10", pdf.Form.TaxWithheldNonresidentsDistributions)
                .AddMoney("WITH11", pdf.Form.TaxWithheldOtherDistributions)
                .AddMoney("WITH12", pdf.Form.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane)
                .AddMoney("WITH13", pdf.Form.TotalTaxWithheld)

                .AddMoney("JANWI", pdf.Form.Part2.January)
                .AddMoney("FEBWI", pdf.Form.Part2.February)
                .AddMoney("MARWI", pdf.Form.Part2.March)
                .AddMoney("APRWI", pdf.Form.Part2.April)
                .AddMoney("MAYWI", pdf.Form.Part2.May)
                .AddMoney("JUNWI", pdf.Form.Part2.June)
                .AddMoney("JULWI", pdf.Form.Part2.July)
                .AddMoney("AUGWI", pdf.Form.Part2.August)
                .AddMoney("SEPWI", pdf.Form.Part2.September)
                .AddMoney("OCTWI", pdf.Form.Part2.October)
                .AddMoney("NOVWI", pdf.Form.Part2.November)
                .AddMoney("DECWI", pdf.Form.Part2.December)
                .AddMoney("TOTWI", pdf.Form.Part2.Total)
                ;

            // Returns the map built from a new MapDefinitions on this call.
            return map;
        }
    }

    /// <summary>
    /// Fills the form for I480_7CPdf: amendment header, payer, payee, distribution form, plan type,
    /// purpose, residency, taxable distribution lines CLINE_1 to CLINE_20, economic emergency lines
    /// A to E, distribution codes and plan identity.
    /// </summary>
    internal static class I480_7CPdfMapping
    {
        /// <summary>
        /// PayerAddress and PayeeAddress are read without null checks and must be set.
        /// DatePensionStarted parts are written without zero padding, so 2015-03-07 gives "2015",
        /// "3" and "7"; all three are empty when it is null.
        /// </summary>
        public static global::PdfEngine.MapDefinitions GetMaps(I480_7CPdf pdf)
        {
            // Unlike the 7B mapping, the amended date parts are filled only when Amended is true
            // and a date is present. Distribution form and plan type are compared to fixed
            // strings, so any other value, null included, leaves every box in that group unticked.
            // Purpose and residency compare enum values. When DistributionCode1 is "N" and
            // DistributionCode2 is non-blank, the two codes swap so that "N" comes second: "N" and
            // "X" print as "X" then "N". Otherwise they print in their stored order.
            var map = new MapDefinitions()
            .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
            .Add("CYEAR", "2022")

            .AddCheckbox("AMENDED1_Y", pdf.Amended)
            .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
            .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
            .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
            .Add("EFILECONF", pdf.ConfirmationNumber)
            .Add("SERIALNUMBER", pdf.ControlNumber)
            .Add("ORIG_SERIALNUMBER", (pdf.Amended || pdf.Deleted) ? pdf.ControlNumberOriginal : string.Empty)
            .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)

            // Declarant
            .Add("EID", pdf.PayerEin)
            .Add("COMPANY", pdf.PayerName)
            .Add("ADDRESS", pdf.PayerAddress.Street)
            .Add("ADDRESS2", pdf.PayerAddress.Urbanization)
            .Add("COMPANYCSZ", $"{pdf.PayerAddress.City}, {pdf.PayerAddress.State} ")
            .Add("CompanyPhone", pdf.CompanyPhone)
            .Add("CompanyEmail", pdf.CompanyEmail)
            .Add("ZIP", pdf.PayerAddress.Zip.ToZipCode())

            //worksheet B

            // Benneficiary
             .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
            .Add("NAME", pdf.PayeeName)
            .Add("SS", pdf.PayeeSSN)
            .Add("C_ADDRESS", pdf.PayeeAddress.Street)
            .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
            .Add("C_CSZ", $"{pdf.PayeeAddress.City}, {pdf.PayeeAddress.State} ")
            .Add("C_ZIP", pdf.PayeeAddress.Zip.ToZipCode())
            .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)

            // Type of distribution.
            .AddCheckbox("CDIST_FORM1_L", pdf.FormOfDistributionId == "LumpSum")
            .AddCheckbox("CDIST_FORM1_P", pdf.FormOfDistributionId == "Partial")
            .AddCheckbox("CDIST_FORM1_A", pdf.FormOfDistributionId == "AnnuityOrPeriodicPayments")

            // Type of plan or annuity.
            .AddCheckbox("CPLAN1_G", pdf.PlanOrAnnuityTypeId == "Governmental")
            .AddCheckbox("CPLAN1_P", pdf.PlanOrAnnuityTypeId == "QualifiedPrivate")
            .AddCheckbox("CPLAN1_N", pdf.PlanOrAnnuityTypeId == "NonQualified")
            .AddCheckbox("CPLAN1_A", pdf.PlanOrAnnuityTypeId == "Annuity")
            .AddCheckbox("CPLAN1_AV", pdf.PlanOrAnnuityTypeId == "VariableAnnuity")

            .Add("DATESTARTEDPENSION_YYYY", pdf.DatePensionStarted?.Year.ToString() ?? string.Empty)
            .Add("DATESTARTEDPENSION_MM", pdf.DatePensionStarted?.Month.ToString() ?? string.Empty)
            .Add("DATESTARTEDPENSION_DD", pdf.DatePensionStarted?.Day.ToString() ?? string.Empty)

            // Indicate Purpose
            .AddCheckbox("Contributions_Y", pdf.IndicatePurpose == IndicatePurpose.Contributions)
            .AddCheckbox("Distributions_Y", pdf.IndicatePurpose == IndicatePurpose.Distributions)
            .AddCheckbox("Both_Y", pdf.IndicatePurpose == IndicatePurpose.Both)
            .AddCheckbox("KeoghPlan", pdf.KeoghPlan)

            .AddCheckbox("Resident", pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.Resident)
            .AddCheckbox("NonresidentUSCitizen", pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.NonresidentUSCitizen)
            .AddCheckbox("NonresidentAlien", pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.NonresidentAlien)
            
              //Taxable Distributions
            .Add("CLINE_1", pdf.RolloverContributions)
            .Add("CLINE_2", pdf.RolloverDistribution)
            .Add("CLINE_3", pdf.CostOfPensionOrAnnuity)
            .Add("CLINE_4", pdf.GovernmentalRetirementFund)
            .Add("CLINE_5", pdf.TaxWithheldAnnuityOrPeriodicPayments)
            .Add("CLINE_6", pdf.TaxWithheldLumpSumDistributions20Pct)
            .Add("CLINE_7", pdf.TaxWithheldLumpSumDistributions10Pct)
            .Add("CLINE_8", pdf.TaxWithheldPeriodicPaymentsNonQualifiedPlans)
            .Add("CLINE_9", pdf.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct)
            .Add("CLINE_10", pdf.TaxWithheldAnnuities)
            .Add("CLINE_11", pdf.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA)
            .Add("CLINE_12", pdf.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct)
            .Add("CLINE_13", pdf.TaxWithheldRolloverRetirementSavingsAccountProgram)
            .Add("CLINE_14", pdf.TaxWithheldNonresidentDistributions)
            .Add("CLINE_15", pdf.TaxWithheldOtherDistributions)
            .Add("CLINE_16", pdf.AmountDistributed)
            .Add("CLINE_17", pdf.TaxableAmount)
            .Add("CLINE_18", pdf.AmountPrepaidSect108_01b9Or1012Db)
            .Add("CLINE_19", pdf.AfterTaxContributions)
            .Add("CLINE_20", pdf.ExemptIncome)

            //Disasters
            .Add("CLINE_A", pdf.EconomicEmergencyExempt)
            .Add("CLINE_B", pdf.EconomicEmergencyTaxable)
            .Add("CLINE_C", pdf.EconomicEmergencyPrepayment)
            .Add("CLINE_D", pdf.EconomicEmergencyAfterTaxContributions)
            .Add("CLINE_E", pdf.EconomicEmergencySubtotal)

            //Tax withheld
            .Add("CDIST_CODE_22", pdf.TaxWithheldEconomicEmergency)

            //Codes
             .Add("CDIST_CODE_23A", pdf.DistributionCode1 == "N" && !string.IsNullOrWhiteSpace(pdf.DistributionCode2) ? pdf.DistributionCode2 : pdf.DistributionCode1)
             .Add("CDIST_CODE_23B", pdf.DistributionCode1 == "N" && !string.IsNullOrWhiteSpace(pdf.DistributionCode2) ? "N" : pdf.DistributionCode2)


            //Plan
            .Add("EID_PLAN", pdf.PlanEid)
            .Add("NAME_PLAN", pdf.PlanName)
            .Add("NAME_PLANSPONSOR", pdf.PlanSponsorName)

            .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);


            // Returns the map built from a new MapDefinitions on this call.
            return map;
        }
    }

    /// <summary>
    /// Fills the form for I480_7DPdf: amendment header, withholding agent block, the other party's
    /// identity and payer type, and ten fixed account rows of payment and interest.
    /// </summary>
    internal static class I480_7DPdfMapping
    {
        /// <summary>
        /// The withholding agent block reads the Payee properties and the beneficiary block reads
        /// the Payer ones. PayeeAddress and PayerAddress are dereferenced directly and must be
        /// non-null. Each zip code is folded into its city-state string after the state, followed
        /// by a trailing space, rather than having its own field.
        /// </summary>
        public static global::PdfEngine.MapDefinitions GetMaps(I480_7DPdf pdf)
        {
            // SS is formatted with ToEIN when PayerIsCompany is true and with ToSSN otherwise.
            // Each of the four payer-type boxes follows its own flag rather than one shared value.
            // The rows read Detail1 to Detail10 through null-conditional access, so a null detail
            // gives null for its account, paid and interest fields. No DefaultMoneyFormat is set
            // here, unlike the 7C1 mapping.
            var map = new MapDefinitions()
            .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
            .Add("CYEAR", "2022")

            .AddCheckbox("AMENDED1_Y", pdf.Amended)
            .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
            .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
            .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
            .Add("EFILECONF", pdf.ConfirmationNumber)
            .Add("SERIALNUMBER", pdf.ControlNumber)
            .Add("ORIG_SERIALNUMBER", (pdf.Amended || pdf.Deleted) ? pdf.ControlNumberOriginal : string.Empty)
            .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)

            //worksheet A

            // Withholding Agent
            .Add("EID", pdf.PayeeEin)
            .Add("COMPANY", pdf.PayeeName)
            .Add("ADDRESS", pdf.PayeeAddress.Street)
            .Add("ADDRESS2", pdf.PayeeAddress.Urbanization)
            .Add("COMPANYCSZ", $"{pdf.PayeeAddress.City}, {pdf.PayeeAddress.State} {pdf.PayeeAddress.Zip.ToZipCode()} ")
            .Add("PHONE", pdf.PayeePhone)
            .Add("EMAIL", pdf.PayeeEmail)

            .Add("SS", pdf.PayerIsCompany ? pdf.PayerEinOrSsn.ToEIN() : pdf.PayerEinOrSsn.ToSSN())
            .AddCheckbox("D_PAYERTYPEI", pdf.PayerTypeIndividual)
            .AddCheckbox("D_PAYERTYPEC", pdf.PayerTypeCorporation)
            .AddCheckbox("D_PAYERTYPEP", pdf.PayerTypePartnership)
            .AddCheckbox("D_PAYERTYPEO", pdf.PayerTypeOther)

            //worksheet B

            // Benneficiary
            .Add("NAME", pdf.PayerName)
            .Add("CUSTOMERNO", pdf.CustomerNumber)
            .Add("C_ADDRESS", pdf.PayerAddress.Street)
            .Add("C_ADDRESS2", pdf.PayerAddress.Urbanization)
            .Add("C_CSZ", $"{pdf.PayerAddress.City}, {pdf.PayerAddress.State} {pdf.PayerAddress.Zip.ToZipCode()} ")
            .Add("D_ACCTNO1", pdf.Detail1?.AccountNumber)
            .AddMoney("D_PAID1", pdf.Detail1?.TotalPaymentReceived)
            .AddMoney("D_INTEREST1", pdf.Detail1?.AmountConstituteInterest)
            .Add("D_ACCTNO2", pdf.Detail2?.AccountNumber)
            .AddMoney("D_PAID2", pdf.Detail2?.TotalPaymentReceived)
            .AddMoney("D_INTEREST2", pdf.Detail2?.AmountConstituteInterest)
            .Add("D_ACCTNO3", pdf.Detail3?.AccountNumber)
            .AddMoney("D_PAID3", pdf.Detail3?.TotalPaymentReceived)
            .AddMoney("D_INTEREST3", pdf.Detail3?.AmountConstituteInterest)
            .Add("D_ACCTNO4", pdf.Detail4?.AccountNumber)
            .AddMoney("D_PAID4", pdf.Detail4?.TotalPaymentReceived)
            .AddMoney("D_INTEREST4", pdf.Detail4?.AmountConstituteInterest)
            .Add("D_ACCTNO5", pdf.Detail5?.AccountNumber)
            .AddMoney("D_PAID5", pdf.Detail5?.TotalPaymentReceived)
            .AddMoney("D_INTEREST5", pdf.Detail5?.AmountConstituteInterest)
            .Add("D_ACCTNO6", pdf.Detail6?.AccountNumber)
            .AddMoney("D_PAID6", pdf.Detail6?.TotalPaymentReceived)
            .AddMoney("D_INTEREST6", pdf.Detail6?.AmountConstituteInterest)
            .Add("D_ACCTNO7", pdf.Detail7?.AccountNumber)
            .AddMoney("D_PAID7", pdf.Detail7?.TotalPaymentReceived)
            .AddMoney("D_INTEREST7", pdf.Detail7?.AmountConstituteInterest)
            .Add("D_ACCTNO8", pdf.Detail8?.AccountNumber)
            .AddMoney("D_PAID8", pdf.Detail8?.TotalPaymentReceived)
            .AddMoney("D_INTEREST8", pdf.Detail8?.AmountConstituteInterest)
            .Add("D_ACCTNO9", pdf.Detail9?.AccountNumber)
            .AddMoney("D_PAID9", pdf.Detail9?.TotalPaymentReceived)
            .AddMoney("D_INTEREST9", pdf.Detail9?.AmountConstituteInterest)
            .Add("D_ACCTNO10", pdf.Detail10?.AccountNumber)
            .AddMoney("D_PAID10", pdf.Detail10?.TotalPaymentReceived)
            .AddMoney("D_INTEREST10", pdf.Detail10?.AmountConstituteInterest)

           .Add("CONTRACTOR_EMAIL", pdf.PayerEmail);

            // Returns the finished map; this method assigns nothing to pdf.
            return map;
        }
    }
}
