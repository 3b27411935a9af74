/*
 * Lists one stored 943-X record with its year, submission state and amended id.
 */
using RalmeVia.Data.ToNano.SysFileSchemas;
using RalmeVia.DomainModel.VerticalApplication.PR;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.State;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.EFile.VMHelpers;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS943XListModel
    {
        public string Id { get; set; }
        public string AmendedId { get; set; }
        public bool Submitted { get; set; }
        /// <summary>
        /// True only when AmendedId is non-empty and, lowercased, contains 943x; e.g. "R-943X-7"
        /// gives true, while null or "" gives false.
        /// </summary>
        public bool Amending943X
        {
            get
            {
                if (string.IsNullOrEmpty(AmendedId))
                    return false;
                return AmendedId.ToLower().Contains("943x");
            }
        }
        public int Year { get; set; }
    }
}
