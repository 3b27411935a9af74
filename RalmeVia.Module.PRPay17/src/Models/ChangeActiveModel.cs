/*
 * Carries a single string Id as the payload of a change-active request.
 */
namespace RalmeVia.Module.PRPay17.Models
{
	public class ChangeActiveModel
	{
		public string Id { get; set; }
	}
}
