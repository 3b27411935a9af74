/*
 * Plain data holder for one coded entry: a group, a decimal rate, English and Spanish text,
 * inactive and deleted flags, a locale key and a selection flag.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
	#region Usings
	#endregion

	public class CodesCFSEModel
	{
		#region Properties
		public string Code { get; set; }
		public string Group { get; set; }
		public decimal Rate { get; set; }
		public string English { get; set; }
		public string Spanish { get; set; }
		public bool IsInactive { get; set; }
		public bool IsDeleted { get; set; }
		public string LocaleKey { get; set; }
		public bool Checked { get; set; }
		#endregion
	}
}
