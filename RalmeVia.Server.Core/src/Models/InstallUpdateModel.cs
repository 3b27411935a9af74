/*
 * Carries the identifier of one update chosen for installation.
 */
namespace RalmeVia.Server.Core.Models
{
    public class InstallUpdateModel
    {
        public string UpdateId { get; set; }
    }
}
