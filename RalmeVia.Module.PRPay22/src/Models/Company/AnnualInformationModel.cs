/*
 * Holds a company's annual filing settings, grouped by agency and form, as plain objects that are
 * serialized or bound elsewhere. AnnualInformationModel is the root: its five section properties
 * lead to the Treasury, IRS, Christmas bonus, informative return and W-2 sections. Several
 * sections keep their dates as nullable DateTime fields behind string properties. Those properties
 * read a date with the culture in Config.EnglishCulture and return it as "yyyy-MM-dd". Text that
 * is blank or can't be read clears the date rather than throwing, so a bad value in a payload
 * turns into null without any error. Nothing in these types checks that one value agrees with
 * another.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.Company
{
    /// <summary>
    /// Annual Puerto Rico Treasury section, holding only the start and end dates of operations.
    /// </summary>
    public class AnnualPRTreasuryDepartmentModel
    {
        /// <summary>
        /// A null value here means no date is known; the public string property is the only way in
        /// or out.
        /// </summary>
        private DateTime? _firstDateOfOperations;
        public string FirstDateOfOperations
        {
            get
            {
                // Returns null, not an empty string, when no date was set or the last value given
                // could not be parsed.
                if(_firstDateOfOperations == null) 
                {
                    return null;
                }
                // Only the date part is written, so a stored value of 2022-03-15 10:30 comes back
                // as "2022-03-15".
                return _firstDateOfOperations.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime parsed;
                // The blank check runs first, so null, "" and "   " never reach TryParse. Any text
                // TryParse rejects also falls through to the else branch, and that branch wipes
                // the earlier date.
                if(!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, RalmeVia.Common.Lib.CommonFunctions.Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out parsed)) 
                {
                    _firstDateOfOperations = parsed;
                } 
                else 
                {
                    // A failed parse throws nothing and logs nothing; the earlier value is simply
                    // lost.
                    _firstDateOfOperations = null;
                }
            }
        }
        private DateTime? _lastDateOfOperations;
        /// <summary>
        /// Works the same way as FirstDateOfOperations, with its own field; the two dates are set
        /// and cleared separately.
        /// </summary>
        public string LastDateOfOperations
        {
            get
            {
                if(_lastDateOfOperations == null) 
                {
                    return null;
                }
                return _lastDateOfOperations.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime parsed;
                if(!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, RalmeVia.Common.Lib.CommonFunctions.Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out parsed)) 
                {
                    _lastDateOfOperations = parsed;
                } 
                else 
                {
                    _lastDateOfOperations = null;
                }
            }
        }
    }

    /// <summary>
    /// Annual IRS section. KindOfPayerId is a nullable id, so null means no kind of payer has been
    /// chosen.
    /// </summary>
    public class AnnualIRSDepartmentModel
    {
        public string OtherEINUsed { get; set; }
        public int? KindOfPayerId { get; set; }
        public string EmploymentCode { get; set; }
        /// <summary>
        /// Stays null until assigned, because nothing here creates it; callers must check before
        /// reading Discuss, Name, Phone or PIN.
        /// </summary>
        public AuthorizedThirdPartyModel AuthorizedThirdParty { get; set; }
        public bool ThirdPartySickPayIndicator { get; set; }
    }

    public class AuthorizedThirdPartyModel
    {
        public bool Discuss { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Kept as a string, so leading zeros in the PIN are kept.
        /// </summary>
        public string PIN { get; set; }
    }

    /// <summary>
    /// Root of the annual settings. None of the five sections is created by default, so any of them
    /// can be null after construction or after reading a payload that leaves it out.
    /// </summary>
    public class AnnualInformationModel
    {
        public AnnualPRTreasuryDepartmentModel PRTreasuryDepartment { get; set; }
        public AnnualIRSDepartmentModel IRSDepartment { get; set; }
        public ChristmasBonusModel ChristmasBonus { get; set; }
        public InformativeReturnsModel InformativeReturns { get; set; }
        public W2CompanyInfoModel W2CompanyInfo { get; set; }
    }

    /// <summary>
    /// Company details used for W-2 filing. It has two dates handled by the same
    /// string-over-DateTime pattern as the Treasury section, plus its own address and serial number
    /// lists.
    /// </summary>
    public class W2CompanyInfoModel 
    {
        /// <summary>
        /// Name of the company as stated at the SS
        /// </summary>
        public string CompanyName { get; set; }
        private DateTime? _operationsCeaseDate;
        public string OperationsCeaseDate
        {
            get
            {
                if(_operationsCeaseDate == null) 
                {
                    return null;
                }
                return _operationsCeaseDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime parsed;
                // The cease date follows the same rule: blank or unreadable text stores null.
                if(!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, RalmeVia.Common.Lib.CommonFunctions.Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out parsed)) 
                {
                    _operationsCeaseDate = parsed;
                } 
                else 
                {
                    _operationsCeaseDate = null;
                }
            }
        }
        public AddressModel Address { get; set; }
        private DateTime? _firstDateOfOperations;
        public string FirstDateOfOperations
        {
            get
            {
                if(_firstDateOfOperations == null) 
                {
                    return null;
                }
                return _firstDateOfOperations.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime parsed;
                // Parsed the same way as the cease date; the two dates are not checked against
                // each other.
                if(!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, RalmeVia.Common.Lib.CommonFunctions.Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out parsed)) 
                {
                    _firstDateOfOperations = parsed;
                } 
                else 
                {
                    _firstDateOfOperations = null;
                }
            }
        }
        public string AuthorizedRepresentativeId { get; set; }
        public bool PrintSignatureDate { get; set; }
        public string Preparer { get; set; } // EIN of the company who's going to prepare the print.
        public AgentIndicatorCode AgentIndicatorCode { get; set; }
        /// <summary>
        /// W-2 and W-2C serial ranges are kept in separate lists; both are null until assigned.
        /// </summary>
        public System.Collections.Generic.List<SerialNumberModel> W2SerialNumbers { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> W2CSerialNumbers { get; set; }
        public string ControlNumbersType { get; set; }
    }

    /// <summary>
    /// One serial number range with its counts. Every member is a nullable long, so a missing count
    /// stays null rather than becoming zero. No relation among Start, End, Assigned, Available,
    /// Printed and Next is enforced here.
    /// </summary>
    public class SerialNumberModel 
    {
        /// <summary>
        /// Serial Number Started 
        /// </summary>
        public long? Start { get; set; }
        /// <summary>
        /// Serial Number Ended
        /// </summary>
        public long? End { get; set; }
        /// <summary>
        /// Serial Numbers Assigned
        /// </summary>
        public long? Assigned { get; set; }
        /// <summary>
        /// Serial Numbers Available
        /// </summary>
        public long? Available { get; set; }
        /// <summary>
        /// Serial Numbers Printed
        /// </summary>
        public long? Printed { get; set; }
        /// <summary>
        /// Serial Numbers Next
        /// </summary>
        public long? Next { get; set; }
    }

    /// <summary>
    /// Company and signer details for informative returns. The person's name is split into first,
    /// middle, last and second last name, next to the full company name.
    /// </summary>
    public class InformativeReturnsModel
    {
        public string CompanyName { get; set; } // The Company full name
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public AddressModel Address { get; set; }
        private DateTime? _operationsCeaseDate;
        public string OperationsCeaseDate
        {
            get
            {
                if(_operationsCeaseDate == null) 
                {
                    return null;
                }
                return _operationsCeaseDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime parsed;
                // Same parsing rule as the other dates: text that can't be read stores null.
                if(!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, RalmeVia.Common.Lib.CommonFunctions.Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out parsed)) 
                {
                    _operationsCeaseDate = parsed;
                } 
                else 
                {
                    _operationsCeaseDate = null;
                }
            }
        }
        public string AuthorizedRepresentativeId { get; set; }
        public bool PrintSignatureDate { get; set; }
        public bool SpecialistPaidForPreparation { get; set; }
        public bool Include4806AWithLessThan500 { get; set; }
        public bool Allow4806AWithMoreThan1500 { get; set; }
        public string Preparer { get; set; } // EIN of the company who's going to prepare the print.
        /// <summary>
        /// Serial ranges for each informative form live in the nested model; it is null until
        /// assigned.
        /// </summary>
        public InformativeSerialNumbersModel SerialNumbers { get; set; }
        public string ControlNumbersType { get; set; }
    }

    /// <summary>
    /// Holds one list of serial ranges for each of nine form codes, plus an Amended list for each,
    /// giving eighteen lists in all. Each list is null until set.
    /// </summary>
    public class InformativeSerialNumbersModel
    {
        public System.Collections.Generic.List<SerialNumberModel> I4806A { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4806B { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4806C { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4806D { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807 { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807A { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807B { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807C { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807D { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4806AAmended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4806BAmended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4806CAmended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4806DAmended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807Amended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807AAmended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807BAmended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807CAmended { get; set; }
        public System.Collections.Generic.List<SerialNumberModel> I4807DAmended { get; set; }
    }

    /// <summary>
    /// Christmas bonus settings, stored as given. The decimals are not computed or range-checked
    /// here.
    /// </summary>
    public class ChristmasBonusModel
    {
        public bool Submitted { get; set; }
        public decimal BonusSalaryLimit { get; set; }
        public decimal BonusPct { get; set; }
        public decimal BonusWithPct { get; set; }
        public bool Include700 { get; set; }
        public bool PyMES { get; set; }
    }

    /// <summary>
    /// Company-level payroll switches, each a plain bool that defaults to false.
    /// </summary>
    public class CompanyPayrollModel
    {
        public bool IncludeTipsLine2APRUnemployment { get; set; }
        public bool IncludeTipsLine2BPRDisability { get; set; }
        public bool IncludeCafeteriaW2PR { get; set; }
        public bool DoNotIncludeTipsCFSE { get; set; }
    }

    /// <summary>
    /// Company preferences. ReportsOverview uses an entity type from the Data layer, not a model.
    /// PaymentDefaultPaymentDate stays a plain string, unlike the parsed date properties above.
    /// </summary>
    public class CompanyPreferencesModel
    {
        public RalmeVia.Module.PRPay22.Data.Entities.ReportsOverviewPreferences ReportsOverview { get; set; }
        public CompanyPayrollModel Payroll { get; set; }
        public string BusinessUnitDefault { get; set; }
        public int? InformativeDefaultId { get; set; }
        public string PaymentDefaultPaymentDate { get; set; }
    }

    /// <summary>
    /// Details for PIN registration, all kept as strings apart from the nested address, which is
    /// null until assigned.
    /// </summary>
    public class PinRegistrationModel
    {
        public string Ein { get; set; }
        public string Company { get; set; }
        public AddressModel Address { get; set; }

        public string Contact { get; set; }
        public string Title { get; set; }
        
        public string SignatureTitle { get; set; }
        
        public string Phone { get; set; }
        public string PreparerEfin { get; set; }
        
        public string SignatureName { get; set; }
        public string SignatureSsn { get; set; }
        
        public string EmailMain { get; set; }
        public string EmailSecond { get; set; }
    }
}
