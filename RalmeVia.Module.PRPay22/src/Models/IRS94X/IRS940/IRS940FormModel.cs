/*
 * Plain data holders for the 940 return and its e-file and amendment listings. IRS940FormModel
 * gathers page one, two and three values, and nests a state Schedule A list, a worksheet with
 * optional additional credit rows, and quarterly FUTA liability. Nearly every amount is kept as a
 * string, so formatting and parsing happen outside these types. IRS940eFileModel pairs a stored
 * 940 entity with bank, company and preparer details. IRS940XListModel derives an amendment flag
 * from its AmendedId.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS940
{
    /// <summary>
    /// Model IRS 940, contains all data to interact with IRS 940 X1, X2, X3
    /// </summary>
    public class IRS940FormModel
    {
        /// <summary>
        /// Creates the worksheet and liability sections up front so callers can set their fields at
        /// once. ScheduleA is left null and must be assigned before its state flags are read.
        /// </summary>
        public IRS940FormModel()
        {
            Worksheet = new WorksheetModel();
            TaxLiability = new FutaTaxLiabilityModel();
        }
        
        public bool IsLine12UnMatchLine17 { get; set; }

        // Page 1
        [JsonConverter(typeof(StringEnumConverter))]
        public WhereYouRequiredToPay WhereYouRequiredToPay { get; set; }
        public IRS940ScheduleAModel ScheduleA { get; set; }
        public bool HasDependentCare { get; set; }
        public bool HasFringeBenefits { get; set; }
        public bool HasGroupTermLifeInsurance { get; set; }
        public bool HasOther { get; set; }
        public bool HasRetirement { get; set; }

        public string FUTATaxBeforeAdjustments { get; set; }
        public string PaymentsExemptFromFUTA { get; set; }
        public string PaymentsInExcessOf7000 { get; set; }
        public string Subtotal { get; set; }
        public string TotalPayments { get; set; }
        public string TotalTaxableFUTAWages { get; set; }

        // Page 2

        [JsonConverter(typeof(StringEnumConverter))]
        public WagesExcludedFromStateUnempTax WagesExcludedFromStateUnempTax { get; set; }

        public string AllWagesExcludedFromStateUnempTax { get; set; }
        public string SomeWagesExcludedFromStateUnempTax { get; set; }
        public string TotalScheduleA { get; set; }

        public WorksheetModel Worksheet { get; set; }

        public string TotalTaxAfterAdjustments { get; set; }
        public string TaxDepositedForTheYear { get; set; }
        public string BalanceDue { get; set; }
        public string Overpayment { get; set; }

        /// <summary>
        /// The converter writes this enum by member name rather than by its integer value, and
        /// reads it back the same way.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ApplyToNextReturnOrReimburse ApplyToNextReturnOrReimburse { get; set; }

        // Page 3
        public FutaTaxLiabilityModel TaxLiability { get; set; }
    }

    /// <summary>
    /// IRS Line 9 - Schedule A
    /// </summary>
    public class IRS940ScheduleAModel
    {
        /// <summary>
        /// Each entry is one state's row, and the flags below are computed from it. Items must
        /// therefore be non-null before any flag is read, because each getter calls Exists on it
        /// directly.
        /// </summary>
        public List<IRS940ScheduleAModel<decimal>> Items { get; set; }

        /// <summary>
        /// Each state flag is read-only in effect. The empty setter accepts and discards a value,
        /// so a deserializer can write it without error. The getter is true only when some item's
        /// State equals the code exactly and with case counting, so "ca" does not match.
        /// </summary>
        public bool CA { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "CA");
            } 
        }
        public bool CT { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "CT");
            } 
        }

        public bool IN { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "IN");
            } 
        }
        public bool KY { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "KY");
            } 
        }
        public bool NC { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "NC");
            } 
        }
        public bool NY { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "NY");
            } 
        }
        public bool OH { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "OH");
            } 
        }
        public bool VI { 
            set {} 
            get 
            {
                return Items.Exists(x => x.State == "VI");
            } 
        }

        /// <summary>
        /// Total is stored as given and is not computed from Items here.
        /// </summary>
        public string Total { get; set; }
    }

    public class IRS940ScheduleAModel<T> where T : struct
    {
        public string State { get; set; }
        public string Wages { get; set; }

        public string Rate { get; set; }
        public string Reduction { get; set; }
    }

    /// <summary>
    /// Line 11, 12,13 calculation
    /// </summary>
    public class WorksheetModel
    {
        // IRS Line 10
        public string MaximumAllowableCredit { get; set; }
        public string CreditForTimelyState { get; set; }

        /// <summary>
        /// Says whether the AdditionalCredit rows apply. This class does not create those rows, so
        /// AdditionalCredit stays null until assigned.
        /// </summary>
        public bool HasAdditionalCredit { get; set; }
        public AdditionalCreditModel AdditionalCredit { get; set; }

        // IRS Line 11
        public string Subtotal { get; set; }
        public string RemainingAllowableCredit { get; set; }

        // IRS Line 12
        public string StateUnemploymentTaxPayLate { get; set; }

        // IRS Line 13
        public string StateUnemploymentTaxSmallerNumber { get; set; }
        public string AllowableCreditPayingLate { get; set; }
        public string FUTACredit { get; set; }

        // IRS Line 14
        public string Adjustment { get; set; }
        /// <summary>
        /// These three flags hold the results of comparisons between worksheet amounts; nothing in
        /// this class sets or reads them.
        /// </summary>
        public bool IsCreditForTimelyStateGreater { get; set; }
        public bool IsWorksheetSubtotalGreater { get; set; }
        public bool IsFutaCreditGreater { get; set; }
    }

    public class AdditionalCreditModel
    {
        public List<AdditionalCreditItemsModel> Items { get; set; }
        public string Total { get; set; }
    }

    public class AdditionalCreditItemsModel
    {
        public bool Checked { get; set; }
        public string Id { get; set; }
        public string State { get; set; }
        public string Rate { get; set; }
        public string Taxable { get; set; }
        public string Amount { get; set; }
    }

    public class IRS940eFileModel
    {
        public string _940PRId { get; set; }
        public decimal _940PRAmount { get; set; }
        public eFilerCategory efilerCategory { get; set; }
        public BankInfoModel BankInfo { get; set; }
        public Company.CompanyInformationModel CompanyInformation { get; set; }
        public Preparer940PRModel Preparer { get; set; }
        /// <summary>
        /// Fully qualified because, inside this namespace, the bare name IRS940 would resolve to
        /// the enclosing namespace rather than to the entity type.
        /// </summary>
        public RalmeVia.Module.PRPay22.Data.Entities.IRS940 IRS940 { get; set; }
    }

    public class Preparer940PRModel
    {
        /// <summary>
        /// Stored alongside the preparer fields; nothing in this class clears or checks those
        /// fields based on it.
        /// </summary>
        public bool IncludePreparerInfo { get; set; }
        public AddressModel Address { get; set; }
        public string CompanyName { get; set; }
        public string NameControl { get; set; }
        public string EIN { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }

        public Preparer940PRPINSModel PINs { get; set; }
    }

    public class FutaTaxLiabilityModel
    {
        /// <summary>
        /// Quarter amounts are strings, and Total is stored separately rather than summed from them
        /// here.
        /// </summary>
        public string FirsQuarter { get; set; }
        public string SecondQuarter { get; set; }
        public string ThirdQuarter { get; set; }
        public string FourthQuarter { get; set; }
        public string Total { get; set; }
    }

    public class Preparer940PRPINSModel
    {
        public string PTIN { get; set; }
        public string EFIN { get; set; }
        public string _94xPIN { get; set; }
        public string NameControl { get; set; }
    }

    public class IRS940XListModel
    {
        public string Id { get; set; }
        public string AmendedId { get; set; }
        public bool Submitted { get; set; }
        /// <summary>
        /// True only when AmendedId is non-empty and its lowercase form contains "940s". For
        /// example, "X940S1" gives true; null or "" gives false without calling ToLower; and "940x"
        /// gives false.
        /// </summary>
        public bool Amending940X => !string.IsNullOrEmpty(AmendedId) && AmendedId.ToLower().Contains("940s");
        public int Year { get; set; }
    }
}
