/*
 * A list of license key strings, null until a caller assigns one.
 */
using System.Collections.Generic;

namespace BrataLorServer.Models.V1.Responses.License
{
	public class LicenseGetSimilarLicensesResponse
	{
		public List<string> Licenses { get; set; }
	}
}
