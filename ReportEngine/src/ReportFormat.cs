/*
 * Output formats for rendering; each member's name is passed as the render format string.
 */
namespace ReportEngine
{
    public enum ReportFormat
    {
        Pdf,
        Excel
    }
}
