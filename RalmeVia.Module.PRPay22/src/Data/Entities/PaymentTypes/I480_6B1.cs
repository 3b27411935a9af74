/*
 * Groups the three parts of I480_6B1 under one root class, which derives from RavenEntity and is
 * the only class among these payment types with a base class. The root constructor creates Part1,
 * Part2 and Part3, and each part's constructor creates its own nested objects, so a new root has
 * no null parts or nested amounts. Part1 repeats the category names of I480_6BAmountPaid as
 * TypeOfIncome blocks. Part2 has the same monthly layout as I480_30Part2. Part3 holds
 * broker-dealer details with an itemized withholding list. CompanyId, TotalCount and ContractorsId
 * are not set by the constructor and start null.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Models.I480;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6B1 : RavenEntity
    {
        public I480_6B1()
        {
            Part1 = new I480_6B1Part1();
            Part2 = new I480_6B1Part2();
            Part3 = new I480_6B1Part3();
        }

        public string CompanyId { get; set; }
        /// <summary>
        /// TotalCount is a string, not a number, so a count stored here has to be formatted on
        /// write and parsed on read.
        /// </summary>
        public string TotalCount { get; set; }
        public I480_6B1Part1 Part1 { get; set; }
        public I480_6B1Part2 Part2 { get; set; }
        public I480_6B1Part3 Part3 { get; set; }
        /// <summary>
        /// The constructor does not create this array, so it is null until assigned, and code that
        /// enumerates it must check for null first.
        /// </summary>
        public string[] ContractorsId { get; set; }
    }

    public class I480_6B1Part1
    {
        public I480_6B1Part1()
        {
            PaymentsJudicial = new TypeOfIncome();
            DividendsSubjectPreferentialRateSpecialAct = new TypeOfIncome();
            DividendsWithhold15 = new TypeOfIncome();
            CompensationPaidSport = new TypeOfIncome();
            InterestSection04 = new TypeOfIncome();
            InterestSection05B = new TypeOfIncome();
            DividendsIndustrial = new TypeOfIncome();
            DividendsAct142017 = new TypeOfIncome();
            OtherPayments = new TypeOfIncome();
            Total = new TypeOfIncome();
        }

        /// <summary>
        /// Matches the flag of the same name on I480_30Part1, but it is a separate value with no
        /// link to it in code.
        /// </summary>
        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncome PaymentsJudicial { get; set; }
        public TypeOfIncome DividendsSubjectPreferentialRateSpecialAct { get; set; }
        public TypeOfIncome DividendsWithhold15 { get; set; }
        public TypeOfIncome CompensationPaidSport { get; set; }
        public TypeOfIncome InterestSection04 { get; set; }
        public TypeOfIncome InterestSection05B { get; set; }
        public TypeOfIncome DividendsIndustrial { get; set; }
        public TypeOfIncome DividendsAct142017 { get; set; }
        public TypeOfIncome OtherPayments { get; set; }
        public TypeOfIncome Total { get; set; }
    }

    public class I480_6B1Part2
    {
        public I480_6B1Part2()
        {
            January = new MonthAmount();
            February = new MonthAmount();
            March = new MonthAmount();
            April = new MonthAmount();
            May = new MonthAmount();
            June = new MonthAmount();
            July = new MonthAmount();
            August = new MonthAmount();
            September = new MonthAmount();
            October = new MonthAmount();
            November = new MonthAmount();
            December = new MonthAmount();
            Total = new MonthAmount();
            Dividends106213 = new TypeOfIncome();
            DividendsTotals = new TypeOfIncome();
        }

        public MonthAmount January { get; set; }
        public MonthAmount February { get; set; }
        public MonthAmount March { get; set; }
        public MonthAmount April { get; set; }
        public MonthAmount May { get; set; }
        public MonthAmount June { get; set; }
        public MonthAmount July { get; set; }
        public MonthAmount August { get; set; }
        public MonthAmount September { get; set; }
        public MonthAmount October { get; set; }
        public MonthAmount November { get; set; }
        public MonthAmount December { get; set; }
        public MonthAmount Total { get; set; }
        public TypeOfIncome Dividends106213 { get; set; }
        public TypeOfIncome DividendsTotals { get; set; }
    }

    public class I480_6B1Part3
    {
        public I480_6B1Part3()
        {
            // Same layout as I480_30Part3, except that the list holds
            // I4806B1Part3ItemizedTaxWithheld items. The list starts empty and Total is created
            // here.
            Total = new TypeOfIncomeModel();
            ItemizedTaxWithheld = new List<I4806B1Part3ItemizedTaxWithheld>();
        }

        public string BrokerDealerName { get; set; }
        public string Ein { get; set; }
        public List<I4806B1Part3ItemizedTaxWithheld> ItemizedTaxWithheld { get; set; }
        public TypeOfIncomeModel Total { get; set; }
    }
}
