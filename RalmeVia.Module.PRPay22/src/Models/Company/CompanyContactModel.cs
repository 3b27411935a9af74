/*
 * Data shapes for company contacts: a typed contact value pair, and a full contact record with
 * name parts, phone numbers, IRS signer details and status. The contact record is reused as the
 * single Contact of Hacienda499R1BCompanyInfoModel and as the items of CompanyEditModel.Contacts.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Company
{
	public class CompanyContactInfoModel
	{
		public int TypeId { get; set; }
		public string Value { get; set; }
	}

	public class CompanyContactModel
	{
		public string Id { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public string SecondLastName { get; set; }
		public string MainPhone { get; set; }
		public string CompleteName { get; set; }
		public string Title { get; set; }
		public bool IsDefaultContact { get; set; }
		public bool IsIRSAuthorizedSigner { get; set; }
		public string IRSPIN { get; set; }
		public string MobilePhone { get; set; }
		public string Fax { get; set; }
		public string WorkPhone { get; set; }
		public string Email { get; set; }
		public string WebAddress { get; set; }
		public bool IsInactive { get; set; }
		public DateTime CreatedOn { get; set; }
	}
}
