/*
 * Models the quarterly IRS 941 return. IRS941 inherits the e-filing status and XML handling from
 * EFile, and nests company info, the Part1 line amounts, Part3, worksheet amounts and an optional
 * Schedule B. Schedule B keeps a daily amount grid for the quarter's three months, built by
 * Initialize from a start date. All form amounts are stored as set; nothing here totals or checks
 * them.
 */
using System;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Has no constructor, so PostalAddress, QuarterIRSDepartment, ThirdPartyInformation and
    /// Contact are null until assigned.
    /// </summary>
    [Serializable]
    public class IRS941CompanyInfo
    {
        /// <summary>
        /// EmployerIdentificationNumber
        /// </summary>
        public string EIN { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// CommercialName
        /// </summary>
        public string CommercialName { get; set; }

        /// <summary>
        /// Comapny Type Municipality/State Or United States
        /// </summary>
        public int? CompanyTypeId { get; set; }

        /// <summary>
        /// Address Change
        /// </summary>
        public bool AddressChange { get; set; }

        /// <summary>
        /// PermitThirdParty
        /// </summary>
        public bool PermitThirdParty { get; set; }

        /// <summary>
        /// Preparer ID
        /// </summary>
        public string PreparerId { get; set; }

        /// <summary>
        /// Print Date On Forms
        /// </summary>
        public bool PrintDateOnForms { get; set; }

        /// <summary>
        /// PostalAddress
        /// </summary>
        public Address PostalAddress { get; set; }

        /// <summary>
        /// QuarterIRSDepartment
        /// </summary>
        public QuarterIRSDepartment QuarterIRSDepartment { get; set; }

        /// <summary>
        /// ThirdPartyInformation
        /// </summary>
        public ThirdPartyInformation ThirdPartyInformation { get; set; }

        /// <summary>
        /// IRS941 CompanyContact Contact
        /// </summary>
        public CompanyContact Contact { get; set; }
    }

    /// <summary>
    /// Each property stores one form line as given. Totals such as TotalLiability are not summed
    /// from the monthly liabilities here, so callers must keep them consistent.
    /// </summary>
    [Serializable]
    public class IRS941Part1
    {

        /// <summary>
        /// 3
        /// </summary>
        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        
        /// <summary>
        /// 4
        /// </summary>
        public bool NoWagesTipsOrOtherPayments { get; set; }

        /// <summary>
        /// 5A
        /// </summary>
        public decimal TaxableSocialSecurityWages { get; set; }

        /// <summary>
        /// 5A - 2
        /// </summary>
        public decimal TaxableSocialSecurityWagesTotal { get; set; }

        /// <summary>
        /// 5B
        /// </summary>
        public decimal TaxableSocialSecurityTips { get; set; }

        /// <summary>
        /// 5B - 2
        /// </summary>
        public decimal TaxableSocialSecurityTipsTotal { get; set; }

        /// <summary>
        /// 5C
        /// </summary>
        public decimal TaxableMedicareWagesTips { get; set; }

        /// <summary>
        /// 5C - 2
        /// </summary>
        public decimal TaxableMedicareWagesTipsTotal { get; set; }

        /// <summary>
        /// 5D
        /// </summary>
        public decimal TaxableAdditionalMedicareWagesTips { get; set; }

        /// <summary>
        /// 5D - 2
        /// </summary>
        public decimal TaxableAdditionalMedicareWagesTipsTotal { get; set; }

        /// <summary>
        /// 5E
        /// </summary>
        public decimal TotalSocialSecurityAndMedicare { get; set; }

        /// <summary>
        /// 6
        /// </summary>
        public decimal TaxDueOnUnreportedTips { get; set; }

        /// <summary>
        /// 7
        /// </summary>
        public decimal TotalTaxesBeforeAdjustments { get; set; }

        /// <summary>
        /// 8
        /// </summary>
        public decimal AdjusmentForFractionsOfCents { get; set; }

        /// <summary>
        /// 9
        /// </summary>
        public decimal AdjusmentForSickPay { get; set; }

        /// <summary>
        /// 10
        /// </summary>
        public decimal AdjusmentForTipsAndGroupTermLifeInsurance { get; set; }

        /// <summary>
        /// 11
        /// </summary>
        public decimal TotalTaxesAfterAdjustments { get; set; }

        /// <summary>
        /// 11a
        /// </summary>
        public decimal QualifiedSmallBusinessPayrollTaxCredit { get; set; }

        /// <summary>
        /// 12
        /// </summary>
        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }

        /// <summary>
        /// 13a
        /// </summary>
        public decimal FirstMonthLiability { get; set; }

        /// <summary>
        /// 13b
        /// </summary>
        public decimal SecondMonthLiability { get; set; }

        /// <summary>
        /// 13c
        /// </summary>
        public decimal ThirdMonthLiability { get; set; }

        /// <summary>
        /// 13d
        /// </summary>
        public decimal TotalLiability { get; set; }

        /// <summary>
        /// 14
        /// </summary>
        public decimal TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter { get; set; }

        /// <summary>
        /// 15
        /// </summary>
        public decimal COBRAPremiumAssistancePayments { get; set; }

        /// <summary>
        /// 15
        /// </summary>
        public int NumberOfIndividualsProvidedCOBRAPremiumAssistance { get; set; }

        /// <summary>
        /// 16
        /// </summary>
        public decimal SumLines11And12a { get; set; }
        
        /// <summary>
        /// 17
        /// </summary>
        public decimal BalanceDue { get; set; }

        /// <summary>
        /// 18
        /// </summary>
        public decimal Overpayment { get; set; }

        /// <summary>
        /// 18D
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }

        // The lines of the 2022 form (Part 1 with the sick and family leave credits).
        public decimal QualifiedSickLeaveWages { get; set; }
        /// <summary>
        /// Follows the same amount-and-total pairing as the 5A and 5A - 2 properties.
        /// </summary>
        public decimal QualifiedSickLeaveWagesTotal { get; set; }
        public decimal QualifiedFamilyLeaveWages { get; set; }
        public decimal QualifiedFamilyLeaveWagesTotal { get; set; }
        /// <summary>
        /// These are named by line only. Numbers such as 11a, 12 and 13a to 13d also appear in the
        /// summaries above, so a line number alone does not single out one property.
        /// </summary>
        public decimal Line10 { get; set; }
        public decimal Line11A { get; set; }
        public decimal Line11B { get; set; }
        public decimal Line11C { get; set; }
        public decimal Line11D { get; set; }
        public decimal Line11E { get; set; }
        /// <summary>
        /// An int, so it takes whole numbers only, unlike the decimal lines around it.
        /// </summary>
        public int Line11F { get; set; }
        public decimal Line11G { get; set; }
        public decimal Line12 { get; set; }
        public decimal Line13A { get; set; }
        public decimal Line13B { get; set; }
        public decimal Line13C { get; set; }
        public decimal Line13D { get; set; }
        public decimal Line13E { get; set; }
        public decimal Line13F { get; set; }
        public decimal Line13G { get; set; }
        public decimal Line13H { get; set; }
        public decimal Line13I { get; set; }
    }

    [Serializable]
    public class IRS941ScheduleB
    {
        /// <summary>
        /// Set by Initialize from the start date's year.
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// Holds three entries when built by Initialize, with Number 0 to 2 in calendar order.
        /// </summary>
        public MonthData[] Months { get; set; }

        /// <summary>
        /// Initialize sets neither IsLocked nor MonthTotal, so they start at false and 0.
        /// </summary>
        public bool IsLocked { get; set; }

        public decimal MonthTotal { get; set; }

        /// <summary>
        /// Builds an empty schedule for three consecutive months starting at _from. Each month gets
        /// its English name and a zeroed amount per calendar day. For a start of 1 Feb 2024, the
        /// months are February with 29 slots, March with 31 and April with 30.
        /// </summary>
        public static IRS941ScheduleB Initialize(DateTime _from)
        {

            DateTime date1 = _from;
            // AddMonths clamps the day, for example 31 Jan to 29 Feb in 2024. Only Year and Month
            // are used afterwards, so the day of _from never changes the result.
            DateTime date2 = _from.AddMonths(1);
            DateTime date3 = _from.AddMonths(2);
            var scheduleBData = new IRS941ScheduleB();
            scheduleBData.Months = new[]
                                         {
                                             new MonthData
                                                 {
                                                    // A zero-based position within the quarter, not the
                                                    // calendar month number.
                                                    Number = 0,
                                                    Name = MonthName(date1.Month),
                                                    Amounts = new decimal[DateTime.DaysInMonth(date1.Year, date1.Month)]
                                                 },
                                             new MonthData
                                                 {
                                                    Number = 1,
                                                    Name = MonthName(date2.Month),
                                                    Amounts = new decimal[DateTime.DaysInMonth(date2.Year, date2.Month)]
                                                 },
                                             new MonthData
                                                 {
                                                    Number = 2,
                                                     Name = MonthName(date3.Month),
                                                     Amounts = new decimal[DateTime.DaysInMonth(date3.Year, date3.Month)]
                                                 }
                                         };
                // Taken from _from alone. A November start yields November, December and January
                // with Year still set to November's year.
                scheduleBData.Year = _from.Year;

            return scheduleBData;
        }


        /// <summary>
        /// MonthName
        /// </summary>
        private static string MonthName(int month)
        {
            // Names are fixed English strings and do not follow the current culture.
            var months = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
            // Callers pass DateTime.Month, which is always 1 to 12, so the index stays within 0 to
            // 11.
            return months[month - 1];
        }
    }
    
    /// <summary>
    /// Through EFile, Submitted and WaitingForResponse follow EFileStatus, and XML is stored
    /// encoded.
    /// </summary>
    public class IRS941 : EFile
    {

        /// <summary>
        /// Creates only CompanyInformation. Part1, Part3 and ScheduleB are null on a new return,
        /// and so are CompanyInformation's own nested objects.
        /// </summary>
        public IRS941()
        {
            CompanyInformation = new IRS941CompanyInfo();
        }

        public string CompanyId { get; set; }

        /// <summary>
        /// Quarter is not range-checked here.
        /// </summary>
        public int Quarter { get; set; }

        public int Year { get; set; }

        public IRS941CompanyInfo CompanyInformation { get; set; }

        public IRS941Part1 Part1 { get; set; }

        public IRS941Part3 Part3 { get; set; }

        // Worksheet 1 of the 2022 form (the sick and family leave credits).
        public decimal Worksheet1StepOne1C { get; set; }
        /// <summary>
        /// Worksheet amounts are stored as given. No step is computed from another in this type.
        /// </summary>
        public decimal Worksheet1StepOne1D { get; set; }
        public decimal Worksheet1StepOne1E { get; set; }
        public decimal Worksheet1StepOne1F { get; set; }
        public decimal Worksheet1StepOne1G { get; set; }
        public decimal Worksheet1StepOne1H { get; set; }
        public decimal Worksheet1StepOne1J { get; set; }
        public decimal Worksheet1StepOne1Ji { get; set; }
        public decimal Worksheet1StepOne1K { get; set; }
        public decimal Worksheet1StepOne1L { get; set; }
        public decimal Worksheet1StepTwo2Ai { get; set; }
        public decimal Worksheet1StepTwo2Aii { get; set; }
        public decimal Worksheet1StepTwo2Aiii { get; set; }
        public decimal Worksheet1StepTwo2C { get; set; }
        public decimal Worksheet1StepTwo2D { get; set; }
        public decimal Worksheet1StepTwo2Ei { get; set; }
        public decimal Worksheet1StepTwo2Eii { get; set; }
        public decimal Worksheet1StepTwo2Eiii { get; set; }
        public decimal Worksheet1StepTwo2G { get; set; }
        public decimal Worksheet1StepTwo2H { get; set; }
        public decimal Worksheet1StepTwo2I { get; set; }
        public decimal Worksheet1StepTwo2J { get; set; }
        public decimal Worksheet1StepTwo2K { get; set; }

        /// <summary>
        /// Null until assigned. IRS941ScheduleB.Initialize can build one for a quarter from its
        /// first month.
        /// </summary>
        public IRS941ScheduleB ScheduleB { get; set; }
    }
}
