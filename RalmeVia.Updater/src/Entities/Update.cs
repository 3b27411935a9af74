/*
 * One version-to-version update as a list of file changes; the constructor starts Changes as an
 * empty list.
 */
using System.Collections.Generic;

namespace RalmeVia.Updater.Entities
{
    public class Update
    {
        public Update()
        {
            Changes = new List<FileChange>();
        }

        public string FromVersion { get; set; }
        public string ToVersion { get; set; }
        public List<FileChange> Changes { get; set; }
    }
}
