/*
 * One update entry: its id, application, version and release notes, all as strings.
 */
namespace RalmeVia.Server.Core.Models
{
    public class UpdateModel
    {
        public string Id { get; set; }

        public string Application { get; set; }

        public string Version { get; set; }

        public string ReleaseNotes { get; set; }
    }
}
