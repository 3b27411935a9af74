/*
 * List entry for a 944-X filing.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944XListModel
    {
        public string Id { get; set; }

        public string AmendedId { get; set; }

        public bool Submitted { get; set; }

        /// <summary>
        /// True only when AmendedId contains '944x' in any letter case; for example, 'A-944X-1'
        /// gives true, while null or empty gives false.
        /// </summary>
        public bool Amending944X
        {
            get
            {
                return string.IsNullOrEmpty(AmendedId) ? false : AmendedId.ToLower().Contains("944x");
            }
        }

        public int Quarter { get; set; }
        public Int32 Year { get; set; }
    }
}
