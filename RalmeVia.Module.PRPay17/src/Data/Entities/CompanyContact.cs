/*
 * Holds one company contact as plain data: name parts, phones, email, web address, an IRS signer
 * flag with its PIN, an inactive flag and a creation value kept as a string, with no behavior of
 * its own.
 */
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Logic.ErrorResolvers;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class CompanyContact
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string MainPhone { get; set; }
        /// <summary>
        /// CompleteName is stored on its own; nothing here builds it from the name parts or keeps
        /// it in step with them.
        /// </summary>
        public string CompleteName { get; set; }
        public string Title { get; set; }
        public bool IsDefaultContact { get; set; }
        public bool IsIRSAuthorizedSigner { get; set; }
        public string IRSPIN { get; set; }
        public string MobilePhone { get; set; }
        public string WorkPhone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WebAddress { get; set; }
        public bool IsInactive { get; set; }
        public string CreatedOn { get; set; }
    }
}
