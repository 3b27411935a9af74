/*
 * Carries a year of MonthDataModel entries for Hacienda 499R1B part 3, with a selected month, a
 * month total, and ForceRecalc and IsLocked flags; nothing here computes MonthTotal.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Hacienda499R1BPart3Model
    {
        public Hacienda499R1BPart3Model() {
            SelectedMonth = 0;
        }
        public int Year { get; set; }
        public MonthDataModel[] Months { get; set; }
        public bool ForceRecalc { get; set; }
        public bool IsLocked { get; set; }
        public decimal MonthTotal { get; set; }
        public int SelectedMonth { get; set; }
    }
}
