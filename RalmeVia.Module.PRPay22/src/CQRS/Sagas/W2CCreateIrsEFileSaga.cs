/*
 * Builds a fixed-format correction e-file for one company and returns it as ASCII bytes. Handle
 * loads the company, its preparer and the application's year, and GetIrsEFile then writes records
 * in this order: an RCA submitter record, an RCE employer record, one RCW record per form (each
 * followed by an RCO record when its uncollected tip tax changed), an RCT totals record, an RCU
 * record when any RCO was written, and a closing RCF record. GetEmployeeRecords pages through the
 * company's forms and updates the handler's counters and running totals, which GetFooterRecords
 * then reads, so employee records must be built before the footer. An amount pair is written for a
 * field only when its corrected value differs from the original.
 */
using FileHelpers;

using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;
using RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Models.W2;

using Raven.Client;

using simplyCQRS;
using simplyCQRS.Saga;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
    using RalmeVia.Module.PRPay22.CQRS.Queries;
    using RalmeVia.Module.PRPay22.Models;
    using RalmeVia.Utils.Extensions;

    using Company = Data.Entities.Company;

    /// <summary>
    /// Request for one company's correction file; the handler reads CompanyId and ResubmitNumber
    /// from it.
    /// </summary>
    public class W2CCreateIrsEFileSaga : ISaga
    {
        /// <summary>
        /// Raw company identifier; Handle converts it to the session's string id before loading the
        /// company.
        /// </summary>
        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }

        /// <summary>
        /// When non-blank, the RCA record marks the file as a resubmission and carries this value
        /// as the resubmitted file id; null is written as an empty string.
        /// </summary>
        public string ResubmitNumber { get; set; }
    }

    /// <summary>
    /// Represents a handler of IRS' EFile creation messages
    /// </summary>
    public class W2CCreateIrsEFileSagaHandler : SagaHandler<W2CCreateIrsEFileSaga, byte[]>
    {
        #region Fields

        /// <summary>
        /// Document session used to resolve and load the company and its preparer.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// Number of RCW records added so far; both the RCT and RCF records report this count.
        /// </summary>
        private int _rcwCount;

        /// <summary>
        /// Number of RCO records added so far; the RCU record is emitted only when it is above
        /// zero.
        /// </summary>
        private int _rcoCount;

        /// <summary>
        /// Running sums for each amount field across the included forms. OriginalAmount starts at
        /// its default, and CorrectAmount stays null until some form first contributes. A null
        /// CorrectAmount makes ShouldBeIncludedRCT leave that field out of the RCT record.
        /// </summary>
        private W2C _runningTotal;

        #endregion Fields

        public W2CCreateIrsEFileSagaHandler(IDocumentSession session)
        {
            this._session = session;
            // All seven amount holders are created up front so the accumulation in
            // GetEmployeeRecords can add into them without null checks. These totals and the two
            // counters are set only here, so every record built by this instance adds to them.
            this._runningTotal = new W2C { Data = new W2CData { SocialSecurityWages = new W2CAmountInfo(), SocialSecurity = new W2CAmountInfo(),
                                                                SSTips = new W2CAmountInfo(), MedicareWages = new W2CAmountInfo(),
                                                                Medicare = new W2CAmountInfo(), UncollectedSSTaxTips = new W2CAmountInfo(),
                                                                UncollectedMCTaxTips = new W2CAmountInfo() } };
        }

        /// <summary>
        /// Converts the raw id to the session's string id and loads the company. It takes the tax
        /// year from the application query and loads the preparer that the company's W-2 info
        /// points to, then returns the encoded file.
        /// </summary>
        public override byte[] Handle(W2CCreateIrsEFileSaga saga)
        {
            var companyId = this._session.GetStringId<Company>(saga.CompanyId);
            var company = this._session.Load<Company>(companyId);

            var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
            var preparer = this._session.Load<Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);

            return this.GetIrsEFile(company, preparer, application.Year, saga.ResubmitNumber);
        }

        #region Auxiliary

        /// <summary>
        /// The multi-record engine is given all seven record structure types, so it can write a
        /// mixed list of them. The records are written in list order, one line per record.
        /// </summary>
        private byte[] GetIrsEFile(Company company, Preparer preparer, string year, string resubmitId)
        {
            var records = new List<object>();
            var engine = new MultiRecordEngine(typeof(IRSRCARecordStructure), typeof(IRSRCERecordStructure), typeof(IRSRCWRecordStructure),
                                               typeof(IRSRCORecordStructure), typeof(IRSRCTRecordStructure), typeof(IRSRCURecordStructure),
                                               typeof(IRSRCFRecordStructure));

            records.Add(this.GetRCARecord(company, preparer, resubmitId));

            records.Add(this.GetRCERecord(company, year));

            records.AddRange(this.GetEmployeeRecords(company, resubmitId));

            // The footer must come after the employee records, because it reads the counters and
            // running totals that GetEmployeeRecords fills.
            records.AddRange(this.GetFooterRecords());

            var ms = new MemoryStream();
            // Encoding.ASCII writes any non-ASCII character as '?', so text fields go through
            // ReplaceSpecialCharacters before they reach the writer.
            var sw = new StreamWriter(ms, Encoding.ASCII);

            engine.WriteStream(sw, records);
            // Flush moves the writer's buffered text into the memory stream. Without it, ToArray
            // could return an incomplete file.
            sw.Flush();

            return ms.ToArray();
        }

        /// <summary>
        /// Builds the submitter record. The preparer's SSN fills the submitter EIN field and the
        /// preparer's SSA PIN fills the user id. The preparer's physical address supplies the
        /// submitter address, and the company's W-2 contact supplies the contact fields.
        /// </summary>
        private object GetRCARecord(Company company, Preparer preparer, string resubmitId)
        {
            var contact = MiscHelpers.GetW2Contact(company, true);

            var record = new IRSRCARecordStructure();

            record.SubmitterEmployerEin = preparer.SSN;
            record.UserId = preparer.PINS.SSAPIN;
            // The name is upper-cased as first name, a space, last name, then a hyphen and the
            // second last name only when one is present. For example, "ab", "cd" and "ef" give "AB
            // CD-EF", while a blank second last name gives "AB CD".
            record.SubmitterName = string.Format("{0} {1}{2}{3}", preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                                                                  preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                                                                  !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                                                                  !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);

            // A blank zip becomes "00000". Otherwise the zip is trimmed and left-padded to at
            // least five digits, so "934" becomes "00934". Padding guarantees the Substring(0, 5)
            // below never runs past the end.
            var zip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            record.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            record.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            record.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            record.SubmitterState = preparer.PINS.PhysicalAddress.State;
            record.SubmitterZipCode = zip.Substring(0, 5);
            // Any characters after the fifth go to the extension. For example, "009361234" splits
            // into "00936" and "1234"; a five-digit zip gets an empty extension.
            record.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            record.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            record.ContactPhoneNumber = contact.MainPhone;
            record.ContactEmail = contact.Email;
            record.ContactFax = contact.Fax;
            // A whitespace-only id still gives indicator "0", but ResubFileId keeps the
            // whitespace, because only null is replaced there.
            record.ResubIndicator = string.IsNullOrWhiteSpace(resubmitId) ? "0" : "1";
            record.ResubFileId = resubmitId ?? string.Empty;

            return record;
        }

        private object GetRCERecord(Company company, string year)
        {
            // Builds the employer record from the company's EIN and name, the W-2 company address,
            // the IRS department codes and the same W-2 contact used for the submitter record.
            // Every text field except the EIN and the contact fields is upper-cased.
            var contact = MiscHelpers.GetW2Contact(company, true);

            var record = new IRSRCERecordStructure
            {
                TaxYear = year,
                EmployerCorrectEin = company.EIN,
                EmployerName = company.Name.ReplaceSpecialCharacters()
            };

            // Uses the same zip rule as the RCA record: blank gives "00000", short values are
            // left-padded to five digits, and characters past five become the extension.
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip) ?
                      string.Empty.PadLeft(5, '0') :
                      company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0');

            record.EmployerAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper();
            record.EmployerAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            record.EmployerCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.EmployerState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();
            record.EmployerZip = zip.Substring(0, 5);
            record.EmployerZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            record.EmploymentCodeCorrect = company.AnnualInformation.IRSDepartment.EmploymentCode.ToUpper();
            // The kind of employer is written as the constant "N". The sick-pay flag below maps
            // true to "1" and false to "0".
            record.KindOfEmployerCorrect = "N";
            record.ThirdPartySickPayIndicatorCorrect = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator ? "1" : "0";
            record.EmployerContactName = contact.CompleteName.ReplaceSpecialCharacters();
            record.EmployerContactPhoneNumber = contact.MainPhone;
            record.EmployerContactFaxNumber = contact.Fax;
            record.EmployerContactEmail = contact.Email;

            return record;
        }

        /// <summary>
        /// Fetches pages of up to 1024 forms, one page at a time. Each form gets an RCW record and,
        /// when its uncollected tip tax changed, an RCO record right after it, so an RCO always
        /// follows its own RCW in the result. Each form's changed amounts are also added into
        /// _runningTotal, and the RCW and RCO counters are bumped for the footer.
        /// </summary>
        private List<object> GetEmployeeRecords(Company company, string resubmitId)
        {
            var currentPage = 1;
            W2CSearchWithoutReducerQueryResult queryResult;
            var result = new List<object>();

            do
            {
                // Only forms that have a serial number and the NotPrinted status are requested,
                // sorted by serial number, so the records come out in serial order.
                queryResult = Bus.Query<W2CSearchWithoutReducerQueryResult>(new W2CSearchWithoutReducerQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    PagingModel = new W2PagingModel
                    {
                        currentPage = currentPage,
                        orderBy = W2SortOptions.SerialNumber.ToString(),
                        status = W2ShowOptions.NotPrinted.ToString(),
                        pageSize = 1024
                    }
                });

                // An empty result is an error: the file cannot be built without at least one form,
                // so the message key is thrown.
                if (queryResult.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToAddToFile");
                }

                foreach (var w2 in queryResult.W2Cs)
                {
                    // For example, original 100 and corrected 120 add 100 and 120 to the totals.
                    // The corrected sum treats a still-null total as 0, and ShouldBeIncluded has
                    // already ensured the form's own CorrectAmount has a value.
                    if (this.ShouldBeIncluded(w2.Data.SocialSecurityWages))
                    {
                        var total = this._runningTotal.Data.SocialSecurityWages;
                        total.OriginalAmount += w2.Data.SocialSecurityWages.OriginalAmount;
                        // Only fields whose corrected amount exists and differs from the original
                        // go into the totals, so unchanged fields add nothing (the uncollected tip
                        // tax halves below excepted).
                        total.CorrectAmount = (this._runningTotal.Data.SocialSecurityWages.CorrectAmount ?? 0m) + w2.Data.SocialSecurityWages.CorrectAmount;

                    }

                    if (this.ShouldBeIncluded(w2.Data.SocialSecurity))
                    {
                        var total = this._runningTotal.Data.SocialSecurity;
                        total.OriginalAmount += w2.Data.SocialSecurity.OriginalAmount;
                        total.CorrectAmount = (this._runningTotal.Data.SocialSecurity.CorrectAmount ?? 0m) + w2.Data.SocialSecurity.CorrectAmount;
                    }

                    if (this.ShouldBeIncluded(w2.Data.SSTips))
                    {
                        var total = this._runningTotal.Data.SSTips;
                        total.OriginalAmount += w2.Data.SSTips.OriginalAmount;
                        total.CorrectAmount = (this._runningTotal.Data.SSTips.CorrectAmount ?? 0m) + w2.Data.SSTips.CorrectAmount;
                    }

                    if (this.ShouldBeIncluded(w2.Data.MedicareWages))
                    {
                        var total = this._runningTotal.Data.MedicareWages;
                        total.OriginalAmount += w2.Data.MedicareWages.OriginalAmount;
                        total.CorrectAmount = (this._runningTotal.Data.MedicareWages.CorrectAmount ?? 0m) + w2.Data.MedicareWages.CorrectAmount;
                    }

                    if (this.ShouldBeIncluded(w2.Data.Medicare))
                    {
                        var total = this._runningTotal.Data.Medicare;
                        total.OriginalAmount += w2.Data.Medicare.OriginalAmount;
                        total.CorrectAmount = (this._runningTotal.Data.Medicare.CorrectAmount ?? 0m) + w2.Data.Medicare.CorrectAmount;
                    }

                    // Both uncollected tip tax halves go into the totals whenever either changed, as
                    // the optional record below writes both.
                    if (this.ShouldBeIncluded(w2.Data.UncollectedSSTaxTips) || this.ShouldBeIncluded(w2.Data.UncollectedMCTaxTips))
                    {
                        var total = this._runningTotal.Data.UncollectedSSTaxTips;
                        total.OriginalAmount += w2.Data.UncollectedSSTaxTips.OriginalAmount;
                        // A missing corrected half falls back to its original. For example, SS
                        // original 10 with no correction and MC original 5 corrected to 8 pass the
                        // MC check. The SS totals then get 10 and 10, and the MC totals get 5 and
                        // 8.
                        total.CorrectAmount = (this._runningTotal.Data.UncollectedSSTaxTips.CorrectAmount ?? 0m) + (w2.Data.UncollectedSSTaxTips.CorrectAmount ?? w2.Data.UncollectedSSTaxTips.OriginalAmount);
                    }

                    if (this.ShouldBeIncluded(w2.Data.UncollectedSSTaxTips) || this.ShouldBeIncluded(w2.Data.UncollectedMCTaxTips))
                    {
                        var total = this._runningTotal.Data.UncollectedMCTaxTips;
                        total.OriginalAmount += w2.Data.UncollectedMCTaxTips.OriginalAmount;
                        total.CorrectAmount = (this._runningTotal.Data.UncollectedMCTaxTips.CorrectAmount ?? 0m) + (w2.Data.UncollectedMCTaxTips.CorrectAmount ?? w2.Data.UncollectedMCTaxTips.OriginalAmount);
                    }

                    // Every returned form gets an RCW record, even one with no changed amounts.
                    result.Add(this.GetRCWRecord(w2));
                    this._rcwCount++;

                    if (this.ShouldBeIncluded(w2.Data.UncollectedSSTaxTips) ||
                        this.ShouldBeIncluded(w2.Data.UncollectedMCTaxTips))
                    {
                        var rco = new IRSRCORecordStructure();

                        // Continuing the example above, the RCO corrected value is 10 + 8 = 18 and
                        // the original value is 10 + 5 = 15.
                        var uncollectedSSTaxTips = w2.Data.UncollectedSSTaxTips.CorrectAmount ?? w2.Data.UncollectedSSTaxTips.OriginalAmount;
                        var uncollectedMCTaxTips = w2.Data.UncollectedMCTaxTips.CorrectAmount ?? w2.Data.UncollectedMCTaxTips.OriginalAmount;

                        rco.UncollectedEmployeeTaxOnTipsCorrect = this.FormatNumber(uncollectedSSTaxTips + uncollectedMCTaxTips, 11);
                        rco.UncollectedEmployeeTaxOnTipsOriginal = this.FormatNumber(w2.Data.UncollectedSSTaxTips.OriginalAmount + w2.Data.UncollectedMCTaxTips.OriginalAmount, 11);

                        result.Add(rco);
                        this._rcoCount++;
                    }
                }

                currentPage++;
            } while (queryResult.W2Cs.Count == 1024);

            return result;
        }

        /// <summary>
        /// Builds one employee correction record. A corrected SSN or name replaces the original in
        /// the "correct" fields. The original value is written only when a corrected one exists,
        /// and is empty otherwise.
        /// </summary>
        private object GetRCWRecord(W2C w2C)
        {
            var record = new IRSRCWRecordStructure();

            // With no corrected SSN, the original goes into the correct slot and the original slot
            // stays empty.
            record.SocialSecurityNumberCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity) ? w2C.Data.CorrectEmployeeSocialSecurity : w2C.Data.OriginalEmployeeSocialSecurity;
            record.SocialSecurityNumberOriginal = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity) ? w2C.Data.OriginalEmployeeSocialSecurity : string.Empty;
            record.FirstNameOriginal = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName) ? w2C.Data.OriginalEmployeeFirstName.ReplaceSpecialCharacters().ToUpper() : string.Empty;
            record.MiddleNameOriginal = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName) ? w2C.Data.OriginalEmployeeMiddleName.ReplaceSpecialCharacters().ToUpper() : string.Empty;
            // Spaces inside last names become hyphens after special characters are replaced, so
            // "de la" is written as "DE-LA".
            record.LastNameOriginal = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName) ? w2C.Data.OriginalEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper() : string.Empty;

            record.FirstNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName) ? w2C.Data.CorrectEmployeeFirstName.ReplaceSpecialCharacters().ToUpper() : w2C.Data.OriginalEmployeeFirstName.ReplaceSpecialCharacters().ToUpper();
            record.MiddleNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName) ? w2C.Data.CorrectEmployeeMiddleName.ReplaceSpecialCharacters().ToUpper() : w2C.Data.OriginalEmployeeMiddleName.ReplaceSpecialCharacters().ToUpper();
            record.LastNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName) ? w2C.Data.CorrectEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper() : w2C.Data.OriginalEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper();

            record.AddressLine1 = w2C.Data.EmployeeAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.AddressLine2 = w2C.Data.EmployeeAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.City = w2C.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.State = w2C.Data.EmployeeAddress.State.ToUpper();

            // Uses the same zip padding and split as the employer and submitter records.
            var zip = string.IsNullOrWhiteSpace(w2C.Data.EmployeeAddress.Zip) ? string.Empty.PadLeft(5, '0') : w2C.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0');

            record.ZipCode = zip.Substring(0, 5);
            record.ZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            // Each amount pair is set only when its corrected value exists and differs from the
            // original. Otherwise the fields keep the record structure's defaults. Because of that
            // check, CorrectAmount.Value here always has a value.
            if (this.ShouldBeIncluded(w2C.Data.SocialSecurityWages))
            {
                record.SocialSecurityWagesCorrect = this.FormatNumber(w2C.Data.SocialSecurityWages.CorrectAmount.Value, 11);
                record.SocialSecurityWagesOriginal = this.FormatNumber(w2C.Data.SocialSecurityWages.OriginalAmount, 11);
            }


            if (this.ShouldBeIncluded(w2C.Data.SocialSecurity))
            {
                record.SocialSecurityTaxWithheldCorrect = this.FormatNumber(w2C.Data.SocialSecurity.CorrectAmount.Value, 11);
                record.SocialSecurityTaxWithheldOriginal = this.FormatNumber(w2C.Data.SocialSecurity.OriginalAmount, 11);
            }

            if (this.ShouldBeIncluded(w2C.Data.MedicareWages))
            {
                record.MedicareWagesAndTipsCorrect = this.FormatNumber(w2C.Data.MedicareWages.CorrectAmount.Value, 11);
                record.MedicareWagesAndTipsOriginal = this.FormatNumber(w2C.Data.MedicareWages.OriginalAmount, 11);
            }

            if (this.ShouldBeIncluded(w2C.Data.Medicare))
            {
                record.MedicareTaxWithheldCorrect = this.FormatNumber(w2C.Data.Medicare.CorrectAmount.Value, 11);
                record.MedicareTaxWithheldOriginal = this.FormatNumber(w2C.Data.Medicare.OriginalAmount, 11);
            }

            if (this.ShouldBeIncluded(w2C.Data.SSTips))
            {
                record.SocialSecurityTipsCorrect = this.FormatNumber(w2C.Data.SSTips.CorrectAmount.Value, 11);
                record.SocialSecurityTipsOriginal = this.FormatNumber(w2C.Data.SSTips.OriginalAmount, 11);
            }

            return record;
        }

        /// <summary>
        /// Formats the amount through FileHelpers' fixed-length decimal converter with the given
        /// width: 11 for per-employee records and 15 for the totals records.
        /// </summary>
        private string FormatNumber(decimal input, int padding)
        {
            return new DecimalFixedLengthConverter(padding).FieldToString(input);
        }

        /// <summary>
        /// Returns false when there is no corrected amount, and also when the correction equals the
        /// original. For example, 50 to 50 gives false and 50 to 60 gives true.
        /// </summary>
        private bool ShouldBeIncluded(W2CAmountInfo amountInfo)
        {
            if (!amountInfo.CorrectAmount.HasValue)
                return false;

            return amountInfo.CorrectAmount.Value != amountInfo.OriginalAmount;
        }

        /// <summary>
        /// Like ShouldBeIncluded, but an unchanged value still counts when both amounts are
        /// positive. For example, form A going from 100 to 110 and form B going from 50 to 40 give
        /// totals of 150 and 150. This check keeps that field in the RCT record, while
        /// ShouldBeIncluded would drop it. A total no form contributed to has a null CorrectAmount
        /// and is left out.
        /// </summary>
        private bool ShouldBeIncludedRCT(W2CAmountInfo amountInfo)
        {
            if (!amountInfo.CorrectAmount.HasValue)
                return false;

            if (amountInfo.CorrectAmount.Value != amountInfo.OriginalAmount)
                return true;
            else
                return amountInfo.CorrectAmount.Value > 0 && amountInfo.OriginalAmount > 0;
        }

        /// <summary>
        /// Builds the closing records from the counters and totals gathered in GetEmployeeRecords.
        /// The RCT record always comes first, then the RCU record only when any RCO was written,
        /// then the RCF record. The totals use the wider 15-digit format.
        /// </summary>
        private List<object> GetFooterRecords()
        {
            var result = new List<object>(3);
            var rct = new IRSRCTRecordStructure();
            var rcu = new IRSRCURecordStructure();
            var rcf = new IRSRCFRecordStructure();

            rct.NumberOfRCWRecords = this._rcwCount;

            if (this.ShouldBeIncludedRCT(this._runningTotal.Data.SocialSecurityWages))
            {
                rct.SocialSecurityWagesCorrect = this.FormatNumber(this._runningTotal.Data.SocialSecurityWages.CorrectAmount.Value, 15);
                rct.SocialSecurityWagesOriginal = this.FormatNumber(this._runningTotal.Data.SocialSecurityWages.OriginalAmount, 15);
            }

            if (this.ShouldBeIncludedRCT(this._runningTotal.Data.SocialSecurity))
            {
                rct.SocialSecurityTaxWithheldCorrect = this.FormatNumber(this._runningTotal.Data.SocialSecurity.CorrectAmount.Value, 15);
                rct.SocialSecurityTaxWithheldOriginal = this.FormatNumber(this._runningTotal.Data.SocialSecurity.OriginalAmount, 15);
            }

            if (this.ShouldBeIncludedRCT(this._runningTotal.Data.MedicareWages))
            {
                rct.MedicareWagesAndTipsCorrect = this.FormatNumber(this._runningTotal.Data.MedicareWages.CorrectAmount.Value, 15);
                rct.MedicareWagesAndTipsOriginal = this.FormatNumber(this._runningTotal.Data.MedicareWages.OriginalAmount, 15);
            }

            if (this.ShouldBeIncludedRCT(this._runningTotal.Data.Medicare))
            {
                rct.MedicareTaxWithheldCorrect = this.FormatNumber(this._runningTotal.Data.Medicare.CorrectAmount.Value, 15);
                rct.MedicareTaxWithheldOriginal = this.FormatNumber(this._runningTotal.Data.Medicare.OriginalAmount, 15);
            }

            if (this.ShouldBeIncludedRCT(this._runningTotal.Data.SSTips))
            {
                rct.SocialSecurityTipsCorrect = this.FormatNumber(this._runningTotal.Data.SSTips.CorrectAmount.Value, 15);
                rct.SocialSecurityTipsOriginal = this.FormatNumber(this._runningTotal.Data.SSTips.OriginalAmount, 15);
            }

            result.Add(rct);

            // When _rcoCount is above zero, both uncollected tip totals have already received a
            // CorrectAmount. The fallbacks below mirror the per-form rule.
            if (this._rcoCount > 0)
            {
                rcu.NumberOfRCORecords = this._rcoCount;

                var uncollectedSSTaxTips = this._runningTotal.Data.UncollectedSSTaxTips.CorrectAmount ?? this._runningTotal.Data.UncollectedSSTaxTips.OriginalAmount;
                var uncollectedMCTaxTips = this._runningTotal.Data.UncollectedMCTaxTips.CorrectAmount ?? this._runningTotal.Data.UncollectedMCTaxTips.OriginalAmount;

                // The RCU corrected value is the sum of both halves' corrected totals, and the
                // original value is the sum of both original totals.
                rcu.UncollectedEmployeeTaxOnTipsCorrect = this.FormatNumber(uncollectedMCTaxTips + uncollectedSSTaxTips, 15);
                rcu.UncollectedEmployeeTaxOnTipsOriginal = this.FormatNumber(this._runningTotal.Data.UncollectedSSTaxTips.OriginalAmount + this._runningTotal.Data.UncollectedMCTaxTips.OriginalAmount, 15);

                result.Add(rcu);
            }

            // The RCF record repeats the RCW count that the RCT record carries.
            rcf.NumberOfRCWRecords = this._rcwCount;
            result.Add(rcf);

            return result;
        }

        #endregion Auxiliary
    }
}
