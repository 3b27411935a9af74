/*
 * Update type returned as a free-form string, not an enum.
 */
namespace BrataLorServer.Models.V1.Responses.License
{
	public class LicenseUpdateTypeResponse
	{
		public string UpdateType { get; set; }
	}
}
