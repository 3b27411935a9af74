/*
 * Exposes HTTP routes, under the import base path from RoutesConfig, that bring outside payroll
 * data into the RavenDB session. The routes list companies and conversion templates, manage
 * templates, and accept uploaded files for several importers. Each upload route first checks that
 * a file and its form fields are present. It then copies the upload to a randomly named file or
 * folder under the system temp path, passes that path to an importer, and turns known importer
 * exceptions into JSON error objects whose Type holds a message id or the exception message.
 * Successful imports send an AuditCommand on the bus before returning. The CSV preview takes two
 * calls: POST /template writes a preview file to temp and returns its path, and GET
 * /template/preview streams that path back after checking that it lies inside the temp folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Import;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.ImportExport;
using RalmeVia.Module.PRPay22.Models.Template;
using RalmeVia.Utils;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Nancy.ModelBinding;
using Nancy.Responses;
using Nancy.Validation;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using Nancy;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Every route is a lambda registered in the constructor. Each one captures the injected
    /// session, logger and importer, so all handlers work on the IDocumentSession held in _session.
    /// </summary>
    public class ImportModule : NancyModule
    {
        private readonly ILogger _logger;
        /// <summary>
        /// The template delete and put handlers call SaveChanges themselves, while the import
        /// routes hand this session to the importer they construct.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// ralmeviaImporter is used only by the two PRPay17 routes; the other importers are built
        /// per request with the session, logger and a file path.
        /// </summary>
        public ImportModule(IDocumentSession session, ILogger logger, RalmeViaImporter ralmeviaImporter)
            : base(RoutesConfig.Instance.ApiImport)
        {
            _logger = logger;
            _session = session;

            // Returns the companies and conversion templates whose CLR type belongs to the current
            // database year, mapped to UI models.
            Get["/info"] = o =>
            {
                var i = new ImportInfoModel();

                // The index query is projected As<Company> so that the stream yields Company
                // documents that can be mapped directly.
                var companies = _session.Query<Company_Search.Result, Company_Search>().As<Company>();
                // Keeps the last two digits of the database year, so a year of 2022 gives "22".
                var dbYear = _session.DatabaseYear().ToString().Substring(2);
                // Streaming reads every match instead of a single page of query results.
                foreach (var c in _session.Advanced.Stream(companies))
                {
                    // The year filter tests the document's CLR type namespace, not a document
                    // field: a type in a namespace containing "22" passes when dbYear is "22",
                    // because Contains matches those digits anywhere in the namespace.
                    var ns = c.Document.GetType().Namespace;
                    if (ns.Contains(dbYear))
                    {
                        i.Companies.Add(this.Map<CompanyModel>(c.Document));
                    }
                }

                var templates = _session.Query<ConversionTemplate, ConversionTemplate_All>();
                foreach (var dt in _session.Advanced.Stream(templates))
                {
                    var ns = dt.Document.GetType().Namespace;
                    if (ns.Contains(dbYear))
                    {
                        i.Templates.Add(this.Map<TemplateModel>(dt.Document));
                    }
                }

                if (i.Templates != null)
                {
                    // Templates are sorted by name for display, while companies stay in stream
                    // order.
                    i.Templates = i.Templates.OrderBy(m => m.Name).ToList();
                }

                return Response.AsJson(i);
            };

            // Imports a PRPay Classic backup: a zip of files that DbfImporter validates and then
            // imports.
            Post["/prpay13"] = o =>
            {
                if (!Request.Files.Any())
                {
                    return Response.AsJson(
                        new ImportResultModel
                        {
                            Errors = new object[] { new { Type = "UI_DataMgmt_Import_Error_NoFile" } }
                        }, HttpStatusCode.BadRequest);
                }

                var backupFile = Request.Files.FirstOrDefault();
                // The upload is rejected only when both tests fail, so a name containing ".zip" or
                // an octet-stream content type is enough. Because Contains is used, "x.zip.bak" is
                // also accepted.
                if (!backupFile.Name.ToLower().Contains(".zip") && !backupFile.ContentType.Contains("application/octet-stream"))
                {
                    return Response.AsJson(
                        new ImportResultModel
                        {
                            Errors = new object[] { new { Type = "UI_DataMgmt_Import_Error_Format" } }
                        }, HttpStatusCode.BadRequest);
                }

                _logger.Info($"Decompressing {backupFile.Name}");
                // Decompress returns the path of a fresh temp folder that holds the extracted
                // archive entries.
                string path = Decompress(backupFile.Value);

                var importer = new DbfImporter(_session, path, _logger);

                // Validate runs before Import, and its result lists the companies that already
                // exist in the database.
                ImportData importData = importer.Validate();
                // When DuplicateCompany is "1" and any company exists, the handler returns without
                // importing. The response still has IsSuccess true, with DuplicateCompany set and
                // each existing company written as "EIN Name".
                if (Request.Form.DuplicateCompany.ToString() == "1" && importData.Companies.Existings.Count > 0)
                {
                    var existings = importData.Companies.Existings.Select(c => c.EIN + " " + c.Name).ToArray();
                    _logger.Info($"Duplicate company: " + string.Join(", ", existings));
                    return Response.AsJson(new ImportResultModel { IsSuccess = true, DuplicateCompany = true, DuplicateCompanies = existings });
                }

                // The first flag is true only for ImportContractorAsCompany "1", and the second
                // only for DuplicateCompany "3"; any other value passes false.
                importer.Import(Request.Form.ImportContractorAsCompany.ToString() == "1", Request.Form.DuplicateCompany.ToString() == "3");
                // The extracted folder is deleted recursively once Import has returned.
                Directory.Delete(path, true);
                Bus.Send(new AuditCommand
                {
                    Message = string.Format("Import of PRPay Classic backup {0} succeeded.", backupFile.Name)
                });
                return Response.AsJson(new { Success = true });
            };

            // Deletes a conversion template by the id in the query string.
            Delete["/template"] = o =>
            {
                try
                {
                    var id = (string)Request.Query.id;

                    // DatabaseCommands.Delete acts on the store directly rather than through the
                    // session's unit of work; the null etag means no concurrency check is made.
                    _session.Advanced.DocumentStore.DatabaseCommands.Delete(id, null);
                    _session.SaveChanges();

                    return HttpStatusCode.OK;
                }
                catch (Exception ex)
                {
                    // Any exception's message is returned as the response body instead of an error
                    // status.
                    return ex.Message;
                }
            };

            // Creates or updates a conversion template from the bound TemplateModel after
            // validating it.
            Put["/template"] = o =>
            {
                var model = this.Bind<TemplateModel>();
                var result = this.Validate(model);
                if (!result.IsValid)
                {
                    return Response.BadRequestAsJson(result);
                }

                var conversionTemplate = new ConversionTemplate();
                // A null Id or "0" means a new template; any other Id loads the stored document so
                // that Map overwrites its fields in place.
                if (model.Id != null && model.Id != "0")
                {
                    conversionTemplate = _session.Load<ConversionTemplate>(model.Id);
                }

                this.Map<TemplateModel, ConversionTemplate>(model, conversionTemplate);

                _session.Store(conversionTemplate);
                _session.SaveChanges();

                return Response.AsJson(new { Data = conversionTemplate });
            };

            // Streams a preview CSV previously written by POST /template, addressed by its full
            // path in the Location query value.
            Get["/template/preview"] = o =>
            {
                if (Request.Query.Location == null)
                {
                    return Response.AsJson("", HttpStatusCode.BadRequest);
                }
                string location = Request.Query.Location;
                // The path must resolve inside the temp folder and exist, so this route cannot be
                // used to read arbitrary files from the server.
                if (!IsInTempFolder(location) || !File.Exists(location))
                {
                    return Response.AsJson("", HttpStatusCode.BadRequest);
                }
                // The opened stream is handed to StreamResponse through the factory rather than
                // being disposed here.
                var stream = File.Open(location, FileMode.Open);
                Response response = new StreamResponse(
                    () => stream, 
                    "application/vs.excel");
                response = response.AsAttachment("preview.csv");
                // The cookie is scoped to "/" so it is visible on every path of the site.
                response.Cookies.Add(new Nancy.Cookies.NancyCookie("fileDownload", "true") { Path = "/" });
                return response;
            };

            // Imports a CSV using a chosen conversion template for a chosen company, or, when
            // Preview is true, only renders the converted result for download.
            Post["/template"] = o =>
            {
                if (!Request.Files.Any())
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoFileProvided" } } },
                        HttpStatusCode.BadRequest);
                }

                if (string.IsNullOrEmpty(Request.Form.CompanyId))
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoCompanySelected" } } },
                        HttpStatusCode.BadRequest);
                }

                if (string.IsNullOrEmpty(Request.Form.TemplateId))
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoTemplateSelected" } } },
                        HttpStatusCode.BadRequest);
                }

                var importFile = Request.Files.FirstOrDefault();
                // Only the name is checked, and with Contains, so "data.csv.txt" passes.
                if (!importFile.Name.ToLower().Contains(".csv"))
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_FileNotCSV"} } },
                        HttpStatusCode.BadRequest);
                }

                var filePath = SaveImportFile(importFile.Value);
                var companyId = Request.Form.CompanyId.ToString();
                var templateId = Request.Form.TemplateId.ToString();
                // Preview and AllowImportWithNegativeValues must be "true" or "false" in any case;
                // Convert.ToBoolean throws FormatException on other text such as "1".
                var doPreview = Convert.ToBoolean(Request.Form.Preview.ToString());
                var allowImportWithNegativeValues = Convert.ToBoolean(Request.Form.AllowImportWithNegativeValues.ToString());

                var importer = new ConversionTemplateImporter(_logger, _session, templateId, companyId, filePath, allowImportWithNegativeValues);

                if (!doPreview)
                {
                    try
                    {
                        // A fresh list is assigned before Import so that the response reports only
                        // the rows this import skipped.
                        importer.NotImportedList = new System.Collections.Generic.List<string>();
                        importer.Import(doPreview, allowImportWithNegativeValues);
                    }
                    catch (ImportValidationException ex)
                    {
                        // CustomMessageId overrides the generic validation id when set. This
                        // response is a bare { Type } object with no Errors wrapper and no error
                        // status.
                        var validationId = string.IsNullOrWhiteSpace(ex.CustomMessageId) ? "UI_DataMgmt_Import_Error_Validation" : ex.CustomMessageId;
                        return Response.AsJson(new { Type = validationId });
                    }
                    catch (ImportPayrollsOutOfRangeException ex)
                    {
                        return Response.AsJson(new ImportResultModel()
                        {
                            IsSuccess = false,
                            Errors = new object[] { new { Type = ex.Message } }
                        }, HttpStatusCode.BadRequest);
                    }
                    catch (ImportingLockedQuarterException ex)
                    {
                        return Response.AsJson(new ImportResultModel()
                        {
                            IsSuccess = false,
                            Errors = new object[] { new { Type = ex.Message } }
                        }, HttpStatusCode.BadRequest);
                    }

                    // The uploaded CSV is deleted only after the import has succeeded.
                    File.Delete(filePath);

                    Bus.Send(new AuditCommand
                    {
                        Message = string.Format("Import of Sage/Quickbooks file {0} for company {1} succeeded.", importFile.Name, companyId)
                    });

                    return Response.AsJson(new { Success = true, NotImportedList = importer.NotImportedList });
                }

                // preview
                var result = importer.Preview();
                // The preview goes to a new random .csv under the same temp path that
                // IsInTempFolder checks, so the Location returned below passes that check in GET
                // /template/preview.
                var previewPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".csv");
                using (var stream = File.CreateText(previewPath))
                {
                    stream.Write(result);
                }

                return Response.AsJson(new { Location = previewPath, Success = true });
            };

            // Imports a text file of the selected TextImportType through TextImporter.
            Post["/text"] = o =>
            {
                if (!Request.Files.Any())
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoFileProvided" } } },
                        HttpStatusCode.BadRequest);
                }

                TextImportType importType;
                try
                {
                    // Any parse failure, such as a missing or unknown name, is reported as no type
                    // selected. Enum.Parse also accepts a numeric string even when it matches no
                    // named member.
                    importType = (TextImportType)Enum.Parse(typeof(TextImportType), Request.Form.TextImportType);
                }
                catch (Exception)
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoImportTypeSelected" } } },
                        HttpStatusCode.BadRequest);
                }

                string employeesSkip = Request.Form.EmployeesSkip.Value;
                string contractorsSkip = Request.Form.ContractorsSkip.Value;

                // A missing or non-boolean AllowImportWithNegativeValues falls back to false
                // instead of failing the request.
                var allowImportWithNegativeValues = false;
                try
                {
                    allowImportWithNegativeValues = Convert.ToBoolean(Request.Form.AllowImportWithNegativeValues.ToString());
                }
                catch (Exception)
                {
                    allowImportWithNegativeValues = false;
                }

                // && binds tighter than ||, so this is true for an Employee import with
                // EmployeesSkip "1" or a Contractor import with ContractorsSkip "1". For example,
                // Contractor with EmployeesSkip "1" and ContractorsSkip "0" gives false.
                var ssnSkipSelected = importType == TextImportType.Employee && employeesSkip == "1" || importType == TextImportType.Contractor && contractorsSkip == "1";
                
                var textFile = Request.Files.First();

                var filePath = SaveImportFile(textFile.Value);
                var importer = new TextImporter(_logger, filePath, importType, ssnSkipSelected, allowImportWithNegativeValues);

                // The error responses below carry no explicit status code, so they go out with
                // Nancy's default status, unlike the BadRequest responses above.
                try
                {
                    importer.Import();
                }
                catch (ImportValidationException ex)
                {
                    var validationId = string.IsNullOrWhiteSpace(ex.CustomMessageId) ? "UI_DataMgmt_Import_Error_Validation" : ex.CustomMessageId;
                    return Response.AsJson(new { Type = validationId });
                }
                catch (ImportFieldValidationdException ex)
                {
                    var validationId = string.IsNullOrWhiteSpace(ex.CustomMessageId) ? "UI_DataMgmt_Import_Error_Validation" : ex.CustomMessageId;
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[]
                        {
                            new { Type = validationId, ValidationMessage = ex.ValidationMessage, Parameters = new[] { ex.Field, ex.LineNumber.ToString() } }
                        }
                    });
                }
                catch (ImportMissingRequiredFieldException ex)
                {
                    var validationId = string.IsNullOrWhiteSpace(ex.CustomMessageId) ? "UI_DataMgmt_Import_Error_MissingRequiredField" : ex.CustomMessageId;
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[]
                        {
                            new { Type = validationId, Parameters = new[] { ex.Field, ex.LineNumber.ToString() } }
                        }
                    });
                }
                catch (FileHelpers.FileHelpersException ex)
                {
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[]
                        {
                            new { Type = ex.Message}
                        }
                    });
                }
                catch (ImportingLockedQuarterException ex)
                {
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[] { new { Type = ex.Message }}
                    });
                }
                catch (ImportPayrollsOutOfRangeException ex)
                {
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[] { new { Type = ex.Message } }
                    });
                }
                finally
                {
                    // The finally block deletes the saved file whether the import succeeded,
                    // returned an error or threw an exception that is not caught here.
                    File.Delete(filePath);
                }

                Bus.Send(new AuditCommand
                {
                    Message = string.Format("Import of {0} data from {1} succeeded.", importType.ToString(), textFile.Name)
                });

                return Response.AsJson(new { Success = true, DisplaySuccess = true });
            };

            // Imports a TuChequera file of the selected record type for a company through
            // TuChequeraImporter.
            Post["/tuChequera"] = o =>
            {
                if (!Request.Files.Any())
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoFileProvided" } } },
                        HttpStatusCode.BadRequest);
                }

                TuChequeraImportType importType;
                try
                {
                    importType = (TuChequeraImportType)Enum.Parse(typeof(TuChequeraImportType), Request.Form.TuChequeraImportType);
                }
                catch (Exception)
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoImportTypeSelected" } } },
                        HttpStatusCode.BadRequest);
                }

                string companyId;
                try
                {
                    // A failing cast of CompanyId is reported as no company selected.
                    companyId = (string)Request.Form.CompanyId;
                }
                catch (Exception)
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = "UI_Import_Message_NoCompanySelected" } } },
                        HttpStatusCode.BadRequest);
                }

                var textFile = Request.Files.First();

                var filePath = SaveImportFile(textFile.Value);
                var importer = new TuChequeraImporter(_logger, filePath, importType);
                // Holds the SSNs that Import reports as skipped; it starts empty so the Count
                // check below is well defined.
                var skippedSSNs = new System.Collections.Generic.List<string>();

                try
                {
                    skippedSSNs = importer.Import(companyId);
                }
                catch (ImportMissingRequiredFieldException ex)
                {
                    var validationId = string.IsNullOrWhiteSpace(ex.CustomMessageId) ? "UI_DataMgmt_Import_Error_MissingRequiredField" : ex.CustomMessageId;
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[]
                        {
                            new { Type = validationId, Parameters = new[] { ex.Field, ex.LineNumber.ToString() } }
                        }
                    });
                }
                catch (FileHelpers.FileHelpersException ex)
                {
                    return Response.AsJson(new ImportResultModel { Errors = new object[] { new { Type = ex.Message } } });
                }
                catch (ImportingLockedQuarterException ex)
                {
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[] { new { Type = ex.Message } }
                    });
                }
                catch (ImportPayrollsOutOfRangeException ex)
                {
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[] { new { Type = ex.Message } }
                    });
                }
                finally
                {
                    File.Delete(filePath);
                }

                // The audit is sent even when some SSNs were skipped.
                Bus.Send(new AuditCommand
                {
                    Message = string.Format("Import from TuChequera {0} for company {1} succeeded.", textFile.Name, companyId)
                });

                if (skippedSSNs.Count > 0)
                {
                    // The response flags skipped SSNs with IsSuccess still true. RecordType is
                    // "payroll" for a Payroll import and "payment" for any other type.
                    return Response.AsJson(new ImportResultModel { IsSuccess = true, SkippedSSN = true, SkippedSSNs = skippedSSNs, RecordType = importType == TuChequeraImportType.Payroll ? "payroll" : "payment" });
                }

                return Response.AsJson(new { Success = true, DisplaySuccess = true });
            };

            // Imports from the existing PRPay17 database on this machine; no file is uploaded for
            // this route.
            Post["/fromPRPayPreviousVersion"] = o =>
            {
                try
                {
                    // The skip flag is true only when the skipExistingCompanies query value is
                    // exactly "3".
                    ralmeviaImporter.ImportFromExistingDatabase(Request.Query["skipExistingCompanies"].ToString() == "3");
                }
                catch (Exception e)
                {
                    // Every exception is reported as BadRequest, with its message as the error
                    // Type.
                    return Response.AsJson(new ImportResultModel
                    {
                        Errors = new object[] { new { Type = e.Message } }
                    }, HttpStatusCode.BadRequest);
                }

                Bus.Send(new AuditCommand { Message = "Import from the local PRPay17 database succeeded." });
                return Response.AsJson(new { Success = true });
            };

            // Imports a PRPay17 backup file uploaded by the client.
            Post["/fromPRPayWithFile"] = o =>
            {
                if (!Request.Files.Any())
                {
                    return Response.AsJson(
                        new ImportResultModel
                        {
                            Errors = new object[] { new { Type = "UI_DataMgmt_Import_Error_NoFile" } }
                        }, HttpStatusCode.BadRequest);
                }

                var backupFile = Request.Files.FirstOrDefault();
                // As with the zip route, either a ".backup" name anywhere in the file name or an
                // octet-stream content type is enough to pass.
                if (!backupFile.Name.ToLower().Contains(".backup") && !backupFile.ContentType.Contains("application/octet-stream"))
                {
                    return Response.AsJson(
                        new ImportResultModel
                        {
                            Errors = new object[] { new { Type = "UI_DataMgmt_Import_PRPayNext_Message_WrongFormat" } }
                        }, HttpStatusCode.BadRequest);
                }

                // The upload is saved with a .backup extension, not the default .csv.
                var filePath = SaveImportFile(backupFile.Value, ".backup");

                try
                {
                    // DuplicateCompany "3" is passed as true; any other value passes false.
                    ralmeviaImporter.ImportFromBackupFile(filePath, Request.Form.DuplicateCompany.ToString() == "3");
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ImportResultModel {Errors = new dynamic[] {new {Type = ex.Message}}},
                        HttpStatusCode.BadRequest);
                }
                finally
                {
                    // The existence check keeps the delete from throwing on a path that is no
                    // longer present.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }

                Bus.Send(new AuditCommand { Message = string.Format("Import from PRPay17 backup {0} succeeded.", backupFile.Name) });
                return Response.AsJson(new { Success = true });
            };
        }

        /// <summary>
        /// Reports whether a path resolves to somewhere under the system temp folder, and returns
        /// false for any path that GetFullPath cannot handle.
        /// </summary>
        private static bool IsInTempFolder(string path)
        {
            try
            {
                // Resolving both sides with GetFullPath removes ".." segments, so a path such as
                // temp\..\other\x resolves outside the folder and fails the check.
                var baseDir = Path.GetFullPath(Path.GetTempPath());
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // The trailing separator stops a sibling folder from matching by prefix: with
                    // base "C:\Temp\", the path "C:\Temp2\x" does not match.
                    baseDir += Path.DirectorySeparatorChar;
                }
                var fullPath = Path.GetFullPath(path);
                // The comparison ignores case.
                return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A malformed or null path makes GetFullPath throw, and that is reported as not in
                // the temp folder.
                return false;
            }
        }

        /// <summary>
        /// Copies an uploaded stream to a new file under the temp path, named with a 32-character
        /// hex GUID plus the given extension, and returns the file's full path.
        /// </summary>
        string SaveImportFile(Stream importFile, string extension = ".csv")
        {
            string filePath = Path.Combine(
                Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + extension);
            using (Stream file = File.OpenWrite(filePath))
            {
                // The stream is rewound before reading, and it must support seeking because
                // Position and Length are both used.
                importFile.Position = 0;
                // The whole upload is buffered in memory at once, in an array sized to the
                // stream's Length.
                var inputData = new byte[importFile.Length];
                importFile.Read(inputData, 0, inputData.Length);
                file.Write(inputData, 0, inputData.Length);
            }
            return filePath;
        }

        /// <summary>
        /// Writes the uploaded zip to a temp file, extracts it into a new temp folder and returns
        /// that folder's path; the caller is responsible for deleting the folder.
        /// </summary>
        private string Decompress(Stream backupFile)
        {
            var zipPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".zip");

            using (Stream file = File.OpenWrite(zipPath))
            {
                backupFile.Position = 0;
                var inputData = new byte[backupFile.Length];
                backupFile.Read(inputData, 0, inputData.Length);
                file.Write(inputData, 0, inputData.Length);
            }

            var dbfFilesFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", ""));

            var fastZip = new FastZip();
            // SharpZipLib's FastZip extracts every entry into dbfFilesFolder, since the file
            // filter is null.
            fastZip.ExtractZip(zipPath, dbfFilesFolder, null);

            // The temporary zip is no longer needed once it has been extracted, so it is removed
            // here.
            File.Delete(zipPath);
            return dbfFilesFolder;
        }
    }
}
