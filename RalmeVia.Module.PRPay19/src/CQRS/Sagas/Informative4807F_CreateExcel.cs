/*
 * Fills copies of an Excel template with one summary row per form for a company and zips the
 * workbooks into the forms backup folder. GenerateExcel reads forms through the bus in pages of
 * 1024, ordered by serial number. It writes up to 40 pages into one workbook before starting the
 * next, and CreateRow creates any missing cells before filling each row. Rows that throw are
 * skipped and the contractor's name is collected. If any names were collected, the batch folder is
 * deleted and a missing-data exception lists them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using RalmeVia.Module.PRPay19.Data.Enums;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Module.PRPay19.Infrastructure;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using simplyCQRS;
using RalmeVia.Module.PRPay19.Models.I480;
using ICSharpCode.SharpZipLib.Zip;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    public class Informative4807F_CreateExcel
    {
        #region Private Fields

        private const string sheetName = "Resumen de Formularios 480.7F";
        /// <summary>
        /// excelFileNumber and informativeCount are not reset at the start of GenerateExcel, so a
        /// reused instance continues from the previous run's values.
        /// </summary>
        private int excelFileNumber = 1;
        private string _tempPath;
        /// <summary>
        /// Count of the last page read; a value of 1024 means more forms may follow.
        /// </summary>
        private int informativeCount;
        /// <summary>
        /// Forty pages of 1024: the inner loop runs while (currentFile + 1) * 1024 &lt;= 40960,
        /// that is for currentFile 0 to 39.
        /// </summary>
        private const int maxRowPerExcel = 40960;
        /// <summary>
        /// Index of the last column used; each row needs cells 0 through 17, eighteen in all.
        /// </summary>
        private const int columnsNeeded = 17;

        #endregion

        public string GenerateExcel(Informative4807F_CreateEFile saga)
        {
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
            var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

            // Fails before any folder is created when no preparer is set.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var page = 1;
            // Passing null leaves the confirmation-number part out of the batch folder.
            _tempPath = PathHelper.GetTempPathForCompanyBatch(CompanyHelper.GetPayerName(company), application.Year, "480.7F", null);

            Directory.CreateDirectory(_tempPath);

            Informative4807E_SearchQueryResult informatives;
            var contractorsWithProblems = new List<string>();

            // Repeats while the last page was full. With 41,000 forms, the first workbook takes
            // pages 1 to 40 (40960 rows) ending on a full page; the second takes page 41 with 40
            // forms and then stops.
            do
            {
                // Each workbook starts from a fresh copy of the template read from disk.
                var myWorkbook = new XSSFWorkbook(new FileStream(Path.Combine(PathHelper.GetApplicationFolder(), "PDF", "480_7F.xlsx"), FileMode.Open, FileAccess.Read));

                // Form data starts at row index 15; the rows above it belong to the template.
                int row = 15;

                for (int currentFile = 0; (currentFile + 1) * 1024 <= maxRowPerExcel; currentFile++)
                {
                    // A previous page shorter than 1024 was the last one, so this workbook needs
                    // no further queries.
                    if (currentFile > 0 && informativeCount < 1024)
                    {
                        break;
                    }

                    // page keeps counting across workbooks, so the second workbook resumes at page
                    // 41.
                    informatives = Bus.Query<Informative4807E_SearchQueryResult>(new Informative4807E_SearchQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationlNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,

                        PagingModel = new Models.I480.InformativePagingModel
                        {
                            currentPage = page,
                            orderBy = InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    });

                    // Applies only to the first query of a run, while informativeCount is still 0;
                    // a zero total then throws a UI resource key.
                    if (currentFile == 0 && informativeCount == 0 && informatives.Total == 0)
                    {
                        throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                    }

                    informativeCount = informatives.Informative4807E.ToList().Count;

                    // An empty page, such as the one after exactly 2048 forms, ends this workbook;
                    // an informativeCount of 0 also stops the outer loop.
                    if (informativeCount == 0)
                    {
                        break;
                    }

                    var sheet = myWorkbook.GetSheet(sheetName);

                    // The payer name and EIN header cells are rewritten on every page with the
                    // same values.
                    sheet.GetRow(5).GetCell(3).SetCellValue(CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true));
                    sheet.GetRow(6).GetCell(3).SetCellValue(company.EIN);

                    for (var i = 0; i < informatives.Informative4807E.Count; i++)
                    {
                        try
                        {
                            // row advances only on success, so after a failure the next form
                            // writes into the same row.
                            CreateRow(company, informatives.Informative4807E[i], informatives.Informative4807E[i].Contractor, saga.RecordType, row, sheet);
                            row++;
                        }
                        catch (Exception)
                        {
                            // Individuals are named by first and last name, other contractor types
                            // by company name.
                            var contractorName = informatives.Informative4807E[i].Contractor.ContractorTypeId == ContractorType.Individual
                             ? string.Format("{0} {1}", informatives.Informative4807E[i].Contractor.FirstName, informatives.Informative4807E[i].Contractor.LastName)
                             : informatives.Informative4807E[i].Contractor.CompanyName;

                            contractorsWithProblems.Add(contractorName);
                        }
                    }

                    page++;
                }

                // A workbook with no rows written is not saved, so 2048 forms give two pages
                // and no empty extra file.
                if (row > 15)
                {
                    // The workbook is serialized to memory and written as a numbered file in the
                    // batch folder, its name title-cased with the configured English culture.
                    using (MemoryStream stream = new MemoryStream())
                    {
                        myWorkbook.Write(stream);
                        byte[] bytes = stream.ToArray();

                        var companyName = company.Name.ReplaceSpecialCharacters().ToLower();
                        companyName = Config.EnglishCulture.TextInfo.ToTitleCase(companyName);

                        File.WriteAllBytes(Path.Combine(_tempPath, string.Format("4807F_{0}_{1}.xlsx", companyName, excelFileNumber)), bytes);
                    }

                    excelFileNumber++;
                }

            } while (informativeCount == 1024);

            // Any failed row discards the whole batch: the folder is removed before the exception
            // carries the contractor names.
            if (contractorsWithProblems.Count > 0)
            {
                Directory.Delete(_tempPath, true);
                throw new W2MissingDataException(contractorsWithProblems, "UI_Informative_Message_MissingData");
            }

            var fileName = string.Format("480-7F_Xlsx_{0}_{1}_{2}.zip",
                                         application.Year,
                                         PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company)),
                                         DateTime.Now.ToString("yyyyMMddhhmmss"));

            var fullFileName = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName);

            var fastZip = new FastZip();
            fastZip.CreateZip(fullFileName, _tempPath, true, string.Empty);

            // After the zip is written, this removes the parent of the batch folder, not just the
            // batch folder itself.
            Directory.Delete(Directory.GetParent(_tempPath).FullName, true);

            return fileName;
        }

        /// <summary>
        /// The contractor argument supplies names and address, while the type switch reads
        /// i4807E.Contractor.
        /// </summary>
        private void CreateRow(Company company, Informative4807E i4807E, Contractor contractor, string recordType, int row, ISheet sheet)
        {
            // When the row or any of its 18 cells is missing, the row is built with row and cell
            // styles copied from the row above. That row must have all 18 cells: the template row
            // above index 15 serves the first data row, and each built row serves the next.
            if (RowDontExistWithColumns(row, sheet))
            {
                sheet.CreateRow(row);
                sheet.GetRow(row).RowStyle = sheet.GetRow(row - 1).RowStyle;

                var currentColumn = 0;
                do
                {
                    sheet.GetRow(row).CreateCell(currentColumn);
                    sheet.GetRow(row).GetCell(currentColumn).CellStyle = sheet.GetRow(row - 1).GetCell(currentColumn).CellStyle;
                    currentColumn++;
                } while (currentColumn <= columnsNeeded);
            }

            sheet.GetRow(row).GetCell(1).SetCellValue(i4807E.SerialNumber);

            // Individuals get an SSN-formatted number and a four-part name; companies get the same
            // SSN field formatted as an EIN, plus the company name. Other types leave cells 2 and
            // 3 as they were.
            switch (i4807E.Contractor.ContractorTypeId)
            {
                case ContractorType.Individual:
                    sheet.GetRow(row).GetCell(2).SetCellValue(contractor.SSN.ToSSN());
                    sheet.GetRow(row).GetCell(3).SetCellValue(
                                $"{contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false)} {contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false)} {contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false)} {contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false)}");
                    break;
                case ContractorType.Company:
                    sheet.GetRow(row).GetCell(2).SetCellValue(contractor.SSN.ToEIN());
                    sheet.GetRow(row).GetCell(3).SetCellValue(contractor.CompanyName.ToEfileNoSpecialCharacterOrSymbol(30, true));
                    break;
            }

            // Country is filled only for foreign addresses and state only for domestic ones.
            sheet.GetRow(row).GetCell(4).SetCellValue(contractor.PostalAddress.IsForeign ? contractor.PostalAddress.Country.ReplaceSpecialCharacters() : string.Empty);
            sheet.GetRow(row).GetCell(5).SetCellValue(contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true));
            sheet.GetRow(row).GetCell(6).SetCellValue(contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true));
            sheet.GetRow(row).GetCell(7).SetCellValue(contractor.PostalAddress.City.ReplaceSpecialCharacters());
            sheet.GetRow(row).GetCell(8).SetCellValue(contractor.PostalAddress.IsForeign ? string.Empty : contractor.PostalAddress.State.ReplaceSpecialCharacters());

            var zip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            sheet.GetRow(row).GetCell(9).SetCellValue(EFileCommon.FormatPostalZip(zip));

            // A missing AmountPaid gives 0 in each amount column; decimals are converted to
            // doubles because numeric cell values are doubles.
            sheet.GetRow(row).GetCell(10).SetCellValue(decimal.ToDouble(i4807E.Data.AmountPaid?.PropertyContingencyPublicLiabilityInsuranceBonds ?? decimal.Zero));
            sheet.GetRow(row).GetCell(11).SetCellValue(decimal.ToDouble(i4807E.Data.AmountPaid?.ContributionsHealthAccidentPlans ?? decimal.Zero));
            sheet.GetRow(row).GetCell(12).SetCellValue(decimal.ToDouble(i4807E.Data.AmountPaid?.TelecommunicationServices ?? decimal.Zero));
            sheet.GetRow(row).GetCell(13).SetCellValue(decimal.ToDouble(i4807E.Data.AmountPaid?.Advertising ?? decimal.Zero));
            sheet.GetRow(row).GetCell(14).SetCellValue(decimal.ToDouble(i4807E.Data.AmountPaid?.InternetCableSatelliteTelevision ?? decimal.Zero));
            sheet.GetRow(row).GetCell(15).SetCellValue(decimal.ToDouble(i4807E.Data.AmountPaid?.OtherPayments ?? decimal.Zero));
            // Holds the original serial number for amended forms or record type X, else 0.
            sheet.GetRow(row).GetCell(16).SetCellValue(i4807E.Amended || recordType == "X" ? i4807E.OriginalSerialNumber : 0);
            sheet.GetRow(row).GetCell(columnsNeeded).SetCellValue(i4807E.AmendedDate?.ToString("dd/MM/yyyy") ?? string.Empty);
        }

        private bool RowDontExistWithColumns(int row, ISheet sheet)
        {
            // Short-circuits, so CellDontExist only runs on an existing row.
            return (sheet.GetRow(row) == null) || CellDontExist(row, sheet);
        }

        /// <summary>
        /// Returns true at the first missing cell among columns 0 to 17, and false only when all
        /// are present.
        /// </summary>
        private bool CellDontExist(int row, ISheet sheet)
        {
            var cellIsNull = true;
            var currentColumn = 0;
            do
            {
                cellIsNull = (sheet.GetRow(row).GetCell(currentColumn++) == null);
                if (cellIsNull)
                {
                    return cellIsNull;
                }
            } while (currentColumn <= columnsNeeded);

            return cellIsNull;
        }
    }
}
