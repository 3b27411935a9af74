/*
 * Defines the company data shapes: a slim summary row, a create form, an edit form, IRS-facing
 * company information and two one-field request bodies. CompanyNewModel and CompanyEditModel share
 * most fields, and both constructors pre-build their nested sections, so a caller can set deep
 * fields such as QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance on a fresh instance
 * without creating parents first. The edit shape adds the identity, lock status, inactive flag,
 * helper flag and creation time that the create shape lacks. In both, the payer type travels in
 * JSON as its enum member name.
 */
namespace RalmeVia.Module.PRPay22.Models.Company
{
	using System;
	using System.Collections.Generic;

	using Data.Entities;
	using Data.Enums;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;

	/// <summary>
	/// IsSameAddress is only a flag; nothing in this class copies IRSAddress into PostalAddress or
	/// the other way.
	/// </summary>
	public class CompanyInformationModel
	{
		public string CommercialName { get; set; }
		public string CompanyName { get; set; }
		public string ControlName { get; set; }
		public string EIN { get; set; }
		public string Email { get; set; }
		public AddressModel IRSAddress { get; set; }
		public AuthorizedIRSSignerModel IRSAuthorized { get; set; }
		public bool IsSameAddress { get; set; }
		public string Phone { get; set; }
		public AddressModel PostalAddress { get; set; }
	}

	public class ChangeActiveModel
	{
		public string Id { get; set; }
	}

	public class QuarterUnlockModel
	{
		public string Reason { get; set; }
	}

	/// <summary>
	/// Slim company summary; ImportInfoModel collects these in its Companies list.
	/// </summary>
	public class CompanyModel
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string EIN { get; set; }
		public bool IsInactive { get; set; }
	}

	public class CompanyEditModel
	{
		/// <summary>
		/// Pre-builds the nested sections so an edit form can be filled field by field without null
		/// checks; Contacts starts as an empty list.
		/// </summary>
		public CompanyEditModel()
		{
			// BusinessUnits starts with one blank unit, so its count is 1, not 0, before any data
			// is set.
			this.BusinessUnits = new List<CompanyBusinessUnitModel>
			{
				new CompanyBusinessUnitModel()
			};
			this.Contacts = new List<CompanyContactModel>();
			// The labor department section gets all three of its sub-models, so the whole
			// quarterly tree exists down to ChauffeurInsurance.
			this.QuarterlyInformation = new QuarterlyInformationModel
			{
				IRSDepartment = new QuarterIRSDepartmentModel(),
				PRTreasuryDepartment = new QuarterPRTreasuryDepartmentModel(),
				PRLaborDepartment = new QuarterPRLaborDepartmentModel
				{
					AgricultureUnemploymentDisability = new QuarterAgricultureUnemploymentDisabilityModel(),
					ChauffeurInsurance = new QuarterChauffeurInsuranceModel(),
					RegularUnemploymentDisability = new QuarterRegularUnemploymentDisabilityModel()
				}
			};
			this.AnnualInformation = new AnnualInformationModel
			{
				IRSDepartment = new AnnualIRSDepartmentModel(),
				PRTreasuryDepartment = new AnnualPRTreasuryDepartmentModel()
			};
			// Only Payroll is created here; ReportsOverview is not set by this constructor, unlike
			// in CompanyNewModel.
			this.Preferences = new CompanyPreferencesModel
			{
				Payroll = new CompanyPayrollModel()
			};
			this.PostalAddress = new AddressModel();
			this.PhysicalAddress = new AddressModel();
		}

		public string Id { get; set; }
		public string Name { get; set; }
		public string CommercialName { get; set; }
		public string EIN { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public string SecondLastName { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string Web { get; set; }
		/// <summary>
		/// Classification ids are nullable, so an unselected choice stays null instead of 0.
		/// </summary>
		public int? CompanyTypeId { get; set; }
		public int? EntityTypeId { get; set; }
		public int? JurisdictionTypeId { get; set; }
		public int? ProfitTypeId { get; set; }
		public int? GovernmentTypeId { get; set; }
		public int? IndustrialCodeId { get; set; }
		public int? NAICSCodeId { get; set; }
		public int? MunicipalCodeId { get; set; }
		public IList<CompanyBusinessUnitModel> BusinessUnits { get; set; }
		public string Notes { get; set; }
		public IList<CompanyContactModel> Contacts { get; set; }
		public QuarterlyInformationModel QuarterlyInformation { get; set; }
		public AnnualInformationModel AnnualInformation { get; set; }
		public CompanyPreferencesModel Preferences { get; set; }
		public AddressModel PostalAddress { get; set; }
		public AddressModel PhysicalAddress { get; set; }

		public QuarterlyLockStatus QuarterlyLockStatus { get; set; }

		/// <summary>
		/// StringEnumConverter makes Json.NET write this enum as its member name and read it back
		/// from that name instead of from a number.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public PayerType PayerIdType { get; set; }

		public bool IsInactive { get; set; }

		public bool HelperToolDontShowMessage { get; set; }

		/// <summary>
		/// Non-nullable, so a value never assigned reads as DateTime.MinValue.
		/// </summary>
		public DateTime CreatedOn { get; set; }
	}

	/// <summary>
	/// Create-form counterpart of CompanyEditModel with no Id, lock status, inactive flag, helper
	/// flag or creation time.
	/// </summary>
	public class CompanyNewModel
	{
		/// <summary>
		/// Builds the same nested sections as CompanyEditModel's constructor and also creates
		/// Preferences.ReportsOverview.
		/// </summary>
		public CompanyNewModel()
		{
			this.BusinessUnits = new List<CompanyBusinessUnitModel>
			{
				new CompanyBusinessUnitModel()
			};
			this.Contacts = new List<CompanyContactModel>();
			this.QuarterlyInformation = new QuarterlyInformationModel
			{
				IRSDepartment = new QuarterIRSDepartmentModel(),
				PRTreasuryDepartment = new QuarterPRTreasuryDepartmentModel(),
				PRLaborDepartment = new QuarterPRLaborDepartmentModel
				{
					AgricultureUnemploymentDisability = new QuarterAgricultureUnemploymentDisabilityModel(),
					ChauffeurInsurance = new QuarterChauffeurInsuranceModel(),
					RegularUnemploymentDisability = new QuarterRegularUnemploymentDisabilityModel()
				}
			};
			this.AnnualInformation = new AnnualInformationModel
			{
				IRSDepartment = new AnnualIRSDepartmentModel(),
				PRTreasuryDepartment = new AnnualPRTreasuryDepartmentModel()
			};
			this.Preferences = new CompanyPreferencesModel
			{
				Payroll = new CompanyPayrollModel(),
				ReportsOverview = new ReportsOverviewPreferences()
			};
			this.PostalAddress = new AddressModel();
			this.PhysicalAddress = new AddressModel();
		}

		public string Name { get; set; }
		public string CommercialName { get; set; }
		public string EIN { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public string SecondLastName { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string Web { get; set; }
		public int? CompanyTypeId { get; set; }
		public int? EntityTypeId { get; set; }
		public int? JurisdictionTypeId { get; set; }
		public int? ProfitTypeId { get; set; }
		public int? GovernmentTypeId { get; set; }
		public int? IndustrialCodeId { get; set; }
		public int? NAICSCodeId { get; set; }
		public int? MunicipalCodeId { get; set; }
		public IList<CompanyBusinessUnitModel> BusinessUnits { get; set; }
		public string Notes { get; set; }
		public IList<CompanyContactModel> Contacts { get; set; }
		public QuarterlyInformationModel QuarterlyInformation { get; set; }
		public AnnualInformationModel AnnualInformation { get; set; }
		public CompanyPreferencesModel Preferences { get; set; }
		public AddressModel PostalAddress { get; set; }
		public AddressModel PhysicalAddress { get; set; }

		/// <summary>
		/// Same enum-as-name JSON handling as in CompanyEditModel.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public PayerType PayerIdType { get; set; }
	}
}
