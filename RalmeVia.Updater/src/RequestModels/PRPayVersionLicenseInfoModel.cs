/*
 * Request model wrapping a list of PRPayVersionLicenseInfo entries named Modules.
 */
using System.Collections.Generic;

namespace RalmeVia.Updater.RequestModels
{
    public class PRPayVersionLicenseInfoModel
    {
        public List<PRPayVersionLicenseInfo> Modules { get; set; }
    }
}
