/*
 * Employee data shapes for create and edit forms, with nested chauffeur and W2PR detail. Chauffeur
 * and W2PR date fields are exposed as strings but stored as nullable DateTime: setters parse the
 * text and getters format it back as yyyy-MM-dd, so any parsable input comes out normalized. Both
 * form constructors mark the employee regular, give the chauffeur detail a TypeId of 0 and
 * pre-build the W2PR section and both addresses, so those sub-objects are not null on a fresh
 * instance.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Employee
{
	public class EmployeeCategoryCFSEModel
	{
		public int Id { get; set; }
		public string Code { get; set; }
		public string Description { get; set; }
	}

	public class EmployeeNewModel
	{
		public EmployeeNewModel()
		{
			// IsRegular starts true while the other employee type flags keep their false default.
			this.IsRegular = true;
			// TypeId starts at 0 rather than null, so a new employee carries a chauffeur type
			// value even when IsChauffeur is false.
			this.Chauffeur = new EmployeeChauffeurModel { TypeId = 0 };
			this.W2PR = new EmployeeW2PRModel();
			this.PostalAddress = new AddressModel();
			this.PhysicalAddress = new AddressModel();
		}

		#region General Information
		public string SSN { get; set; }
		public string EmployeeNo { get; set; }
		public bool IsRegular { get; set; }
		public bool IsAgricultural { get; set; }
		public bool IsHousehold { get; set; }
		public bool IsShareholder { get; set; }
		public bool IsChauffeur { get; set; }
		public string Location { get; set; }
		public int? CategoryCFSEId { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public string SecondLastName { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		/// <summary>
		/// Unlike the chauffeur and W2PR dates, kept as raw text with no parsing or normalization.
		/// </summary>
		public string BirthDate { get; set; }
		#endregion General Information

		#region Chauffeur Info
		public EmployeeChauffeurModel Chauffeur { get; set; }
		#endregion Chauffeur Info

		#region W2PR
		public EmployeeW2PRModel W2PR { get; set; }
		#endregion W2PR

		#region Adress
		public AddressModel PostalAddress { get; set; }
		public AddressModel PhysicalAddress { get; set; }
		#endregion Adress

		#region 22
		public bool NewEmployeeAct4 { get; set; }
		#endregion

		#region Joined
		public string CompanyId { get; set; }
		#endregion
	}

	public class EmployeeChauffeurModel
	{
		#region Properties
		public int? TypeId { get; set; }
		public string LicenseNo { get; set; }
		public string Marbete { get; set; }
		/// <summary>
		/// Backing value for PaidSticker; only the string form is public.
		/// </summary>
		private DateTime? _paidSticker;
		public string PaidSticker
		{
			get
			{
				// Example: a stored 15 March 2022 reads back as 2022-03-15, and a null date reads
				// back as null.
				return _paidSticker == null ? null : ((DateTime)_paidSticker).ToString("yyyy-MM-dd");
			}
			set
			{
				// Null or empty text clears the date; any other text goes through
				// Convert.ToDateTime with the current culture, so 03/15/2022 parses under en-US,
				// while whitespace or unparsable text throws FormatException.
				this._paidSticker = String.IsNullOrEmpty(value) ? null : (DateTime?)Convert.ToDateTime(value);
			}
		}
		public string LicensePlate { get; set; }
		/// <summary>
		/// _Date is public and holds the same value that HireDate reads and writes, so setting
		/// either one changes the other.
		/// </summary>
		public DateTime? _Date { get; set; }
		public string HireState { get; set; }
		public bool MedicalInsurance { get; set; }

		public string HireDate
		{
			get
			{
				return _Date == null ? null : ((DateTime)_Date).ToString("yyyy-MM-dd");
			}
			set
			{
				_Date = String.IsNullOrEmpty(value) ? null : (DateTime?)Convert.ToDateTime(value);
			}
		}
		#endregion Properties
	}

	public class EmployeeW2PRModel
	{
		#region Properties
		private DateTime? _startedPension;
		public string StartedPension
		{
			get
			{
				return _startedPension == null ? null : ((DateTime)_startedPension).ToString("yyyy-MM-dd");
			}
			set
			{
				this._startedPension = String.IsNullOrEmpty(value) ? null : (DateTime?)Convert.ToDateTime(value);
			}
		}
		public string ExemptCode { get; set; }
		public string ExemptCodeA { get; set; }
		public string ExemptCodeB { get; set; }
		public bool ServicesRenderedQualifiedPhysicianAct142017 { get; set; }
		public bool ServicesRenderedInAgriculturalLabor { get; set; }
		public bool ServicesRenderedByMinisterOrMemberOfReligiousOrder { get; set; }
		public bool HealthProfessionalsUnderCC2001 { get; set; }
		public bool DirectEmployment { get; set; }
		public string EIN { get; set; }
		/// <summary>
		/// Hours worked are kept as text, not as a number.
		/// </summary>
		public string HoursWorked { get; set; }
		public bool DomesticServices { get; set; }
		public string Others { get; set; }
		public string OthersSelection { get; set; }
		public decimal PensionAmount { get; set; }
		public bool HasPartialWages { get; set; }
		#endregion Properties
	}

	/// <summary>
	/// Edit counterpart of EmployeeNewModel, adding Id, an inactive flag, a creation time and
	/// IsValidAge to the same fields.
	/// </summary>
	public class EmployeeEditModel
	{
		/// <summary>
		/// Same defaults as EmployeeNewModel's constructor, so an edit form built without loaded
		/// data looks like a new regular employee.
		/// </summary>
		public EmployeeEditModel()
		{
			this.IsRegular = true;
			this.Chauffeur = new EmployeeChauffeurModel { TypeId = 0 };
			this.W2PR = new EmployeeW2PRModel();
			this.PostalAddress = new AddressModel();
			this.PhysicalAddress = new AddressModel();
		}

		#region General Information
		public string Id { get; set; }
		public string SSN { get; set; }
		public string EmployeeNo { get; set; }
		public bool IsRegular { get; set; }
		public bool IsAgricultural { get; set; }
		public bool IsHousehold { get; set; }
		public bool IsShareholder { get; set; }
		public bool IsChauffeur { get; set; }
		public string Location { get; set; }
		public int? CategoryCFSEId { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public string SecondLastName { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string BirthDate { get; set; }
		#endregion

		#region Chauffeur Info
		public EmployeeChauffeurModel Chauffeur { get; set; }
		#endregion

		#region W2PR
		public EmployeeW2PRModel W2PR { get; set; }
		#endregion

		#region Adress
		public AddressModel PostalAddress { get; set; }
		public AddressModel PhysicalAddress { get; set; }
		#endregion

		#region
		public string CompanyId { get; set; }
		public bool IsInactive { get; set; }
		/// <summary>
		/// Non-nullable, so a value never assigned reads as DateTime.MinValue.
		/// </summary>
		public DateTime CreatedOn { get; set; }
		#endregion

		#region 22
		public bool NewEmployeeAct4 { get; set; }
		public bool IsValidAge { get; set; }
		#endregion
	}
}
