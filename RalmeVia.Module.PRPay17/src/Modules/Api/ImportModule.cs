/*
 * Serves the import API for the payroll module: one endpoint lists companies and conversion
 * templates for the import screen, two save and delete templates, and the rest take an uploaded
 * file or the local database and pass it to an importer. The upload handlers follow one path:
 * reject requests with no file or a missing selection, copy the upload to a uniquely named path in
 * the system temp folder through SaveImportFile or Decompress, run an importer, delete the temp
 * copy, send an AuditCommand and return JSON. Error replies are ImportResultModel objects whose
 * Message is usually a UI resource key rather than display text. The injected session is kept in a
 * field and shared by the info, template and DBF handlers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses;
using Nancy.Validation;
using simplyCQRS;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Import;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using ICSharpCode.SharpZipLib.Zip;
using Raven.Client;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Logging;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Nancy module whose routes are all registered as lambdas in the constructor, so each handler
    /// captures the constructor's ralmeviaImporter directly while the session and logger are read
    /// from fields.
    /// </summary>
    public class ImportModule : NancyModule
    {
        private readonly ILogger _logger;
        private readonly IDocumentSession _session;

        /// <summary>
        /// The base call sets the route prefix, so every path registered below, such as /info, is
        /// relative to RoutesConfig.Instance.ApiImport.
        /// </summary>
        public ImportModule(IDocumentSession session, ILogger logger, RalmeViaImporter ralmeviaImporter)
            : base(RoutesConfig.Instance.ApiImport)
        {
            _logger = logger;
            _session = session;

            // Builds the data for the import screen: every company from the Company_Search index
            // and every conversion template, each mapped to its client model.
            Get["/info"] = o =>
            {
                var importInfoModel = new ImportInfoModel();

                // As<Company>() projects the index result type onto the stored document type, so
                // iterator.Current.Document below is a Company.
                var companies = _session.Query<Company_Search.Result, Company_Search>().As<Company>();
                // Streaming walks every matching result instead of one page of a normal query, so
                // the list is not cut off by Raven's default page size.
                using (var iterator = _session.Advanced.Stream(companies))
                {
                    while (iterator.MoveNext())
                        importInfoModel.Companies.Add(this.Map<CompanyModel>(iterator.Current.Document));
                }

                var templates = _session.Query<ConversionTemplate, ConversionTemplate_All>();
                using (var iterator = _session.Advanced.Stream(templates))
                {
                    while (iterator.MoveNext())
                        importInfoModel.Templates.Add(this.Map<TemplateModel>(iterator.Current.Document));
                }

                // Templates are sorted by Name for display, while companies keep the order the
                // stream returned them in.
                if (importInfoModel.Templates != null)
                    importInfoModel.Templates = importInfoModel.Templates.OrderBy(m => m.Name).ToList();

                return Response.AsJson(importInfoModel, HttpStatusCode.OK);
            };

            // Imports a zipped DBF backup: extract it to a temp folder, validate it against
            // existing companies, then import.
            Post["/prpay13"] = o =>
            {
                var files = Request.Files;
                if (!files.Any())
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_DataMgmt_Import_Error_NoFile" }}
                    }, HttpStatusCode.BadRequest);

                var file = files.FirstOrDefault();

                // The upload passes if its name contains .zip or its content type is octet-stream;
                // for example data.txt sent as application/octet-stream is accepted, while
                // data.txt sent as text/plain is rejected.
                if (!file.Name.ToLower().Contains(".zip") && !file.ContentType.Contains("application/octet-stream"))
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_DataMgmt_Import_Error_Format" } }
                    }, HttpStatusCode.BadRequest);

                _logger.Info(string.Format("Decompressing {0}", file.Name));

                // Decompress returns a new temp folder holding the extracted files, which
                // DbfImporter reads from.
                var decompressedDir = Decompress(file.Value);
                var importer = new DbfImporter(_session, decompressedDir, _logger);

                var validate = importer.Validate();
                // DuplicateCompany works as a mode: with "1", any company that Validate reports as
                // already existing stops the request before anything is imported; with "3" the
                // import runs with its second flag set; other values import with that flag clear.
                if (Request.Form["DuplicateCompany"] == "1" && validate.Companies.Existings.Count != 0)
                {
                    // Each entry is the EIN, a space and the name, for example "12-3456789 Sample
                    // Co".
                    var duplicatecompanies = validate.Companies.Existings.Select(c => c.EIN + " " + c.Name).ToArray();

                    _logger.Info(string.Format("Duplicate company: " + string.Join(", ", duplicatecompanies)));
                    
                    // IsSuccess is true although nothing was imported; the DuplicateCompany flag
                    // and list mark this reply as a stop for duplicates rather than a finished
                    // import.
                    return Response.AsJson(new ImportResultModel() { IsSuccess = true, DuplicateCompany = true, DuplicateCompanies = duplicatecompanies }, HttpStatusCode.OK);
                }
                
                // The first flag is true only when ImportContractorAsCompany is "1", the second
                // only when DuplicateCompany is "3".
                importer.Import(Request.Form["ImportContractorAsCompany"] == "1", Request.Form["DuplicateCompany"] == "3");

                // Removes the extraction folder and everything in it; this line runs only after
                // Import returns without throwing.
                Directory.Delete(decompressedDir, true);

                Bus.Send(new AuditCommand
                    {
                        Message = string.Format("Import of PRPay Classic backup {0} succeeded.", file.Name)
                    });

                return Response.AsJson(new { success = true }, HttpStatusCode.OK);
            };

            // Deletes the document whose id is in the query string through the store's database
            // commands, outside the session's tracked changes; the null etag means no concurrency
            // check is made.
            Delete[@"/template"] = o =>
            {
                try
                {
                    var id = (string)Request.Query["id"];

                    _session.Advanced.DocumentStore.DatabaseCommands.Delete(id, null);
                    _session.SaveChanges();

                    return HttpStatusCode.OK;
                }
                catch (Exception ex)
                {
                    // Any failure is returned as its message in a plain string response.
                    return ex.Message;
                }
            };

            // Creates or updates a template: an Id of null or "0" means a new ConversionTemplate,
            // any other Id loads the stored one, and the bound model's fields are then mapped onto
            // it.
            Put[@"/template"] = o =>
            {
                var templateModel = this.Bind<TemplateModel>();

                var validationResult = this.Validate(templateModel);
                // An invalid model returns the validation result as a 400 JSON body before
                // anything is loaded or stored.
                if (!validationResult.IsValid)
                    return Response.BadRequestAsJson(validationResult);

                var template = new ConversionTemplate();

                if (templateModel.Id != null && templateModel.Id != "0")
                    template = _session.Load<ConversionTemplate>(templateModel.Id);

                this.Map(templateModel, template);

                // Store assigns an id to a new template, so the response returns the stored entity
                // with its id rather than the submitted model.
                _session.Store(template);
                _session.SaveChanges();

                return Response.AsJson(new { data = template }, HttpStatusCode.OK);
            };

            // Sends back a preview CSV written earlier by POST /template, whose reply gave the
            // client this temp path as location.
            Get[@"/template/preview"] = o =>
            {
                if (Request.Query.Location == null)
                    return Response.AsJson("", HttpStatusCode.BadRequest);

                string fileLocation = Request.Query.Location;

                // The path must resolve inside the temp folder and exist, so files served here are
                // limited to those under the temp folder; anything else gets 400.
                if (!IsInTempFolder(fileLocation) || !File.Exists(fileLocation))
                    return Response.AsJson("", HttpStatusCode.BadRequest);

                Stream stream = File.Open(fileLocation, FileMode.Open);

                // The open stream is handed to Nancy through the delegate and sent as an
                // attachment named preview.csv.
                var response = new StreamResponse(() => stream, "application/vs.excel").AsAttachment("preview.csv");
                response.Cookies.Add(new Nancy.Cookies.NancyCookie("fileDownload", "true") { Path = "/" });

                return response;
            };

            // Previews or imports a CSV for one company through a conversion template; CompanyId,
            // TemplateId and Preview come from the form.
            Post["/template"] = o =>
            {
                var files = Request.Files;
                if (!files.Any())
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoFileProvided" } }
                    }, HttpStatusCode.BadRequest);
                
                if (string.IsNullOrEmpty(Request.Form.CompanyId))
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoCompanySelected" } }
                    }, HttpStatusCode.BadRequest);

                if (string.IsNullOrEmpty(Request.Form.TemplateId))
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoTemplateSelected" } }
                    }, HttpStatusCode.BadRequest);

                var file = files.FirstOrDefault();

                // Only the name is checked, after lowercasing: report.CSV passes, and so does
                // report.csv.bak because Contains is used.
                if (!file.Name.ToLower().Contains(".csv"))
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_Import_Message_FileNotCSV" } }
                    }, HttpStatusCode.BadRequest);


                var filePath = SaveImportFile(file.Value);
                var companyId = Request.Form.CompanyId.ToString();
                var templateId = Request.Form.TemplateId.ToString();

                // Preview must be text Convert.ToBoolean accepts, such as "true" or "False"; other
                // text throws FormatException.
                var isPreview = Convert.ToBoolean(Request.Form.Preview.ToString());

                var importer = new ConversionTemplateImporter(_logger, _session, templateId, companyId, filePath);
                // A preview writes the converted CSV to a new temp file and returns its path for
                // GET /template/preview; the import itself is not run.
                if (isPreview)
                {
                    var csv = importer.Preview();
                    var tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".csv");
                    using (var writer = File.CreateText(tempPath))
                    {
                        writer.Write(csv);
                    }

                    return Response.AsJson(new { location = tempPath, success = true }, HttpStatusCode.OK);
                }

                try
                {
                    // NotImportedList is set before Import and returned to the client as
                    // notImported once the import finishes.
                    importer.NotImportedList = new List<string>();

                    importer.Import(false);
                }
                catch (ImportPayrollsOutOfRangeException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.BadRequest);
                }
                catch (ImportingLockedQuarterException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.BadRequest);
                }

                File.Delete(filePath);
                Bus.Send(new AuditCommand
                {
                    Message = string.Format("Import of Sage/Quickbooks file {0} for company {1} succeeded.", file.Name, companyId)
                });

                return Response.AsJson(new { success = true, notImported = importer.NotImportedList }, HttpStatusCode.OK);
            };

            // Imports text data of the TextImportType named in the form.
            Post[@"/text"] = o =>
            {
                var files = Request.Files;
                if (!files.Any())
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoFileProvided" } }
                    }, HttpStatusCode.BadRequest);

                TextImportType type;
                try
                {
                    // Enum.Parse throws for a missing or unknown name, which is turned into the
                    // no-type message; a numeric string is also accepted by Enum.Parse.
                    type = (TextImportType)Enum.Parse(typeof(TextImportType), Request.Form.TextImportType);
                }
                catch (Exception)
                {
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoImportTypeSelected" } }
                    }, HttpStatusCode.BadRequest);
                }

                files = Request.Files;
                if (!files.Any())
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoFileProvided" } }
                    }, HttpStatusCode.BadRequest);

                var file = files.FirstOrDefault();

                // Each skip flag counts only for its matching type, so EmployeesSkip=1 on a
                // Contractor import has no effect; the two are merged into one skipExisting flag.
                var skipEmployees = type == TextImportType.Employee && (string)Request.Form.EmployeesSkip == "1";
                var skipContractors = type == TextImportType.Contractor && (string)Request.Form.ContractorsSkip == "1";
                var skipExisting = skipEmployees || skipContractors;

                var filePath = SaveImportFile(file.Value);

                // Unlike the DBF and template importers, TextImporter is not given the session.
                var importer = new TextImporter(_logger, filePath, type, skipExisting);
                // Known import errors are returned with status 200 and IsSuccess false, unlike the
                // template route, which answers 400; the finally block deletes the temp copy on
                // every outcome.
                try
                {
                    importer.Import();
                }
                catch (ImportMissingRequiredFieldException ex)
                {
                    // A missing-field error uses the exception's own message id when one is set,
                    // with the field and line number as arguments, for example Arguments ["SSN",
                    // "12"].
                    var customMessage = string.IsNullOrWhiteSpace(ex.CustomMessageId) ? "UI_DataMgmt_Import_Error_MissingRequiredField" : ex.CustomMessageId;
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = customMessage, Arguments = new string[] { ex.Field, ex.LineNumber.ToString() } } } }, HttpStatusCode.OK);
                }
                catch (FileHelpers.FileHelpersException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.OK);
                }
                catch (ImportingLockedQuarterException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.OK);
                }
                catch (ImportPayrollsOutOfRangeException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.OK);
                }
                finally
                {
                    File.Delete(filePath);
                }

                Bus.Send(new AuditCommand
                {
                    Message = string.Format("Import of {0} data from {1} succeeded.", type.ToString(), file.Name)
                });
                return Response.AsJson(new { success = true, error = true }, HttpStatusCode.OK);
            };

            // Imports TuChequera payroll or payment records for the company named in the form.
            Post[@"/tuChequera"] = o =>
            {
                var files = Request.Files;
                if (!files.Any())
                    return Response.AsJson(new ImportResultModel() {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoFileProvided" }}
                    }, HttpStatusCode.BadRequest);

                TuChequeraImportType type;
                try
                {
                    // An empty or unknown type name makes Enum.Parse throw, which returns the
                    // no-type message.
                    type = (TuChequeraImportType)Enum.Parse(typeof(TuChequeraImportType), Request.Form.TuChequeraImportType);
                }
                catch (Exception)
                {
                    return Response.AsJson(new ImportResultModel() {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoImportTypeSelected" }}
                    }, HttpStatusCode.BadRequest);
                }

                string company;
                try
                {
                    // A failed conversion of CompanyId to string is caught and reported as no
                    // company selected.
                    company = Request.Form.CompanyId;
                }
                catch (Exception)
                {
                    return Response.AsJson(new ImportResultModel() {
                        Errors = new object[] { new { Message = "UI_Import_Message_NoCompanySelected" }}
                    }, HttpStatusCode.BadRequest);
                }

                var file = files.First();

                var filePath = SaveImportFile(file.Value);

                var importer = new TuChequeraImporter(_logger, filePath, type);
                List<string> skippedIDs = new List<string>();
                try
                {
                    // Import returns the ids of records it skipped; an empty list leads to the
                    // plain success reply at the end.
                    skippedIDs = importer.Import(company);
                }
                catch (ImportMissingRequiredFieldException ex)
                {
                    var customMessage = string.IsNullOrWhiteSpace(ex.CustomMessageId) ? "UI_DataMgmt_Import_Error_MissingRequiredField" : ex.CustomMessageId;
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = customMessage, Arguments = new string[] { ex.Field, ex.LineNumber.ToString() } } } }, HttpStatusCode.OK);
                }
                catch (FileHelpers.FileHelpersException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.OK);
                }
                catch (ImportingLockedQuarterException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.OK);
                }
                catch (ImportPayrollsOutOfRangeException ex)
                {
                    return Response.AsJson(new ImportResultModel() { IsSuccess = false, Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.OK);
                }
                finally
                {
                    File.Delete(filePath);
                }

                Bus.Send(new AuditCommand
                {
                    Message = string.Format("Import from TuChequera {0} for company {1} succeeded.", file.Name, company)
                });

                // Skipped ids are returned in SkippedSSNs, with RecordType "payroll" for a Payroll
                // import and "payment" for any other type.
                if (skippedIDs.Count > 0)
                    return Response.AsJson(new ImportResultModel() { IsSuccess = true, SkippedSSN = true, SkippedSSNs = skippedIDs, RecordType = (type == TuChequeraImportType.Payroll) ? "payroll" : "payment" }, HttpStatusCode.OK);

                return Response.AsJson(new { success = true, error = true }, HttpStatusCode.OK);
            };

            // Imports from the local PRPay16 database; only a skipExistingCompanies query value of
            // "3" sets the importer's flag, and any exception becomes a 400 with its message.
            Post[@"/fromPRPay16Db"] = o =>
            {
                try
                {
                    ralmeviaImporter.ImportFromExistingDatabase(Request.Query["skipExistingCompanies"].ToString() == "3");
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ImportResultModel() { Errors = new object[] { new { Message = ex.Message } } }, HttpStatusCode.BadRequest);
                }

                Bus.Send(new AuditCommand
                {
                    Message = "Import from the local PRPay16 database succeeded."
                });

                return Response.AsJson(new { success = true }, HttpStatusCode.OK);
            };

            // Restores from an uploaded PRPay16 backup, accepted when the name contains .backup or
            // the content type is octet-stream.
            Post["/fromPRPay16WithFile"] = o =>
            {
                var files = Request.Files;
                if (!files.Any())
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_DataMgmt_Import_Error_NoFile" } }
                    }, HttpStatusCode.BadRequest);

                var file = files.FirstOrDefault();

                if (!file.Name.ToLower().Contains(".backup") && !file.ContentType.Contains("application/octet-stream"))
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = "UI_DataMgmt_Import_PRPayNext_Message_WrongFormat" } }
                    }, HttpStatusCode.BadRequest);


                // Saved with a .backup extension instead of the default .csv.
                var filePath = SaveImportFile(file.Value, ".backup");
                try
                {
                    ralmeviaImporter.ImportFromBackupFile(filePath, (string)Request.Form["DuplicateCompany"] == "3");
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ImportResultModel()
                    {
                        Errors = new object[] { new { Message = ex.Message } }
                    }, HttpStatusCode.BadRequest);
                }
                finally
                {
                    // The temp copy is removed whether the import succeeded or failed.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }

                Bus.Send(new AuditCommand
                {
                    Message = string.Format("Import from PRPay16 backup {0} succeeded.", file.Name)
                });

                return Response.AsJson(new { success = true }, HttpStatusCode.OK);
            };
        }

        /// <summary>
        /// GetFullPath resolves ".." segments before comparing; with temp C:\Temp\, the path
        /// C:\Temp\..\Windows\x.csv becomes C:\Windows\x.csv and fails. The trailing separator
        /// keeps a sibling such as C:\TempOther\ from matching the prefix, case is ignored, and
        /// paths GetFullPath rejects return false.
        /// </summary>
        private static bool IsInTempFolder(string path)
        {
            try
            {
                var baseDir = Path.GetFullPath(Path.GetTempPath());
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    baseDir += Path.DirectorySeparatorChar;

                var fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies an upload to a temp file named by a GUID without dashes plus the extension and
        /// returns the full path. Position is reset so a stream already read is copied from its
        /// start; Position and Length need a seekable stream, and the whole content is held in one
        /// byte array.
        /// </summary>
        private string SaveImportFile(Stream importFile, string extension = ".csv")
        {
            var filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + extension);
            using (var target = File.OpenWrite(filePath))
            {
                importFile.Position = 0;
                var bytes = new byte[importFile.Length];
                importFile.Read(bytes, 0, bytes.Length);
                target.Write(bytes, 0, bytes.Length);
            }

            return filePath;
        }

        /// <summary>
        /// Writes the zip to a temp file the same way as SaveImportFile, extracts it with FastZip
        /// and no file filter into a new GUID-named temp folder, deletes the zip and returns the
        /// folder for the caller to delete after importing.
        /// </summary>
        private string Decompress(Stream backupFile)
        {
            var zipFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".zip");
            using (var target = File.OpenWrite(zipFilePath))
            {
                backupFile.Position = 0;
                var bytes = new byte[backupFile.Length];
                backupFile.Read(bytes, 0, bytes.Length);
                target.Write(bytes, 0, bytes.Length);
            }

            var decompressedDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", ""));

            var fz = new FastZip();
            fz.ExtractZip(zipFilePath, decompressedDir, null);

            File.Delete(zipFilePath);

            return decompressedDir;
        }
    }
}
