/*
 * Top-level 940 return record with identity, year, submission and amendment state, and flags. It
 * also holds the company information, form and history; the constructor creates the company
 * information and form, so both are non-null on a new instance.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS940Model
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; } = 0;
        public string SubmittedStatus { get; set; }
        public bool ManuallySubmitted { get; set; } = false;
        public bool IsAmended { get; set; } = false;
        public string AmendedBy { get; set; }
        public string Amends { get; set; }
        public bool HasSuccessorEmployer { get; set; } = false;
        public bool HasNoPaymentsThisYear { get; set; } = false;
        public bool IsFinal { get; set; } = false;
        public bool Submitted { get; set; } = false;
        public bool Recalculate { get; set; } = false;
        public IRS940CompanyInfoModel CompanyInformation { get; set; }
        public IRS940FormModel Form { get; set; }
        /// <summary>
        /// History is not created by the constructor and starts null.
        /// </summary>
        public List<IRS940XListModel> History { get; set; }
        public IRS940Model()
        {
            CompanyInformation = new IRS940CompanyInfoModel();
            Form = new IRS940FormModel();
        }
    }
}
