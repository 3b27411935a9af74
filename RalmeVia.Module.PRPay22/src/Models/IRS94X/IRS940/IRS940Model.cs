/*
 * Top-level 940 return record that ties a company and year to its company information, form values
 * and amendment history, with flags for submission state. The constructor creates
 * CompanyInformation and Form, so both are non-null on a new instance. History stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS940
{
    public class IRS940Model
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }
        public string SubmittedStatus { get; set; }
        public bool ManuallySubmitted { get; set; }
        public bool IsAmended { get; set; }
        public string AmendedBy { get; set; }
        public string Amends { get; set; }

        public bool HasSuccessorEmployer { get; set; }
        public bool HasNoPaymentsThisYear { get; set; }
        public bool IsFinal { get; set; }
        public bool Submitted { get; set; }
        public bool Recalculate { get; set; }

        public IRS940CompanyInfoModel CompanyInformation { get; set; }
        public IRS940FormModel Form { get; set; }
        public List<IRS940XListModel> History { get; set; }

        public IRS940Model()
        {
            this.CompanyInformation = new IRS940CompanyInfoModel();
            this.Form = new IRS940FormModel();
        }
    }
}
