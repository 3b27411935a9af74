/*
 * Holds a year of per-day amounts and per-month tax figures for a 943 calculation. Initialize
 * builds twelve month entries whose daily arrays are sized to that year's calendar, so callers can
 * index Amounts by day of month minus one. Each MonthsCalc943Model also stores three wage bases,
 * each with its percentage amount, and offers sums of both groups.
 */
using RalmeVia.Core;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS943CalculationModel
    {
        //IRS943Calculation
        public int Year { get; set; }
        public MonthsCalc943Model[] Months { get; set; }

        public bool IsLocked { get; set; }
        public bool Submitted { get; set; }
        public decimal YearTotal { get; set; }

        /// <summary>
        /// Throws ArgumentOutOfRangeException from the DateTime constructor when _year is outside 1
        /// to 9999. IsLocked, Submitted and YearTotal keep their defaults: false, false and zero.
        /// </summary>
        public static IRS943CalculationModel Initialize(int _year)
        {
            // refdt is January 1, so refdt.AddMonths(k).Month is k + 1 and each array gets that
            // month's day count; in 2024 February gets 29 slots, in 2023 it gets 28.
            DateTime refdt = new DateTime(_year, 1, 1);
            var mdl = new IRS943CalculationModel();

            // Number cycles 0, 1, 2 and restarts each quarter, so it gives the month's position
            // within its quarter, not within the year; April, July and October all carry 0.
            mdl.Months = new MonthsCalc943Model[12]
                      { new MonthsCalc943Model {Number=0, Name="January", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.Month) ] },
                        new MonthsCalc943Model {Number=1, Name="February", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(1).Month) ] },
                        new MonthsCalc943Model {Number=2, Name="March", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(2).Month) ] },
                        new MonthsCalc943Model {Number=0, Name="April", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(3).Month) ] },
                        new MonthsCalc943Model {Number=1, Name="May", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(4).Month) ] },
                        new MonthsCalc943Model {Number=2, Name="June", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(5).Month) ] },
                        new MonthsCalc943Model {Number=0, Name="July", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(6).Month) ] },
                        new MonthsCalc943Model {Number=1, Name="August", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(7).Month) ] },
                        new MonthsCalc943Model {Number=2, Name="September", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(8).Month) ] },
                        new MonthsCalc943Model {Number=0, Name="October", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(9).Month) ] },
                        new MonthsCalc943Model {Number=1, Name="November", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(10).Month) ] },
                        new MonthsCalc943Model {Number=2, Name="December", Amounts=new decimal[DateTime.DaysInMonth(_year, refdt.AddMonths(11).Month)]}
                      };

            mdl.Year = _year;

            return mdl;
        }


    }

    public class MonthsCalc943Model
    {
        public string Name { get; set; }
        public decimal TaxableSsnWagesAmounts { get; set; }

        public decimal TaxableSsnWagesAmountsPercent { get; set; }
        public decimal TaxableMedicareWagesAmounts { get; set; }
        public decimal TaxableMedicareWagesAmountsPercent { get; set; }
        public decimal TaxableAdditionalMedicareWagesAmounts { get; set; }
        public decimal TaxableAdditionalMedicareWagesAmountsPercent { get; set; }

        /// <summary>
        /// Adds the three taxable wage bases; e.g. 1000 + 1000 + 200 gives 2200. Total and Amounts
        /// are not included.
        /// </summary>
        public decimal SumAllTaxable()
        {
            return TaxableSsnWagesAmounts + TaxableMedicareWagesAmounts + TaxableAdditionalMedicareWagesAmounts;
        }

        /// <summary>
        /// Adds the three percentage amounts in the same way; e.g. 10 + 5 + 1 gives 16.
        /// </summary>
        public decimal SumAllPercents()
        {
            return TaxableSsnWagesAmountsPercent + TaxableMedicareWagesAmountsPercent + TaxableAdditionalMedicareWagesAmountsPercent;
        }

        public decimal Total { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Holds one decimal per day of the month, sized by Initialize; entries start at zero.
        /// </summary>
        public decimal[] Amounts { get; set; }
    }

}
