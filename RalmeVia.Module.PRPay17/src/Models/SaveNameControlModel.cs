/*
 * Carries one NameControl string; with no access modifier, the class is internal.
 */
namespace RalmeVia.Module.PRPay17.Models {
	class SaveNameControlModel {
		public string NameControl { get; set; }
	}
}
