/*
 * Result status of an update check; the enum declares no named values.
 */
namespace RalmeVia.Updater.Entities
{
    public enum CheckForUpdatesResultStatus
    {
    }
}
