/*
 * Plain data holder for a quarter number with company and ein strings.
 */
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
	public class DetailParameters
	{
		public int quarter
		{
			get; set;
		}

		public string company
		{
			get; set;
		}

		public string ein
		{
			get; set;
		}
	}
}
