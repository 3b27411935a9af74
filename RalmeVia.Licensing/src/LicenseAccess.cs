/*
 * Provides one lazily created, process-wide instance that the install and uninstall handlers lock
 * on, so their license changes run one at a time.
 */
using System;

namespace RalmeVia.Licensing
{
    public sealed class LicenseAccess
    {
        private static readonly Lazy<LicenseAccess> lazy =
            new Lazy<LicenseAccess>(() => new LicenseAccess());

        public static LicenseAccess Instance { get { return lazy.Value; } }

        private LicenseAccess()
        {
        }
    }
}
