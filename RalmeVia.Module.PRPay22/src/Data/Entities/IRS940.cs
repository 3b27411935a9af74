/*
 * Models one annual FUTA return stored as an EFile: the company and year, and flags for amendment,
 * successor employer, no payments and a final return. It also carries the company's
 * identification, address, preparer and third-party details, and the form body. The form body
 * holds line amounts, a per-state Schedule A, a credit worksheet with additional credit rows, and
 * quarterly tax liability. Every amount is a plain settable property; nothing here derives
 * subtotals, totals, balance due or overpayment from other values, so whoever fills the object
 * keeps them consistent.
 */
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS940 : EFile
    {
        public string CompanyId { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// IsAmended and the AmendedBy and Amends strings are independent properties; nothing here
        /// keeps them in step.
        /// </summary>
        public bool IsAmended { get; set; }
        public string AmendedBy { get; set; }
        public string Amends { get; set; }
        public bool HasSuccessorEmployer { get; set; }
        public bool HasNoPaymentsThisYear { get; set; }
        public bool IsFinal { get; set; }
        public IRS940CompanyInfo CompanyInformation { get; set; }
        public IRS940Form Form { get; set; }

        /// <summary>
        /// Creating CompanyInformation and Form up front lets callers write into them at once;
        /// Form's own constructor then creates its Worksheet and TaxLiability.
        /// </summary>
        public IRS940()
        {
            CompanyInformation = new IRS940CompanyInfo();
            Form = new IRS940Form();
        }
    }

    public class IRS940CompanyInfo
    {
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string CommercialName { get; set; }
        /// <summary>
        /// Nullable, so a company with no type chosen holds null rather than 0.
        /// </summary>
        public int? CompanyTypeId { get; set; }
        public bool AddressChange { get; set; }
        public bool PermitThirdParty { get; set; }
        public string PreparerId { get; set; }
        public bool PrintDateOnForms { get; set; }
        public Address PostalAddress { get; set; }
        public QuarterIRSDepartment QuarterIRSDepartment { get; set; }
        public ThirdPartyInformation ThirdPartyInformation { get; set; }
        public CompanyContact Contact { get; set; }
    }

    public class IRS940Form
    {
        public WhereYouRequiredToPay WhereYouRequiredToPay { get; set; }
        public IRS940ScheduleA ScheduleA { get; set; }
        public bool HasDependentCare { get; set; }
        public bool HasFringeBenefits { get; set; }
        public bool HasGroupTermLifeInsurance { get; set; }
        public bool HasOther { get; set; }
        public bool HasRetirement { get; set; }
        public decimal FUTATaxBeforeAdjustments { get; set; }
        public decimal PaymentsExemptFromFUTA { get; set; }
        public decimal PaymentsInExcessOf7000 { get; set; }
        public decimal Subtotal { get; set; }
        public decimal TotalPayments { get; set; }
        public decimal TotalTaxableFUTAWages { get; set; }
        public WagesExcludedFromStateUnempTax WagesExcludedFromStateUnempTax { get; set; }
        public decimal AllWagesExcludedFromStateUnempTax { get; set; }
        public decimal SomeWagesExcludedFromStateUnempTax { get; set; }
        public decimal TotalScheduleA { get; set; }
        public Worksheet Worksheet { get; set; }
        public decimal TotalTaxAfterAdjustments { get; set; }
        public decimal TaxDepositedForTheYear { get; set; }
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }
        public ApplyToNextReturnOrReimburse ApplyToNextReturnOrReimburse { get; set; }
        public FutaTaxLiability TaxLiability { get; set; }

        /// <summary>
        /// Worksheet and TaxLiability exist on a new form, but ScheduleA is left null and must be
        /// assigned before its Items or Total are read.
        /// </summary>
        public IRS940Form()
        {
            Worksheet = new Worksheet();
            TaxLiability = new FutaTaxLiability();
        }
    }

    public class IRS940ScheduleA
    {
        /// <summary>
        /// Null until assigned; Total is stored beside the rows and is not computed from them.
        /// </summary>
        public List<IRS940ScheduleA<decimal>> Items { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// Limited to value types; decimal is the only type argument used in this file, holding one
    /// state's wages, rate and reduction.
    /// </summary>
    public class IRS940ScheduleA<T> where T : struct
    {
        public string State { get; set; }
        public T Wages { get; set; }
        public T Rate { get; set; }
        public T Reduction { get; set; }
    }

    public class Worksheet
    {
        public decimal MaximumAllowableCredit { get; set; }
        public decimal CreditForTimelyState { get; set; }
        /// <summary>
        /// A separate flag; Worksheet does not create AdditionalCredit, so that property stays null
        /// until assigned, whatever this flag says.
        /// </summary>
        public bool HasAdditionalCredit { get; set; }
        public AdditionalCredit AdditionalCredit { get; set; }
        public decimal Subtotal { get; set; }
        public decimal RemainingAllowableCredit { get; set; }
        public decimal StateUnemploymentTaxPayLate { get; set; }
        public decimal StateUnemploymentTaxSmallerNumber { get; set; }
        public decimal AllowableCreditPayingLate { get; set; }
        public decimal FUTACredit { get; set; }
        public decimal Adjustment { get; set; }
    }

    public class AdditionalCredit
    {
        public List<AdditionalCreditItems<decimal>> Items { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// One row of the additional credit list, limited to value types like the Schedule A row and
    /// used here with decimal.
    /// </summary>
    public class AdditionalCreditItems<T> where T : struct
    {
        public string Id { get; set; }
        public string State { get; set; }
        public T Rate { get; set; }
        public T Taxable { get; set; }
        public T Amount { get; set; }
    }

    /// <summary>
    /// Four quarterly amounts and a Total that is stored on its own and matches their sum only if
    /// the caller sets it so.
    /// </summary>
    public class FutaTaxLiability
    {
        public decimal FirsQuarter { get; set; }
        public decimal SecondQuarter { get; set; }
        public decimal ThirdQuarter { get; set; }
        public decimal FourthQuarter { get; set; }
        public decimal Total { get; set; }
    }
}
