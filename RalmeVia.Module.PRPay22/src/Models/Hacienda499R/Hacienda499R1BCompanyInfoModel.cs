/*
 * Company information block used as the CompanyInformation of the Hacienda499R1B models, holding
 * company identity, final and temporary closing dates, postal address, quarterly PR treasury
 * details, a contact and the chosen preparer. The constructor pre-builds the treasury info, postal
 * address and contact so they are not null on a fresh instance, while Preparers is left unset.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.Hacienda499R
{
	public class Hacienda499R1BCompanyInfoModel
	{
		#region Properties

		public bool ChangeToDefaultCompanyInformation { get; set; }
		public bool HasDifferentCompanyInformation { get; set; }
		public bool FinalReturn { get; set; }
		public bool Temporarily { get; set; }
		public string CompanyName { get; set; }
		public string EIN { get; set; }
		public string CommercialName { get; set; }
		public int? CompanyTypeId { get; set; }
		public string NAICSCodeId { get; set; }
		/// <summary>
		/// Has no setter and returns the current UTC time on every read, so two reads a moment
		/// apart differ and no value can be stored in it.
		/// </summary>
		public DateTime SystemDateTime { get { return DateTime.UtcNow; } }
		public string FinalReturnFinalDate { get; set; }
		public string TemporarilyFinalDate { get; set; }
		public string TemporarilyEstimatedDate { get; set; }
		public bool AddressChange { get; set; }
		public AddressModel PostalAddress { get; set; }
		public QuarterPRTreasuryDepartmentModel PRTreasuryDepartmentQuarterlyInfo { get; set; }
		public bool PrintDateOnForms { get; set; }
		public string PreparerId { get; set; }
		public List<Data.Entities.Preparer> Preparers { get; set; }
		#endregion Properties

		#region Contructors
		public Hacienda499R1BCompanyInfoModel()
		{
			this.PRTreasuryDepartmentQuarterlyInfo = new QuarterPRTreasuryDepartmentModel();
			this.PostalAddress = new AddressModel();
			this.Contact = new CompanyContactModel();
		}
		#endregion Contructors

		public CompanyContactModel Contact { get; set; }
	
	}
}
