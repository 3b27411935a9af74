/*
 * The two languages the launcher's labels can be shown in.
 */
namespace RalmeVia.Launcher.locales
{
    public enum AvailableLocales
    {
        English,
        Spanish
    }
}
