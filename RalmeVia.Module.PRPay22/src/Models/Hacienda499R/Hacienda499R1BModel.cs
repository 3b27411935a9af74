/*
 * The Hacienda499R1B record in two shapes with the same header fields: Hacienda499R1BModel carries
 * part 3 month amounts as decimals, and Hacienda499R1BViewModel carries them as strings through
 * Hacienda499R1BPart3ViewModel. Both constructors build the company information, parts 1 and 2 and
 * part 3, so these sections are never null on a fresh instance; Id, CompanyId and the quarter
 * dates stay unset.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Models.Hacienda499R
{
	public class Hacienda499R1BModel
	{
		#region Constructors

		public Hacienda499R1BModel()
		{
			this.CompanyInformation = new Hacienda499R1BCompanyInfoModel();
			this.Part1and2 = new Hacienda499R1BPart1_2Model();
			this.Part3 = new Hacienda499R1BPart3Model();
		}

		#endregion Constructors

		#region Properties

		public string Id { get; set; }

		public string CompanyId { get; set; }

		/// <summary>
		/// Quarter is a plain int with no range check here; QuarterStart and QuarterEnd are
		/// nullable and set independently of it.
		/// </summary>
		public int Quarter { get; set; }

		public DateTime? QuarterStart { get; set; }
		public DateTime? QuarterEnd { get; set; }

		public int Year { get; set; }

		public Hacienda499R1BCompanyInfoModel CompanyInformation { get; set; }

		public Hacienda499R1BPart1_2Model Part1and2 { get; set; }

		public Hacienda499R1BPart3Model Part3 { get; set; }

		public bool IsLocked { get; set; }
		public bool Submitted { get; set; }
		#endregion Properties
	}

	public class Hacienda499R1BViewModel
	{
		#region Constructors

		public Hacienda499R1BViewModel()
		{
			this.CompanyInformation = new Hacienda499R1BCompanyInfoModel();
			this.Part1and2 = new Hacienda499R1BPart1_2Model();
			this.Part3 = new Hacienda499R1BPart3ViewModel();
		}

		#endregion Constructors

		#region Properties

		public string Id { get; set; }

		public string CompanyId { get; set; }

		public int Quarter { get; set; }

		public DateTime? QuarterStart { get; set; }
		public DateTime? QuarterEnd { get; set; }

		public int Year { get; set; }

		public Hacienda499R1BCompanyInfoModel CompanyInformation { get; set; }

		public Hacienda499R1BPart1_2Model Part1and2 { get; set; }

		public Hacienda499R1BPart3ViewModel Part3 { get; set; }
		public bool IsLocked { get; set; }
		public bool Submitted { get; set; }
		#endregion Properties
	}
}
