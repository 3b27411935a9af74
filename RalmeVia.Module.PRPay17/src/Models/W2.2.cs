/*
 * Plain data carriers for PIN registration, import templates, template preview location and
 * replication server settings; they hold values only and contain no logic.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Every field is text, including Ein, Phone and SignatureSsn, so leading zeros in these values
    /// are kept.
    /// </summary>
    public class PinRegistrationModel
    {
        public String Ein { get; set; }
        public String Company { get; set; }
        public AddressModel Address { get; set; }
        public String Contact { get; set; }
        public String Title { get; set; }
        public String Phone { get; set; }
        public String PreparerEfin { get; set; }
        public String SignatureName { get; set; }
        public String SignatureSsn { get; set; }
        public String EmailMain { get; set; }
        public String EmailSecond { get; set; }
    }

    /// <summary>
    /// Only Name and Type are required, by TemplateModelValidator; every other field may be left
    /// null.
    /// </summary>
    public class TemplateModel
    {

        public String Id { get; set; }
        public String Name { get; set; }
        public String Type { get; set; }
        public String Wages { get; set; }
        public String Commissions { get; set; }
        public String Allowances { get; set; }
        public String Tips { get; set; }
        public String N401K { get; set; }
        public String OtherRetirement { get; set; }
        public String Reimbursements { get; set; }
        public String Cafeteria { get; set; }
        public String CODA { get; set; }
        public String Law324 { get; set; }
        public String Withholding { get; set; }
        public String SocialSecurity { get; set; }
        public String Medicare { get; set; }
        public String MedicarePlus { get; set; }
        public String Disability { get; set; }
        public String Chauffeur { get; set; }
        public String OtherDeductions { get; set; }
    }
    public class TemplatePreviewLocationModel
    {
        public string Location { get; set; }
    }
    /// <summary>
    /// ReplicationServerModelValidator checks this model: IPAddress must be non-empty and Port must
    /// be greater than zero.
    /// </summary>
    public class ReplicationServerModel
    {
        public String IPAddress { get; set; }
        public Int32 Port { get; set; }
    }
}
