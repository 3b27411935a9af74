/*
 * Holds the per-application license state that a License record stores as JSON. Setting Status
 * also resets the detail objects that do not fit the new state, so the order in which properties
 * are assigned matters.
 */
using RalmeVia.Licensing.Data.Enums;
using Raven.Imports.Newtonsoft.Json;
using Raven.Imports.Newtonsoft.Json.Converters;

namespace RalmeVia.Licensing.Data.Entities
{
    public class ApplicationData
    {
        private LicenseStatus _status;

        public string Application { get; set; }

        /// <summary>
        /// Serialized as the enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public LicenseStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;

                // Demo, DemoExpired and LicensedRetired replace both LicensedData and UnlockData
                // with empty objects. RequestUnlock replaces only UnlockData, and the licensed
                // states keep everything. Assigning Status after those properties discards their
                // values in the reset cases.
                switch(_status)
                {
                    case LicenseStatus.Demo:
                    case LicenseStatus.DemoExpired:
                    case LicenseStatus.LicensedRetired:
                        {
                            LicensedData = new LicensedData();
                            UnlockData = new UnlockData();
                        }
                        break;

                    case LicenseStatus.RequestUnlock:
                        UnlockData = new UnlockData();
                        break;

                    case LicenseStatus.Licensed:
                    case LicenseStatus.LicensedNoValidated:
                    case LicenseStatus.LicensedNoValidatedWithPrinting:
                        break;
                }
            }
        }

        public LicensedData LicensedData { get; set; }
        public DemoData DemoData { get; set; }
        public UnlockData UnlockData { get; set; }
        public string LastValidationMessage { get; set; }

        public ApplicationData()
        {
            LicensedData = new LicensedData();
            DemoData = new DemoData();
            UnlockData = new UnlockData();
        }
    }
}
