/*
 * Month-level amount shapes in pairs: decimal models alongside string view models with matching
 * member names such as AmountPaid or Total. MonthDataModel and MonthDataViewModel are the month
 * entries of the Hacienda499R1B part 3 models, and MonthDataCalcModel pairs each taxable wage or
 * tip amount array with a companion percent array. No array is created here, so each is null until
 * set.
 */
namespace RalmeVia.Module.PRPay22.Models.Month
{
	public class MonthAmountModel
	{
		public decimal AmountPaid { get; set; }
		public decimal TaxWithheld { get; set; }
		public decimal TaxDeposited { get; set; }
		public decimal CreditFromPreviousYear { get; set; }
		/// <summary>
		/// Difference, ToBePaid and ToBeCredited are stored values; nothing here derives them from
		/// the other amounts.
		/// </summary>
		public decimal Difference { get; set; }
		public decimal ToBePaid { get; set; }
		public decimal ToBeCredited { get; set; } 
	}

	public class MonthAmountViewModel
	{
		public string AmountPaid { get; set; }
		public string TaxWithheld { get; set; }
		public string TaxDeposited { get; set; }
		public string CreditFromPreviousYear { get; set; }
		public string Difference { get; set; }
		public string ToBePaid { get; set; }
		public string ToBeCredited { get; set; } 
	}

	public class MonthDataResultModel
	{
		public string Total { get; set; }
		public string Name { get; set; }
		public string[] Amounts { get; set; }
		public int Number { get; set; }
	}

	public class MonthDataCalcModel
	{
		public decimal Total { get; set; }
		public string Name { get; set; }
		public decimal[] TaxableSsnWagesAmounts { get; set; }
		public decimal[] TaxableSsnWagesAmountsPercent { get; set; }
		public decimal[] TaxableSSTipsAmounts { get; set; }
		public decimal[] TaxableSSTipsAmountsPercent { get; set; }
		public decimal[] TaxableMedicareWagesTipsAmounts { get; set; }
		public decimal[] TaxableMedicareWagesTipsAmountsPercent { get; set; }
		public decimal[] TaxableAdditionalMedicareWagesTipsAmounts { get; set; }
		public decimal[] TaxableAdditionalMedicareWagesTipsAmountsPercent { get; set; }
		public decimal[] TotalPercent { get; set; }
		public int Number { get; set; }
	}

	public class MonthDataModel
	{
		public decimal Total { get; set; }
		public string Name { get; set; }
		public decimal[] Amounts { get; set; }
		public int Number { get; set; }
	}

	public class MonthDataViewModel
	{
		public string Total { get; set; }
		public string Name { get; set; }
		public string[] Amounts { get; set; }
		public int Number { get; set; }
	}
}
