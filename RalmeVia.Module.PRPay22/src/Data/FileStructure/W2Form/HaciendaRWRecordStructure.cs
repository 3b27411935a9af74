/*
 * Lays out the 512-column line tagged "RW" for a FileHelpers engine, with columns assigned in
 * declaration order. The order is three one-column indicators, then identity, domestic address and
 * foreign address fields, then five 11-column amounts. Zeroed and blank fillers, with one
 * health-coverage amount among them, make up the rest. Both the RT and RF records carry a
 * NumberOfRWRecords count, and RT holds 15-column amounts under the same names as the amounts
 * here.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
	[FixedLengthRecordAttribute]
	public class HaciendaRWRecordStructure
	{		
		[FieldFixedLength(2)]
		public string RecordIdentifier = "RW";

		/// <summary>
		/// The three indicators each default to "0" and take columns 3, 4 and 5; a caller has to
		/// overwrite a field to change it.
		/// </summary>
		[FieldFixedLength(1)]
		public string StatutoryEmployeeIndicator = "0";

		[FieldFixedLength(1)]
		public string RetirementPlanIndicator = "0";

		[FieldFixedLength(1)]
		public string ThirdPartySickPayIndicator = "0";
		                                          
		/// <summary>
		/// Starts at column 6, right after the indicators; RS puts the same-named field at column
		/// 10.
		/// </summary>
		[FieldFixedLength(9)]                     
		public string SocialSecurityNumber;       
		                                          
		[FieldFixedLength(15)]                    
		public string FirstName;                  
                                                  
		[FieldFixedLength(15)]                    
		[FieldAlign(AlignMode.Left)]              
		public string MiddleName;                 
                                            
		[FieldFixedLength(20)]                    
		public string LastName;                   
                                                  
		[FieldFixedLength(4)]                     
		public string Suffix;                     
                                                  
        /// <summary>
        /// Starts at column 69, four columns earlier than AddressLine1 in RS, because RW has 3
        /// indicator columns where RS has 7 zero columns. AddressLine2 follows at 91-112, City at
        /// 113-134, State at 135-136 and ZipCode at 137-141.
        /// </summary>
        [FieldFixedLength(22)]         		
        public string AddressLine1;								
                                                  
        [FieldFixedLength(22)]                    
        public string AddressLine2;                
			
        [FieldFixedLength(22)]
		public string City;                       
                                                  
		[FieldFixedLength(2)]                     
		public string State;                      
                                                  
		[FieldFixedLength(5)]                     
		public string ZipCode;                    
                                                  
		[FieldFixedLength(4)]                     
		public string ZipCodeExt;                 
                                                  
		/// <summary>
		/// Five blank columns (146-150) separate the domestic ZIP fields from the foreign-address
		/// block at 151-190.
		/// </summary>
		[FieldFixedLength(5)]                     
		public string ZBlanks1;                   

		[FieldFixedLength(23)]
		public string ForeignStateProvince;

		[FieldFixedLength(15)]
		public string ForeignPostalCode;

		[FieldFixedLength(2)]
		public string Country;
                      
                                                  
		/// <summary>
		/// Columns 191-212; it is not assigned here, so the converter receives the int default 0.
		/// </summary>
		[FieldFixedLength(22)]                    
		[FieldConverter(typeof(DecimalFixedLengthConverter), 22)]
		public int Zeroes1;                       
		
		/// <summary>
		/// Five amounts of 11 columns each fill 213-267.
		/// </summary>
		[FieldFixedLength(11)]					  
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityWages;       
                                                  
		[FieldFixedLength(11)]                    
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityTaxWithheld; 
                                                  
		[FieldFixedLength(11)]                    
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MedicareWagesAndTips;      
                                                  
		[FieldFixedLength(11)]                    
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal MedicareTaxWithheld;       
                                                  
		[FieldFixedLength(11)]                    
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal SocialSecurityTips;        
                                                  
		/// <summary>
		/// The largest filler, 132 columns at 268-399.
		/// </summary>
		[FieldFixedLength(132)]                   
		[FieldConverter(typeof(DecimalFixedLengthConverter), 132)]
		public int Zeroes2;                       
		                                          
		[FieldFixedLength(11)]                    
		public string ZBlanks2;                   
                                                  
		[FieldFixedLength(55)]                    
		[FieldConverter(typeof(DecimalFixedLengthConverter), 55)]
		public int Zeroes3;                       
                                                  
		/// <summary>
		/// Columns 466-476. It is the only amount after the fillers, sitting between 55 zeroed
		/// columns and 36 blank ones.
		/// </summary>
		[FieldFixedLength(11)]                    
		[FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
		public decimal CostOfEmployerSponsoredHealthCoverage;     
		                                          
		/// <summary>
		/// ZBlanks3, ZBlanks4 and ZBlanks5 are kept as separate fields, but together they bring the
		/// total to 512 (476 + 12 + 1 + 23).
		/// </summary>
		[FieldFixedLength(12)]                    
		public string ZBlanks3;                   
                                                  
		[FieldFixedLength(1)]                     
		public string ZBlanks4;                   
		                                          
		[FieldFixedLength(23)]                    
		public string ZBlanks5;                   
	}
}
