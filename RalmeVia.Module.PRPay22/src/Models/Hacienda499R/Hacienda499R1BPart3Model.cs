/*
 * Part 3 of the Hacienda499R1B form as an array of months with a total and a selected month index.
 * The model version holds decimal month data and the view version string month data; Months stays
 * null until assigned.
 */
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.Hacienda499R
{
	public class Hacienda499R1BPart3Model
	{
		public Hacienda499R1BPart3Model()
		{
			this.SelectedMonth = 0;
		}
		public int Year { get; set; }
		public MonthDataModel[] Months { get; set; }
		public bool ForceRecalc { get; set; }
		public bool IsLocked { get; set; }
		public decimal MonthTotal { get; set; }
		public int SelectedMonth { get; set; }
	}

	public class Hacienda499R1BPart3ViewModel
	{
		public Hacienda499R1BPart3ViewModel()
		{
			this.SelectedMonth = 0;
		}
		public int Year { get; set; }
		public MonthDataViewModel[] Months { get; set; }
		public bool ForceRecalc { get; set; }
		public bool IsLocked { get; set; }
		public decimal MonthTotal { get; set; }
		public int SelectedMonth { get; set; }
	}
}
