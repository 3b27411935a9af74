/*
 * Request body bound by the download route, carrying the URL to fetch.
 */
namespace RalmeVia.Updater.RequestModels
{
    public class DownloadModel
    {
        public string DownloadUrl { get; set; }
    }
}
