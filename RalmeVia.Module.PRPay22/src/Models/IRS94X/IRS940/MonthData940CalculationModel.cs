/*
 * One month of the 940 calculation grid: a name, a position number, a year total and decimal
 * arrays, three of which IRS940CalculationModel.Initialize sizes to one element per day.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS940
{
    public class MonthData940CalculationModel
    {
        public decimal TotalYear { get; set; }
        public String Name { get; set; }
        public decimal[] TotalPayments { get; set; }
        public decimal[] PaymentsExemptFromFUTA { get; set; }
        public decimal[] PaymentsInExcessOf7000 { get; set; }
        public decimal[] TotalMonth { get; set; }
        public int Number { get; set; }
    }
}
