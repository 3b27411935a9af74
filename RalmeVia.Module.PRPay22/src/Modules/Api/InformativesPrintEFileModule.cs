/*
 * Exposes the HTTP routes for informative tax forms: producing PDFs and e-file text files,
 * recording and editing e-file confirmation numbers, and loading, saving and recalculating the
 * summary forms 480.6B1, 480.6SP2, 480.30, 480.7C1, 480.7B17 and 480.7B17B. Each route reads the
 * query string or binds the request body, checks it, and hands the work to the bus: Execute runs a
 * saga that returns a result, Query reads data and Send issues a command. Two routes are meant to
 * be called in order. POST /pdf returns a ResultFileId, a base64 and URL encoded path that GET
 * /pdf decodes to stream the file. GET /file writes a backup copy into the same forms backup
 * folder and returns the batch id that POST /file/confirmationNumber later needs. Most failures
 * come back as a 400 with a JSON or plain-text message rather than as an unhandled exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Nancy;
using Nancy.Cookies;
using Nancy.Helpers;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public partial class InformativesPrintEFileModule : NancyModule
    {
        /// <summary>
        /// Every route below is registered relative to the base path from RoutesConfig. Nancy runs
        /// each lambda once per matching request, so the routes share no per-request state except
        /// what they pass through the bus and the backup folder.
        /// </summary>
        public InformativesPrintEFileModule() : base(RoutesConfig.Instance.ApiInformativesPdfEFile)
        {
            // Streams a file back from the forms backup folder, given the encoded id that POST
            // /pdf put in ResultFileId.
            Get["/pdf"] = _ =>
            {
                // fileId holds the value of model.ResultFileId, which is the file path turned into
                // base64 and then URL-encoded.
                string encodedFileId = Request.Query["fileId"];

                // A missing or blank id stops the request before anything touches the disk.
                if (string.IsNullOrWhiteSpace(encodedFileId))
                    throw new ArgumentException("Error while processing your request. The required argument 'fileId' was missing.", "fileId");

                // Undoes the two steps done when ResultFileId was built, in reverse order:
                // URL-decode first, then turn the base64 back into the path text.
                string decodedFileId = Nancy.Helpers.HttpUtility.UrlDecode(encodedFileId).FromBase64();
                string backupPath = PathHelper.GetFormsBackupDestinationPath();
                // If the decoded id is already a rooted path, Path.Combine returns it unchanged
                // and ignores backupPath. The containment check below is what keeps the final path
                // inside the backup folder in either case.
                string filePath = Path.Combine(backupPath, decodedFileId);

                // Both a path that resolves outside the backup folder and a file that does not
                // exist give the same "not found" message. The message quotes the encoded id as
                // the client sent it, not the decoded path.
                if (!IsWithinFolder(backupPath, filePath) || !File.Exists(filePath))
                    throw new Exception("The file with id '" + encodedFileId + "' was not found on the hard drive.");

                // FileShare.Read lets other readers open the same backup file while this response
                // is streaming it.
                var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                // FileResponse calls the lambda to get the stream that was already opened above.
                // The final true is its forceDownload argument (compare the named forceDownload:
                // false in GET /pdf/selected), and the decoded id serves as both the MIME lookup
                // key and the download name.
                return new FileResponse(() => fileStream, MimeTypes.GetMimeType(decodedFileId), decodedFileId, true);
            };

            // Builds the PDF for one informative form type through the matching create-PDF saga
            // and returns the bound model with ResultFileId filled in, so the client can then
            // fetch the file from GET /pdf.
            Post["/pdf"] = _ =>
            {
                try
                {
                    // companyId comes from the query string, while the print options come from the
                    // bound request model.
                    string companyId = (string)Request.Query["companyId"];
                    InformativesPrintModel model = this.Bind<InformativesPrintModel>();

                    // The form text from the model is turned into the enum value that selects the
                    // saga below.
                    InformativeType informativeType = QueryHelper.GetInformativeType(model.Form);

                    // Each handled case overwrites this with the path the saga returns; the
                    // default case returns early, so the empty value is never encoded.
                    string filePath = string.Empty;

                    // Every case follows the same pattern, differing only in the saga type. Each
                    // saga gets the company id and the whole print model and returns the path of
                    // the PDF it wrote.
                    switch (informativeType)
                    {
                        // Forms 480.6A
                        case InformativeType.I480_6A:
                            filePath = Bus.Execute<string>(new I480_6ACreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.6B
                        case InformativeType.I480_6B:
                            filePath = Bus.Execute<string>(new I480_6BCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.6C
                        case InformativeType.I480_6C:
                            filePath = Bus.Execute<string>(new I480_6CCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.6D
                        case InformativeType.I480_6D:
                            filePath = Bus.Execute<string>(new I480_6DCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.6G
                        case InformativeType.I480_6G:
                            filePath = Bus.Execute<string>(new I480_6GCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.6SP
                        case InformativeType.I480_6SP:
                            filePath = Bus.Execute<string>(new I480_6SPCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7
                        case InformativeType.I480_7:
                            filePath = Bus.Execute<string>(new I480_7CreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7A
                        case InformativeType.I480_7A:
                            filePath = Bus.Execute<string>(new I480_7ACreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7B
                        case InformativeType.I480_7B:
                            filePath = Bus.Execute<string>(new I480_7BCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7C
                        case InformativeType.I480_7C:
                            filePath = Bus.Execute<string>(new I480_7CCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7D
                        case InformativeType.I480_7D:
                            filePath = Bus.Execute<string>(new I480_7DCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7E
                        case InformativeType.I480_7E:
                            filePath = Bus.Execute<string>(new I480_7ECreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7F
                        case InformativeType.I480_7F:
                            filePath = Bus.Execute<string>(new I480_7FCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        // Forms 480.7G
                        case InformativeType.I480_7G:
                            filePath = Bus.Execute<string>(new I480_7GCreatePdfSaga { CompanyId = companyId, PrintOptions = model });
                            break;
                        default:
                            // Any type without a case here, for example the 6B1, 30 or 7C1 summary
                            // forms, ends as a 400 JSON message and no PDF is produced.
                            return Response.AsJson(new { Message = "Could not determine the informative type." }, HttpStatusCode.BadRequest);
                    }

                    // An audit entry is written only for a real print: when Reprint or Preview is
                    // set, the PDF is still produced but nothing is audited. The message records
                    // model.EFileConfirmationNumber as sent by the client.
                    if (!model.Reprint && !model.Preview)
                    {
                        // Audit User
                        Bus.Send(new AuditCommand
                        {
                            Message = $"Informative {informativeType} EFileConfirmationNumber was assigned for CompanyId: {companyId} and the following EFileConfirmationNumber: {model.EFileConfirmationNumber} was assigned."
                        });
                    }

                    // Give view the filename to get the PDF later
                    model.ResultFileId = System.Web.HttpUtility.UrlEncode(filePath.ToBase64());

                    // The client gets back its own model with ResultFileId added, wrapped in a
                    // data property.
                    return Response.AsJson(new { data = model }, HttpStatusCode.OK);
                }
                catch (Exception ex)
                {
                    // Every exception above, including those thrown inside a saga, turns into a
                    // 400 with the exception message, so callers never see a 500 from this route.
                    return Response.AsJson(new { Message = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // W2 File
            Get["/file"] = _ =>
            {
                // Builds the e-file text file for one form type. This section reads the request
                // values, works out the file type and record type codes, and then runs the
                // matching create-e-file saga.
                bool resubmit;
                // Form, companyId and BatchId are read from the query string through Nancy's
                // dynamic Query, and are null when absent.
                string informativeType = Request.Query.Form;
                string companyId = Request.Query.companyId;
                string batchId = Request.Query.BatchId;
                // A missing or unparsable Resubmit leaves resubmit false, because TryParse sets
                // its out value to false when it fails.
                bool.TryParse(Request.Query.Resubmit, out resubmit);

                // A blank or missing AmendmentReason falls back to the fixed text "Correcciones".
                string amendmentReason = !string.IsNullOrWhiteSpace(Request.Query.AmendmentReason) ? Request.Query.AmendmentReason : "Correcciones";

                string encodedFileType = Request.Query.FileType;
                DocumentType formType;
                // FileType must name a DocumentType member. Enum.TryParse is case-sensitive here
                // and also accepts a numeric string. An unknown value throws before any bus call,
                // and because this is outside the try below, the error is not turned into a 400.
                if (!Enum.TryParse(encodedFileType, out formType))
                    throw new Exception("Unrecognized document type.");

                // company.Id is used directly below, so this route expects the company to exist.
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                byte[] file;

                // The same helper POST /pdf uses turns the Form text into the form enum; that
                // value picks the saga and also feeds the output file name.
                InformativeType form = QueryHelper.GetInformativeType(informativeType);

                // If the company does not have any existing EFileCOnfirmationNumbers, default to
                // the original
                var confirmationNumbersQuery = Bus.Query<InformativesEFileConfirmationNumbersQuery.Result>(new InformativesEFileConfirmationNumbersQuery
                {
                    InformativeType = form,
                    CompanyId = company.Id
                });
                // recordType and fileType are the one-letter codes given to the sagas; the switch
                // below assigns both on every path that does not throw.
                string recordType;
                string fileType;

                // Codes by request: an Original with no saved confirmation numbers gives file "O"
                // and record "O"; an Original when numbers already exist gives "A" and "O";
                // Amended gives "E" and "A"; Deleted gives "E" and "X".
                switch (formType)
                {
                    case DocumentType.Original:
                        // Whether any confirmation number is already on file for this company and
                        // form decides whether an Original request is sent as a fresh original or
                        // as an addition.
                        if (confirmationNumbersQuery.ConfirmationNumbers.Count == 0)
                        {
                            fileType = "O"; // Original
                            recordType = "O";
                        }
                        else
                        {
                            // The company has filed this form before, so the file type switches to
                            // "A" while records stay "O". The same condition labels the file name
                            // "Added" further down.
                            fileType = "A";
                            recordType = "O";
                        }
                        break;
                    // Amended and Deleted share file type "E" and differ only in the record type
                    // code.
                    case DocumentType.Amended:
                        fileType = "E";
                        recordType = "A"; // Amended
                        break;
                    case DocumentType.Deleted:
                        fileType = "E";
                        recordType = "X"; // To Delete
                        break;
                    default:
                        // This should never, ever happen.
                        throw new ArgumentOutOfRangeException();
                }

                // Everything from here to the end of the switch is wrapped so that saga failures
                // come back as a plain-text 400 instead of an exception.
                try
                {
                    // The batch id is checked inside the try, so a missing one returns its message
                    // as a 400 body. It is needed both by the saga and by the cookie set at the
                    // end.
                    if (string.IsNullOrWhiteSpace(batchId))
                        throw new Exception("Didn't receive a batch Id from the client. Please try again in a few seconds. If this persists, please report the issue so that we can fix it as soon as possible.");

                    // Most cases pass on the file and record types worked out above. The 6B1, 30,
                    // 6SP2, 7B1_7, 7B1_7B and 7C1 cases instead hard-code "A" for both codes,
                    // whatever DocumentType was requested.
                    switch (form)
                    {
                        case InformativeType.I480_6A:
                            file = Bus.Execute<byte[]>(new Informative4806A_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_6B:
                            file = Bus.Execute<byte[]>(new Informative4806B_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        // One of the cases that ignores the computed codes: it always sends file
                        // type "A" and record type "A", while still passing the requested
                        // DocumentType.
                        case InformativeType.I480_6B1:
                            file = Bus.Execute<byte[]>(new Informative4806B1Amended_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = "A",
                                RecordType = "A",
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_6C:
                            file = Bus.Execute<byte[]>(new Informative4806C_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_30:
                            file = Bus.Execute<byte[]>(new Informative48030_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = "A",
                                RecordType = "A",
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_6D:
                            file = Bus.Execute<byte[]>(new Informative4806D_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_6G:
                            file = Bus.Execute<byte[]>(new Informative4806G_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_6SP:
                            file = Bus.Execute<byte[]>(new Informative4806SP_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_6SP2:
                            file = Bus.Execute<byte[]>(new Informative4806SP2Amended_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = "A",
                                RecordType = "A",
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7:
                            file = Bus.Execute<byte[]>(new Informative4807_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7B1_7:
                            file = Bus.Execute<byte[]>(new Informative4807B1_7_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = "A",
                                RecordType = "A",
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7B1_7B:
                            file = Bus.Execute<byte[]>(new Informative4807B1_7B_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = "A",
                                RecordType = "A",
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7A:
                            file = Bus.Execute<byte[]>(new Informative4807A_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7B:
                            file = Bus.Execute<byte[]>(new Informative4807B_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7C:
                            file = Bus.Execute<byte[]>(new Informative4807C_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7C1:
                            file = Bus.Execute<byte[]>(new Informative4807C1_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = "A",
                                RecordType = "A",
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7D:
                            file = Bus.Execute<byte[]>(new Informative4807D_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7E:
                            file = Bus.Execute<byte[]>(new Informative4807E_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7F:
                            file = Bus.Execute<byte[]>(new Informative4807F_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        case InformativeType.I480_7G:
                            file = Bus.Execute<byte[]>(new Informative4807G_CreateEFileSaga
                            {
                                CompanyId = company.Id,
                                Resubmit = resubmit,
                                BatchId = batchId,
                                FileType = fileType,
                                RecordType = recordType,
                                DocumentType = formType,
                                AmendmentReason = amendmentReason
                            });
                            break;
                        // A form type with no e-file saga throws here; the general catch below
                        // turns this into a 400 carrying this message.
                        default:
                            throw new Exception("Unable to recognize form type.");
                    }
                }
                catch (W2MissingDataException w2Ex)
                {
                    // The missing-data case answers with the message, then "||||", then the
                    // related records joined by "^^^^". For example, message "Missing data" with
                    // records R1 and R2 gives "Missing data||||R1^^^^R2", which the client can
                    // split on those markers.
                    Nancy.Response missingDataResponse = $"{w2Ex.Message}||||{string.Join("^^^^", w2Ex.RelatedRecords)}";
                    missingDataResponse.StatusCode = HttpStatusCode.BadRequest;
                    return missingDataResponse;
                }
                catch (Exception ex)
                {
                    // Nancy turns the string into a plain-text Response; its status is then set to
                    // 400. This catch has to stay after the more specific W2MissingDataException
                    // catch, because C# rejects a derived-type catch placed after a base-type one.
                    Nancy.Response errorResponse = ex.Message;
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;
                    return errorResponse;
                }

                // The application record supplies the year used in the file name.
                var application = Bus.Query<Application>(new ApplicationQuery());
                // Substring(2) drops the first two characters, so a four-character year keeps only
                // its last two digits; a year shorter than two characters would throw here.
                string year = application.Year.Substring(2);
                // The label matches the code choice above: "Added" when the company already has
                // numbers and an Original was requested, otherwise the DocumentType name such as
                // "Original", "Amended" or "Deleted".
                string ct = confirmationNumbersQuery.ConfirmationNumbers.Count > 0 && formType == DocumentType.Original ? "Added" : formType.ToString();
                // The payer name is cleaned by PathHelper before it goes into a file name.
                string coName = PathHelper.CleanCompanyName(CompanyHelper.GetPayerName(company));
                // The form enum name loses every "I" and "_", so I480_6A becomes 4806A. The name
                // then reads F4806AY{year}_{company}_{label}_{MMddyyyy-HHmmss}.txt, using the
                // server's local time.
                string fileName = $"F{form.ToString().Replace("I", string.Empty).Replace("_", string.Empty)}Y{year}_{coName}_{ct}_{DateTime.Now:MMddyyyy-HHmmss}.txt";

                // Backup file locally
                File.WriteAllBytes(Path.Combine(PathHelper.GetFormsBackupDestinationPath(), fileName), file);

                // A copy is written to the backup folder before the response is built, so the file
                // stays on disk even if the download fails. The response is then served from
                // memory, with the stream position set to 0 so it is read from the first byte.
                var fileStream = new MemoryStream(file) { Position = 0 };

                // The batch id goes back to the client as a cookie with path "/", so it is visible
                // to every route of the site, and the file is sent as a forced download.
                return new FileResponse(() => fileStream, MimeTypes.GetMimeType(fileName), fileName, true).WithCookie(new NancyCookie("batchId", batchId) { Path = "/" });
            };

            // W2 Confirmation #
            Post["/file/confirmationNumber"] = _ =>
            {
                // Saves the confirmation number the client received after filing a generated
                // e-file, linking it to the batch id used when that file was built.
                string companyId = (string)Request.Query["companyId"];

                // A missing company gives a 400 here, before any other input is checked.
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                    return Response.AsJson(new { Message = "Internal error. Please try again." }, HttpStatusCode.BadRequest);

                InformativeType form;
                // Unlike the helper used by the other routes, this parses the form query value
                // directly as an enum name, so it must match a member name exactly.
                if (!Enum.TryParse((string)Request.Query.form, out form))
                    return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                string efileConfirmationNumber = Request.Query.efileConfirmationNumber;
                string batchId = Request.Query.batchId;
                string encodedFileType = Request.Query.fileType;

                // The checks run in order: confirmation number, then batch id, then document type,
                // and the first failure decides the message.
                if (string.IsNullOrWhiteSpace(efileConfirmationNumber))
                    return Response.AsJson(new { Message = "EFile Confirmation Number cannot be blank." }, HttpStatusCode.BadRequest);

                if (string.IsNullOrWhiteSpace(batchId))
                    return Response.AsJson(new { Message = "Unable to determine the batch Id. Please report this error." }, HttpStatusCode.BadRequest);

                DocumentType fileType;
                // fileType must parse to a DocumentType member, with the same parsing rules as
                // FileType in GET /file.
                if (!Enum.TryParse(encodedFileType, out fileType))
                    return Response.AsJson(new { Message = "Unable to determine the document type. This should never _ever_ happen." }, HttpStatusCode.BadRequest);

                try
                {
                    // The number is stored upper-cased, and it is tied to the records through the
                    // batch id and document type, not through individual record ids.
                    Bus.Send(new InformativesSaveEfileConfirmationNumberByBatchIdCommand
                    {
                        InformativeType = form,
                        CompanyId = company.Id,
                        BatchId = batchId,
                        EFileConfirmationId = efileConfirmationNumber.ToUpper(),
                        FileType = fileType
                    });
                }
                catch (Exception ex)
                {
                    // Errors raised while sending the command come back as a JSON 400 with the
                    // exception message.
                    return Response.AsJson(new {Message = ex.Message}, HttpStatusCode.BadRequest);
                }

                // Success returns the plain text "Ok" with Nancy's default 200 status.
                return "Ok";
            };

            // Returns every e-file confirmation number for a company and form, using the same
            // lookup as POST /pdf/precheck.
            Get["/efileNumbers/getall"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                // Form is passed on unchanged, including any "Amended" suffix, unlike the
                // mass-assign routes that strip it.
                string informativeType = Request.Query["Form"];

                return Response.AsJson(new { data = GetAllEfileNumbers(companyId, informativeType) }, HttpStatusCode.OK);
            };

            // Gives one confirmation number to the records of a company and form in a single
            // command, then writes an audit entry.
            Post["/efileNumbers/massAssign"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                string eFileConfirmationNumber = Request.Query["EFileConfirmationNumber"];
                string encodedInformativeType = Request.Query["Form"];
                bool amended;

                bool.TryParse(Request.Query["FilterByAmended"], out amended);

                // Both the number and the form are required; companyId is not checked here.
                if (string.IsNullOrWhiteSpace(eFileConfirmationNumber) || string.IsNullOrWhiteSpace(encodedInformativeType))
                    return Response.AsJson(new { Message = "Missing EFile Confirmation Number or Form Type." }, HttpStatusCode.BadRequest);

                // The "Amended" suffix is removed before the form is looked up, so a form value
                // and its amended variant resolve to the same enum value.
                InformativeType informativeType = QueryHelper.GetInformativeType(encodedInformativeType.Replace("Amended", string.Empty));

                // Whether the amended records are targeted comes from the Form text containing
                // "Amended"; the number is upper-cased before it is stored.
                var command = new InformativesEFileConfirmationNumberMassAssignCommand
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = eFileConfirmationNumber.ToUpper(),
                    InformativeType = informativeType,
                    Amended = encodedInformativeType.Contains("Amended")
                };

                // The audit entry is sent after the command, and it records the number as typed,
                // before upper-casing.
                Bus.Send(command);

                // Audit User
                Bus.Send(new AuditCommand
                {
                    Message = $"Informative {informativeType} EFileConfirmationNumber was mass assigned for CompanyId: {companyId} and the following EFileConfirmationNumber: {eFileConfirmationNumber} was assigned."
                });

                // Returning the status code alone gives an empty 200 body.
                return HttpStatusCode.OK;
            };

            // Mirror of massAssign: same inputs, same checks and same "Amended" handling, but it
            // sends the mass-deassign command instead.
            Post["/efileNumbers/massDeassign"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                string eFileConfirmationNumber = Request.Query["EFileConfirmationNumber"];
                string encodedInformativeType = Request.Query["Form"];
                bool amended;

                bool.TryParse(Request.Query["FilterByAmended"], out amended);

                if (string.IsNullOrWhiteSpace(eFileConfirmationNumber) || string.IsNullOrWhiteSpace(encodedInformativeType))
                    return Response.AsJson(new { Message = "Missing EFile Confirmation Number or Form Type." }, HttpStatusCode.BadRequest);

                // The suffix is stripped here exactly as in massAssign, and the command's Amended
                // flag again comes from the Form text.
                InformativeType informativeType = QueryHelper.GetInformativeType(encodedInformativeType.Replace("Amended", string.Empty));

                var command = new InformativesEFileConfirmationNumberMassDeassignCommand
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = eFileConfirmationNumber.ToUpper(),
                    InformativeType = informativeType,
                    Amended = encodedInformativeType.Contains("Amended")
                };

                // The audit entry, sent after the command, records the number as typed.
                Bus.Send(command);

                // Audit User
                Bus.Send(new AuditCommand
                {
                    Message = $"Informative {informativeType} was mass deassign for CompanyId: {companyId} and the following EFileConfirmationNumber: {eFileConfirmationNumber} was mass deassigned."
                });

                return HttpStatusCode.OK;
            };

            // W2 6B1
            Get["/i4806B1"] = _ =>
            {
                // Returns the 480.6B1 summary for a company. A stored record is used as it is
                // unless forceRefresh is set or no record exists; in those cases it is rebuilt
                // from the summary reducer.
                string companyId = (string)Request.Query["companyId"];
                bool forceRefresh;
                bool.TryParse(Request.Query["forceRefresh"], out forceRefresh);

                // Company check
                string id = Request.Query["id"];
                // fromReducer is set to true only in the else branch, when the stored record is
                // used unchanged, and stays false when the record is rebuilt from the reducer. It
                // is passed as the second argument to CalculateTotals.
                bool fromReducer = false;
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                // company.Id is used without a null check, so an unknown companyId fails here.
                I480_6B1 i480_6B1 = Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = company.Id });

                // A rebuild happens when nothing is stored yet or when the client asks for one
                // with forceRefresh.
                if (i480_6B1 == null || forceRefresh)
                {
                    Informative4806B1SummaryReducer.Result summaryReducer = Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery { CompanyId = company.Id });

                    I480_6B1Part3 part3 = null;

                    // When a stored record exists, its Part3 (the itemized tax withheld rows) is
                    // carried over, so a refresh rebuilds the other parts from the reducer but
                    // keeps what was itemized by hand.
                    if (i480_6B1 != null)
                        part3 = i480_6B1.Part3;

                    i480_6B1 = InformativeMapping.Map6B1FromReducer(summaryReducer);
                    // The reducer mapping's Part3 is replaced either by the kept Part3 or by a new
                    // one with an empty row list.
                    i480_6B1.Part3 = part3 ?? new I480_6B1Part3 { ItemizedTaxWithheld = new List<I4806B1Part3ItemizedTaxWithheld>() };

                    if (part3 != null) { }
                    else
                    {
                        // Only a brand-new Part3 gets 35 blank itemized rows; a Part3 that was
                        // kept from the stored record is left as it was.
                        for (int i = 0; i < 35; i++)
                        {
                            i480_6B1.Part3.ItemizedTaxWithheld.Add(new I4806B1Part3ItemizedTaxWithheld());
                        }
                    }
                }
                else
                {
                    // The stored record is used unchanged, and this is the case that marks it for
                    // CalculateTotals.
                    fromReducer = true;
                }

                var calculate = new CalculateInformative4806B1();

                // The entity is mapped to the model AutoMapper uses for this form, and
                // CalculateTotals returns the model that is sent back.
                I480_6B1NewModel new480_6B1Model = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_6B1NewModel>(i480_6B1), fromReducer);

                // On a forced refresh the rebuilt record has no stored id, so the client's id is
                // put back. The POST for this form looks the record up by Id, so it will then
                // update the existing record instead of creating a new one.
                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    new480_6B1Model.Id = id;

                return Response.AsJson(new { data = new480_6B1Model }, HttpStatusCode.OK);
            };

            Post["/i4806B1"] = _ =>
            {
                // Saves a 480.6B1 sent by the client and returns it recalculated.
                string companyId = (string)Request.Query["companyId"];
                // isPart3 comes straight from the query value; when true, only Part3 is taken from
                // the client.
                bool isPart3 = Request.Query["isPart3"];
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                I480_6B1NewModel c = this.Bind<I480_6B1NewModel>();

                I480_6B1 entity = new I480_6B1();

                // A new entity is used when the model has no Id or when no record matches that Id,
                // so an unknown Id creates a new record instead of failing.
                if (!string.IsNullOrWhiteSpace(c.Id))
                    entity = Bus.Query<I480_6B1>(new I480_6B1Query { Id = c.Id }) ?? new I480_6B1();

                // An unknown company gives a null CompanyId on the entity instead of an exception.
                entity.CompanyId = company?.Id;
                entity.TotalCount = c.TotalCount;
                // In a Part3-only save the stored Part1 and Part2 are kept; otherwise both are
                // replaced from the client. On a new entity the kept parts are whatever a new
                // I480_6B1 starts with.
                entity.Part1 = isPart3 ? entity.Part1 : this.Map<I480_6B1Part1>(c.Part1);
                entity.Part2 = isPart3 ? entity.Part2 : this.Map<I480_6B1Part2>(c.Part2);
                // Part3 is always replaced from the client, in both modes.
                entity.Part3 = this.Map<I480_6B1Part3>(c.Part3);

                // The entity is saved before the totals are recalculated, so what is stored is the
                // client's data and not the recalculated values.
                Bus.Send(new I480_6B1SaveCommand { I480_6B1 = entity});

                var calculate = new CalculateInformative4806B1();
                // The saved entity is mapped back and recalculated, with true passed as the second
                // argument to CalculateTotals.
                c = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_6B1NewModel>(entity), true);

                // I480_6B1 section 3 didn't show dividends fields
                c.Part2.Dividends106213.AmountPaid = entity.Part2.Dividends106213.AmountPaid;
                // Together with the lines around it, this puts back the four dividend amounts as
                // they were saved on the entity, so the response shows those values and not what
                // CalculateTotals produced for them.
                c.Part2.Dividends106213.TaxWithheld = entity.Part2.Dividends106213.TaxWithheld;
                c.Part2.DividendsTotals.AmountPaid = entity.Part2.DividendsTotals.AmountPaid;
                c.Part2.DividendsTotals.TaxWithheld = entity.Part2.DividendsTotals.TaxWithheld;

                return Response.AsJson(new { data = c }, HttpStatusCode.OK);
            };

            // Recalculates a 480.6B1 model sent by the client without saving it.
            Post["/calculate/i4806B1"] = _ =>
            {
                I480_6B1NewModel i480_6B11NewModel = this.Bind<I480_6B1NewModel>();
                var calculate = new CalculateInformative4806B1();

                i480_6B11NewModel = calculate.CalculateTotals(i480_6B11NewModel, true);

                // The response is the view model itself, not wrapped in data, and has status 203
                // NonAuthoritativeInformation instead of 200.
                return Response.AsJson(this.Map<I480_6B1ViewModel>(i480_6B11NewModel), HttpStatusCode.NonAuthoritativeInformation);
            };


            // W2 6SP2
            Get["/i4806SP2"] = _ =>
            {
                // Returns the 480.6SP2 summary: the stored record, or one rebuilt from the reducer
                // when nothing is stored or forceRefresh is set.
                string companyId = (string)Request.Query["companyId"];
                bool forceRefresh;
                bool.TryParse(Request.Query["forceRefresh"], out forceRefresh);

                // Company check
                string id = Request.Query["id"];
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                I480_6SP2 i480_6SP2 = Bus.Query<I480_6SP2>(new I480_6SP2Query {CompanyId = company.Id});

                // Unlike 6B1 and 30, a rebuild keeps nothing from the stored record, and no
                // fromReducer flag is passed to the calculation.
                if (i480_6SP2 == null || forceRefresh)
                {
                    Informative4806SP2SummaryReducer.Result summaryReducer = Bus.Query<Informative4806SP2SummaryReducer.Result>(new Informative4806SP2SummaryQuery { CompanyId = company.Id });

                    i480_6SP2 = InformativeMapping.Map4806SP2FromReducer(summaryReducer);
                }

                CalculateInformative4806SP2 calculate = new CalculateInformative4806SP2();
                // CalculateI4806SP2 takes the mapped model and returns the model that is sent
                // back.
                I480_6SP2NewModel i480_6SP2NewModel = calculate.CalculateI4806SP2(AutoMapper.Mapper.Map<I480_6SP2NewModel>(i480_6SP2));

                // On a forced refresh the client's id is put back onto the rebuilt model, so the
                // POST for this form updates that record.
                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    i480_6SP2NewModel.Id = id;

                return Response.AsJson(new { data = i480_6SP2NewModel }, HttpStatusCode.OK);
            };

            Post["/i4806SP2"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                I480_6SP2NewModel i480_6SP2Model = this.Bind<I480_6SP2NewModel>();

                I480_6SP2 i480_6SP2Entity = new I480_6SP2();

                // The stored record is loaded when the model has an Id that is found; otherwise a
                // new entity is saved.
                if (!string.IsNullOrWhiteSpace(i480_6SP2Model.Id))
                    i480_6SP2Entity = Bus.Query<I480_6SP2>(new I480_6SP2Query { Id = i480_6SP2Model.Id }) ?? new I480_6SP2();

                i480_6SP2Entity.CompanyId = company?.Id;
                i480_6SP2Entity.AmountPaid = this.Map<I480_6SP2AmountPaid>(i480_6SP2Model.AmountPaid);
                i480_6SP2Entity.AmountWithheld = this.Map<I480_6SP2AmountWithheld>(i480_6SP2Model.AmountWithheld);
                // The totals are taken as the client sent them, not recomputed before saving.
                i480_6SP2Entity.TotalAmountPaid = i480_6SP2Model.TotalAmountPaid;
                i480_6SP2Entity.TotalAmountWithheld = i480_6SP2Model.TotalAmountWithheld;

                // The entity is saved before the recalculation, so the stored totals are the
                // client's values.
                Bus.Send(new I480_6SP2SaveCommand { I480_6SP2 = i480_6SP2Entity });

                CalculateInformative4806SP2 calculate = new CalculateInformative4806SP2();
                // The response comes from the saved entity after recalculation.
                i480_6SP2Model = calculate.CalculateI4806SP2(AutoMapper.Mapper.Map<I480_6SP2NewModel>(i480_6SP2Entity));

                return Response.AsJson(new { data = i480_6SP2Model }, HttpStatusCode.OK);
            };

            Post["/calculate/i4806SP2"] = _ =>
            {
                I480_6SP2NewModel i480_6SP2NewModel = this.Bind<I480_6SP2NewModel>();
                CalculateInformative4806SP2 calculate = new CalculateInformative4806SP2();

                i480_6SP2NewModel = calculate.CalculateI4806SP2(i480_6SP2NewModel);

                // As with 6B1, the recalculation-only route returns the bare view model with
                // status 203.
                return Response.AsJson(this.Map<I480_6SP2ViewModel>(i480_6SP2NewModel), HttpStatusCode.NonAuthoritativeInformation);
            };

            // W2 48030
            Get["/i48030"] = _ =>
            {
                // Returns the 480.30 summary, following the same rebuild rules as 6B1.
                string companyId = (string)Request.Query["companyId"];
                bool forceRefresh;
                bool.TryParse(Request.Query["forceRefresh"], out forceRefresh);

                // Company check
                string id = Request.Query["id"];
                bool fromReducer = false;
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                // company.Id is used without a null check, as in the other summary GET routes.
                I480_30 i48030 = Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });

                // A rebuild happens when nothing is stored or when forceRefresh is set.
                if (i48030 == null || forceRefresh)
                {
                    Informative48030SummaryReducer.Result summaryReducer = Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery { CompanyId = company.Id });

                    I480_30Part3 part3 = null;

                    // The stored Part3 is kept across a rebuild, so the itemized rows survive a
                    // refresh from the reducer.
                    if (i48030 != null)
                        part3 = i48030.Part3;

                    i48030 = InformativeMapping.Map30FromReducer(summaryReducer);
                    // The reducer mapping's Part3 is replaced by the kept one, or by a new Part3
                    // with an empty row list.
                    i48030.Part3 = part3 ?? new I480_30Part3 { ItemizedTaxWithheld = new List<I48030Part3ItemizedTaxWithheld>() };

                    if (part3 != null) { }
                    else
                    {
                        // A new Part3 gets 35 blank itemized rows; a kept Part3 keeps its own
                        // rows.
                        for (int i = 0; i < 35; i++)
                        {
                            i48030.Part3.ItemizedTaxWithheld.Add(new I48030Part3ItemizedTaxWithheld());
                        }
                    }
                }
                else
                {
                    // fromReducer is true only when the stored record is used unchanged, as in the
                    // 6B1 route.
                    fromReducer = true;
                }

                CalculateInformative480_30 calculate = new CalculateInformative480_30();

                // The flag is passed to CalculateTotals together with the mapped model.
                I480_30NewModel new48030Model = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_30NewModel>(i48030), fromReducer);

                // On a forced refresh the client's id is put back so a later POST updates the same
                // record.
                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    new48030Model.Id = id;

                return Response.AsJson(new { data = new48030Model }, HttpStatusCode.OK);
            };

            Post["/i48030"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                I480_30NewModel i48030 = this.Bind<I480_30NewModel>();

                I480_30 entity = new I480_30();

                // Loads the stored record by Id when there is one; a missing Id or no match
                // creates a new entity.
                if (!string.IsNullOrWhiteSpace(i48030.Id))
                    entity = Bus.Query<I480_30>(new I480_30Query { Id = i48030.Id }) ?? new I480_30();

                entity.CompanyId = company?.Id;
                entity.TotalCount = i48030.TotalCount;
                // This route has no Part3-only mode: every part and the act flag are always
                // replaced from the client.
                entity.ProfesionalAndAdvisorAct48 = i48030.ProfesionalAndAdvisorAct48;
                entity.Part1 = this.Map<I480_30Part1>(i48030.Part1);
                entity.Part2 = this.Map<I480_30Part2>(i48030.Part2);
                // All three parts are mapped from the client model before the save.
                entity.Part3 = this.Map<I480_30Part3>(i48030.Part3);

                Bus.Send(new I480_30SaveCommand { I480_30 = entity });

                CalculateInformative480_30 calculate = new CalculateInformative480_30();
                // The saved entity is recalculated with true as the second argument and returned.
                i48030 = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_30NewModel>(entity), true);

                return Response.AsJson(new { data = i48030 }, HttpStatusCode.OK);
            };

            Post["/calculate/i48030"] = _ =>
            {
                I480_30NewModel i480_3NewModel = this.Bind<I480_30NewModel>();
                var calculate = new CalculateInformative480_30();

                i480_3NewModel = calculate.CalculateTotals(i480_3NewModel, true);

                // Unlike the 6B1 and 6SP2 recalculation routes, this one returns 200.
                return Response.AsJson(this.Map<I480_30ViewModel>(i480_3NewModel), HttpStatusCode.OK);
            };

            // W2 7C1
            Get["/i4807C1"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                bool forceRefresh;
                bool.TryParse(Request.Query["forceRefresh"], out forceRefresh);

                // Company check
                string id = Request.Query["id"];
                bool fromReducer = false;
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                // Returns the 480.7C1 summary. A stored record is used unless none exists or
                // forceRefresh is set.
                I480_7C1 i4807c1 = Bus.Query<I480_7C1>(new I480_7C1Query { CompanyId = company.Id });

                // A rebuild maps straight from the reducer; this form has no itemized Part3 to
                // keep.
                if (i4807c1 == null || forceRefresh)
                {
                    Informative4807C1SummaryReducer.Result summaryReducer = Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery { CompanyId = company.Id });

                    i4807c1 = InformativeMapping.Map7C1FromReducer(summaryReducer);
                }
                else
                {
                    // fromReducer is true only when the stored record is used unchanged.
                    fromReducer = true;
                }

                CalculateInformative4807C1 calculate = new CalculateInformative4807C1();
                // The mapped model and the flag go to CalculateTotals, and the client's id is put
                // back after a forced refresh.
                I480_7C1NewModel i480_7C1NewModel = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_7C1NewModel>(i4807c1), fromReducer);

                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    i480_7C1NewModel.Id = id;

                return Response.AsJson(new { data = i480_7C1NewModel }, HttpStatusCode.OK);
            };

            Post["/i4807C1"] = _ =>
            {
                // companyId is stored as sent; this route does not look the company up first.
                string companyId = (string)Request.Query["companyId"];

                I480_7C1NewModel c = this.Bind<I480_7C1NewModel>();

                I480_7C1 entity = new I480_7C1();

                // A missing Id, or an Id with no match, gives a new entity.
                if (!string.IsNullOrWhiteSpace(c.Id))
                    entity = Bus.Query<I480_7C1>(new I480_7C1Query { Id = c.Id }) ?? new I480_7C1();

                // Unlike the 6B1, 6SP2 and 30 POST routes, the raw query value is stored as
                // CompanyId.
                entity.CompanyId = companyId;
                entity.TotalCount = c.TotalCount;

                // Each withholding amount and TotalTaxWithheld are copied one by one from the
                // client as sent, without being recomputed.
                entity.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = c.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans;
                entity.TaxWithheldFromLumpSumDistributions20 = c.TaxWithheldFromLumpSumDistributions20;
                entity.TaxWithheldFromLumpSumDistributions10 = c.TaxWithheldFromLumpSumDistributions10;
                entity.TaxWithheldDistributionsNonQualifiedPlans = c.TaxWithheldDistributionsNonQualifiedPlans;
                entity.TaxWithheldOtherDistributionsQualifiedPlans10 = c.TaxWithheldOtherDistributionsQualifiedPlans10;
                entity.TaxWithheldAnnuities = c.TaxWithheldAnnuities;
                entity.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = c.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount;
                entity.TaxWithheldDistributionsRetirementSavingsAccountProgram10 = c.TaxWithheldDistributionsRetirementSavingsAccountProgram10;
                entity.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = c.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10;
                entity.TaxWithheldNonresidentsDistributions = c.TaxWithheldNonresidentsDistributions;
                entity.TaxWithheldOtherDistributions = c.TaxWithheldOtherDistributions;
                entity.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = c.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;
                entity.TotalTaxWithheld = c.TotalTaxWithheld;
                
                // The monthly amounts are written onto the entity's existing Part2 object rather
                // than replacing it, so this depends on Part2 being non-null, including on a new
                // entity, and any Part2 members not listed keep their stored values.
                entity.Part2.January = c.Part2.January;
                entity.Part2.February = c.Part2.February;
                entity.Part2.March = c.Part2.March;
                entity.Part2.April = c.Part2.April;
                entity.Part2.May = c.Part2.May;
                entity.Part2.June = c.Part2.June;
                entity.Part2.July = c.Part2.July;
                entity.Part2.August = c.Part2.August;
                entity.Part2.September = c.Part2.September;
                entity.Part2.October = c.Part2.October;
                entity.Part2.November = c.Part2.November;
                entity.Part2.December = c.Part2.December;
                entity.Part2.Total = c.Part2.Total;

                // The entity is saved before the recalculation.
                Bus.Send(new I480_7C1SaveCommand { I480_7C1 = entity });

                CalculateInformative4807C1 calculate = new CalculateInformative4807C1();
                // The saved entity is recalculated with true and returned wrapped in data.
                c = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_7C1NewModel>(entity), true);

                return Response.AsJson(new { data = c }, HttpStatusCode.OK);
            };

            Post["/calculate/i4807C1"] = _ =>
            {
                I480_7C1NewModel i480_7C1Model = this.Bind<I480_7C1NewModel>();
                CalculateInformative4807C1 calculate = new CalculateInformative4807C1();

                // Recalculates without saving, then maps the result to the view model.
                i480_7C1Model = calculate.CalculateTotals(i480_7C1Model, true);

                I480_7C1ViewModel i480_7C1ViewModel = this.Map<I480_7C1ViewModel>(i480_7C1Model);

                // The view model is returned unwrapped with status 200.
                return Response.AsJson(i480_7C1ViewModel, HttpStatusCode.OK);
            };

            // W2 7B17
            Get["/i4807B17"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                bool forceRefresh;
                bool.TryParse(Request.Query["forceRefresh"], out forceRefresh);

                // Company check
                string id = Request.Query["id"];
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                // Returns the 480.7B17 summary: the stored record, or one rebuilt from the reducer
                // when nothing is stored or forceRefresh is set.
                I480_7B17 i480_7B17 = Bus.Query<I480_7B17>(new I480_7B17Query { CompanyId = company.Id });

                // This form has no fromReducer flag; the rebuild simply replaces the stored
                // values.
                if (i480_7B17 == null || forceRefresh)
                {
                    Informative4807B17SummaryReducer.Result summaryReducer = Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery { CompanyId = company.Id });

                    i480_7B17 = InformativeMapping.Map7B17FromReducer(summaryReducer);
                }

                CalculateInformative4807B17 calculate = new CalculateInformative4807B17();
                // This calculator's CalculateTotals takes only the model.
                I480_7B17NewModel i480_7B17NewModel = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_7B17NewModel>(i480_7B17));

                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    i480_7B17NewModel.Id = id;

                return Response.AsJson(new { data = i480_7B17NewModel }, HttpStatusCode.OK);
            };

            Post["/i4807B17"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                I480_7B17NewModel c = this.Bind<I480_7B17NewModel>();

                I480_7B17 entity = new I480_7B17();

                // A missing Id, or an Id with no match, gives a new entity.
                if (!string.IsNullOrWhiteSpace(c.Id))
                    entity = Bus.Query<I480_7B17>(new I480_7B17Query { Id = c.Id }) ?? new I480_7B17();

                // CompanyId is the raw query value, as in the 7C1 POST.
                entity.CompanyId = companyId;
                entity.TotalCount = c.TotalCount;
                entity.Interests17Prc = c.Interests17Prc;
                entity.IncomeFromSourcesWithingPr17Prc = c.IncomeFromSourcesWithingPr17Prc;
                entity.IncomeFromGovermentPensioners = c.IncomeFromGovermentPensioners;
                entity.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = c.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency;
                entity.Nonresidents = c.Nonresidents;
                entity.PenaltyWithheld = c.PenaltyWithheld;
                // Total is stored as the client sent it.
                entity.Total = c.Total;
                
                // The monthly values are copied onto the existing Part3 object, so Part3 must
                // already exist on the entity, and any members not listed keep their stored
                // values.
                entity.Part3.January = c.Part3.January;
                entity.Part3.February = c.Part3.February;
                entity.Part3.March = c.Part3.March;
                entity.Part3.April = c.Part3.April;
                entity.Part3.May = c.Part3.May;
                entity.Part3.June = c.Part3.June;
                entity.Part3.July = c.Part3.July;
                entity.Part3.August = c.Part3.August;
                entity.Part3.September = c.Part3.September;
                entity.Part3.October = c.Part3.October;
                entity.Part3.November = c.Part3.November;
                entity.Part3.December = c.Part3.December;
                entity.Part3.Total = c.Part3.Total;

                // The entity is saved before the recalculation.
                Bus.Send(new I480_7B17SaveCommand { I480_7B17 = entity });

                CalculateInformative4807B17 calculate = new CalculateInformative4807B17();
                // The saved entity is recalculated and returned wrapped in data.
                c = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_7B17NewModel>(entity));

                return Response.AsJson(new { data = c }, HttpStatusCode.OK);
            };

            Post["/calculate/i4807B17"] = _ =>
            {
                I480_7B17NewModel i480_7B17Model = this.Bind<I480_7B17NewModel>();
                CalculateInformative4807B17 calculate = new CalculateInformative4807B17();

                // Recalculates without saving and returns the view model with status 200.
                i480_7B17Model = calculate.CalculateTotals(i480_7B17Model);

                I480_7B17ViewModel i480_7B17ViewModel = this.Map<I480_7B17ViewModel>(i480_7B17Model);

                return Response.AsJson(i480_7B17ViewModel, HttpStatusCode.OK);
            };

            // W2 7B17B
            Get["/i4807B17B"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                bool forceRefresh;
                bool.TryParse(Request.Query["forceRefresh"], out forceRefresh);

                // Company check
                string id = Request.Query["id"];
                Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });

                // Returns the 480.7B17B summary with the same stored-or-rebuilt rule as 7B17.
                I480_7B17B i480_7B17B = Bus.Query<I480_7B17B>(new I480_7B17BQuery { CompanyId = company.Id });

                // A rebuild happens when nothing is stored or when forceRefresh is set.
                if (i480_7B17B == null || forceRefresh)
                {
                    Informative4807B17BSummaryReducer.Result summaryReducer = Bus.Query<Informative4807B17BSummaryReducer.Result>(new Informative4807B17BSummaryQuery { CompanyId = company.Id });

                    i480_7B17B = InformativeMapping.Map7B17BFromReducer(summaryReducer);
                }

                CalculateInformative4807B17B calculate = new CalculateInformative4807B17B();
                // Recalculated with the single-argument CalculateTotals before returning; the
                // client's id is put back after a forced refresh.
                I480_7B17BNewModel i480_7B17BNewModel = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_7B17BNewModel>(i480_7B17B));

                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    i480_7B17BNewModel.Id = id;

                return Response.AsJson(new { data = i480_7B17BNewModel }, HttpStatusCode.OK);
            };

            Post["/i4807B17B"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                I480_7B17BNewModel c = this.Bind<I480_7B17BNewModel>();

                I480_7B17B entity = new I480_7B17B();

                if (!string.IsNullOrWhiteSpace(c.Id))
                    entity = Bus.Query<I480_7B17B>(new I480_7B17BQuery { Id = c.Id }) ?? new I480_7B17B();

                // CompanyId is the raw query value, and a missing Id or one with no match gives a
                // new entity.
                entity.CompanyId = companyId;
                entity.TotalCount = c.TotalCount;
                entity.Interests17Prc = c.Interests17Prc;
                entity.IncomeFromSourcesWithingPr17Prc = c.IncomeFromSourcesWithingPr17Prc;
                entity.SubtotalTaxWithheldEducationalContributionAccounts = c.SubtotalTaxWithheldEducationalContributionAccounts;
                // TotalTaxWithheld is stored as the client sent it.
                entity.TotalTaxWithheld = c.TotalTaxWithheld;
                
                // The monthly values are copied onto the entity's existing Part3 object, as in the
                // 7B17 POST.
                entity.Part3.January = c.Part3.January;
                entity.Part3.February = c.Part3.February;
                entity.Part3.March = c.Part3.March;
                entity.Part3.April = c.Part3.April;
                entity.Part3.May = c.Part3.May;
                entity.Part3.June = c.Part3.June;
                entity.Part3.July = c.Part3.July;
                entity.Part3.August = c.Part3.August;
                entity.Part3.September = c.Part3.September;
                entity.Part3.October = c.Part3.October;
                entity.Part3.November = c.Part3.November;
                entity.Part3.December = c.Part3.December;
                entity.Part3.Total = c.Part3.Total;


                // The entity is saved, then recalculated and returned wrapped in data.
                Bus.Send(new I480_7B17BSaveCommand { I480_7B17B = entity });

                CalculateInformative4807B17B calculate = new CalculateInformative4807B17B();
                c = calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_7B17BNewModel>(entity));

                return Response.AsJson(new { data = c }, HttpStatusCode.OK);
            };

            Post["/calculate/i4807B17B"] = _ =>
            {
                I480_7B17BNewModel i480_7B17BModel = this.Bind<I480_7B17BNewModel>();
                CalculateInformative4807B17B calculate = new CalculateInformative4807B17B();

                // Recalculates without saving and returns the view model with status 200.
                i480_7B17BModel = calculate.CalculateTotals(i480_7B17BModel);

                I480_7B17BViewModel i480_7B17BViewModel = this.Map<I480_7B17BViewModel>(i480_7B17BModel);

                return Response.AsJson(i480_7B17BViewModel, HttpStatusCode.OK);
            };

            // Bulk edit
            Post["/efileNumbers/edit"] = _ =>
            {
                // Replaces one confirmation number with a corrected one across a company's records
                // for a form, then writes an audit entry.
                string companyId = (string)Request.Query.companyId;
                // The number to replace is passed on exactly as typed, while the correction is
                // upper-cased before it is stored.
                string eFileConfirmationNumber = Request.Query.EFileConfirmationNumber;
                string correctEFileConfirmationNumber = Request.Query.CorrectEFileConfirmationNumber;
                string form = Request.Query.Form;

                InformativeType informativeType;

                // The form is checked before the numbers, so a bad form gives "Unable to determine
                // the form." even when the numbers are blank. For example, "I480_6AAmended"
                // becomes "I480_6A", which must match an enum member name exactly.
                if (!Enum.TryParse(form.Replace("Amended", string.Empty), out informativeType))
                    return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                // Both the number being replaced and its correction must be given.
                if (string.IsNullOrWhiteSpace(eFileConfirmationNumber) || string.IsNullOrWhiteSpace(correctEFileConfirmationNumber))
                    return Response.AsJson(new { Message = "Missing EFile Confirmation Number or correction." }, HttpStatusCode.BadRequest);

                // No Amended flag is sent, so for this command the amended and non-amended
                // variants of a form share the same enum value.
                var command = new InformativesEFileConfirmationNumberBulkEditCommand
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = eFileConfirmationNumber,
                    CorrectEFileConfirmationNumber = correctEFileConfirmationNumber.ToUpper(),
                    Form = informativeType
                };

                // The command is sent before the audit entry.
                Bus.Send(command);

                // Audit User
                var auditCommand = new AuditCommand();
                // The audit text records the correction as typed, before upper-casing.
                auditCommand.Message = $"Informative {informativeType} EFileConfirmationNumber was edit for CompanyId: {companyId} and the following EFileConfirmationNumber: {eFileConfirmationNumber} was replaced by: {correctEFileConfirmationNumber}.";

                Bus.Send(auditCommand);

                // Success is an empty 200.
                return HttpStatusCode.OK;
            };

            // Builds one preview PDF for the records the client selected and shows it in the
            // browser. FormType and Ids come from model binding even though this is a GET.
            Get["/pdf/selected"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                EFileConfirmationNumberManagementModel c = this.Bind<EFileConfirmationNumberManagementModel>();
                InformativeType informativeType;

                // The "Amended" suffix is stripped before an exact enum parse, as in the other
                // selection routes.
                if (!Enum.TryParse(c.FormType.Replace("Amended", string.Empty), out informativeType))
                    return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                // The saga returns the combined PDF in a MemoryStream for the selected ids.
                var stream = Bus.Execute<MemoryStream>(new InformativesSelectPdfPreviewSaga
                {
                    CompanyId = companyId,
                    InformativeType = informativeType,
                    InformativeIds = c.Ids
                });

                // The position is reset so the response is read from the first byte, not from
                // where the writer left it.
                stream.Position = 0;

                // forceDownload is false, so the PDF named preview.pdf can open inline in the
                // browser.
                return new FileResponse(() => stream, MimeTypes.GetMimeType("preview.pdf"), "preview.pdf", forceDownload: false);
            };

            // Edit from selected
            Post["/efileNumbers/assignToSelected"] = _ =>
            {
                // Gives one confirmation number to specific record ids chosen by the client.
                string companyId = (string)Request.Query["companyId"];

                EFileConfirmationNumberManagementModel c = this.Bind<EFileConfirmationNumberManagementModel>();

                // The number and the form are required; an empty Ids list is not rejected here.
                if (string.IsNullOrWhiteSpace(c.EFileConfirmationNumber) || string.IsNullOrWhiteSpace(c.FormType))
                    return Response.AsJson(new { Message = "Missing EFile Confirmation Number or Form Type." }, HttpStatusCode.BadRequest);

                InformativeType informativeType;

                // FormType minus "Amended" must parse exactly to an enum member.
                if (!Enum.TryParse(c.FormType.Replace("Amended", string.Empty), out informativeType))
                    return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                // The number is upper-cased and sent with the selected ids.
                var command = new InformativesEFileConfirmationNumberAssignToIdsCommand
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = c.EFileConfirmationNumber.ToUpper(),
                    Form = informativeType,
                    Ids = c.Ids
                };

                // The command is sent before the audit entry.
                Bus.Send(command);

                // Audit User
                var auditCommand = new AuditCommand();
                // The audit text lists the upper-cased number and the ids joined by commas.
                auditCommand.Message = $"Informative {informativeType} EFileConfirmationNumber was manually assigned for CompanyId: {companyId} and the following EFileConfirmationNumber: {c.EFileConfirmationNumber.ToUpper()} was assigned to the following Ids: {string.Join(",", c.Ids.ToArray())}.";

                Bus.Send(auditCommand);

                return HttpStatusCode.OK;
            };

            // Edit from selected
            Post["/efileNumbers/deassignFromSelected"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                // Clears the confirmation number from the selected records by sending the assign
                // command with an empty number.
                EFileConfirmationNumberManagementModel c = this.Bind<EFileConfirmationNumberManagementModel>();
                
                // Only the form is required here, since no number is being set.
                if (string.IsNullOrWhiteSpace(c.FormType))
                    return Response.AsJson(new { Message = "Missing Form Type." }, HttpStatusCode.BadRequest);

                InformativeType informativeType;

                if (!Enum.TryParse(c.FormType.Replace("Amended", string.Empty), out informativeType))
                    return Response.AsJson(new { Message = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                // This is the same command as assignToSelected, sent with string.Empty as the
                // number.
                var command = new InformativesEFileConfirmationNumberAssignToIdsCommand
                {
                    CompanyId = companyId,
                    Form = informativeType,
                    Ids = c.Ids,
                    EFileConfirmationNumber = string.Empty
                };

                Bus.Send(command);

                // Audit User
                var auditCommand = new AuditCommand();
                // The audit text lists the cleared ids joined by commas.
                auditCommand.Message = $"Informative {informativeType} EFileConfirmationNumber was manually deassigned for CompanyId: {companyId} and the following Ids was deassigned: {string.Join(",", c.Ids.ToArray())}.";

                Bus.Send(auditCommand);

                return HttpStatusCode.OK;
            };

            // Find correction/form _from the frontend_
            // This is, in a sense, a bit of a hacky way to check for the correction
            // of informatives given the file initially loads all the informatives from the database
            // and pass it to the frontend in advance, so there's no way to search
            // within the client without loading /all/ the elements first in the JSON.
            // As such, this is a bit of a short route to take, just load the thing
            // from the backend with /one/ database hit.
            Post["/pdf/precheck"] = _ =>
            {
                // Reports whether the confirmation number the client typed already exists for the
                // company and the chosen form or correction, answering with data true or false.
                string companyId = (string)Request.Query["companyId"];
                InformativesPrintModel pdfModel = this.Bind<InformativesPrintModel>();

                // Actual selected form
                // (Correction vs. Form)
                string correctionOrForm = pdfModel.Form;

                // A blank number gives a 400 before any lookup.
                if (string.IsNullOrWhiteSpace(pdfModel.EFileConfirmationNumber))
                    return Response.AsJson(new { Message = "Missing EFile Confirmation Number." }, HttpStatusCode.BadRequest);

                // The form value is passed on unchanged, so the lookup is the same one GET
                // /efileNumbers/getall uses.
                var informativesEFileConfirmationNumbersQueryResult = GetAllEfileNumbers(companyId, correctionOrForm);

                foreach (string confirmationNumber in informativesEFileConfirmationNumbersQueryResult.ConfirmationNumbers)
                {
                    // Blank stored numbers are skipped so they can never match.
                    if (string.IsNullOrWhiteSpace(confirmationNumber)) continue;

                    // string.Equals here is an ordinal, case-sensitive comparison, and the first
                    // match ends the loop with true.
                    if (confirmationNumber.Equals(pdfModel.EFileConfirmationNumber))
                        return Response.AsJson(new { data = true }, HttpStatusCode.OK);
                }

                // No match, including when the company has no numbers at all, gives data false
                // with status 200.
                return Response.AsJson(new { data = false }, HttpStatusCode.OK);
            };
        }

        /// <summary>
        /// Returns true when path resolves to a location inside folder. GET /pdf uses it together
        /// with the file-exists check before opening a file.
        /// </summary>
        private static bool IsWithinFolder(string folder, string path)
        {
            // A null or empty folder stands for the current directory. GetFullPath resolves "."
            // and ".." segments, so the comparison below is made on the real locations.
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder that shares the same prefix from
            // passing. For example, root C:\Backup becomes C:\Backup\, and C:\Backup2\x.pdf no
            // longer starts with it.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            // The comparison ignores case. For example, C:\Backup\..\Other\x.pdf resolves to
            // C:\Other\x.pdf, which does not start with C:\Backup\, so the result is false.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
