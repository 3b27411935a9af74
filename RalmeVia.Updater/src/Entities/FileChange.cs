/*
 * One file entry of an update: path, change kind, encoded contents.
 */
namespace RalmeVia.Updater.Entities
{
    public class FileChange
    {
        public string File { get; set; }
        public ChangeType Change { get; set; }
        public string Data { get; set; }
    }
}
