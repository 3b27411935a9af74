/*
 * Holds the version and update type returned by the command center's latestVersion endpoint,
 * filled in by RestSharp deserialization.
 */
using System;

namespace RalmeVia.Updater
{
    public class LatestVersionResponse
    {
        public string Version { get; set; }
        public string UpdateType { get; set; }
    }
}
