/*
 * Company identity, address, and preparer and contact ids carried on an IRS941X; the IRS941
 * overload fills only the first four members.
 */
using RalmeVia.Data;


namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS941XCompanyInfo
    {
        public string Id { get; set; }
        public string Ein { get; set; }
        public string Name { get; set; }
        public Address PostalAddress { get; set; }
        public string PreparerId { get; set; }
        public string IrsAuthorizedContactId { get; set; }
        public bool PrintDateOnForms { get; set; }
    }
}
