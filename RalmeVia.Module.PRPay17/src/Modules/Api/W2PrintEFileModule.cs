/*
 * Serves HTTP endpoints for W-2PR forms and their W-2cPR corrections. The endpoints print the
 * forms to PDF, build the agency e-file, and manage the e-file confirmation numbers saved on each
 * record. Each route reads its inputs from the query string or the bound body and passes the work
 * to queries, commands or sagas on the bus. It then returns JSON, a bare status code, or a file
 * stream. POST /pdf returns file ids that are Base64 text which is then URL-encoded. The two GET
 * PDF routes undo both steps and check the path with IsInsideFolder before they open the file.
 */
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Extensions;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using System;
using System.IO;
using System.Linq;
using System.Web;
using NancyHttpUtility = Nancy.Helpers.HttpUtility;
using WebHttpUtility = System.Web.HttpUtility;

namespace RalmeVia.Module.PRPay17.Modules.Api {
    /// <summary>
    /// Routes are registered in the constructor, so each handler is a closure over the module
    /// instance and reads Request and Bus from it.
    /// </summary>
    public class W2PrintEFileModule : NancyModule {
        /// <summary>
        /// Every route below is relative to the base path that RoutesConfig supplies for this
        /// module.
        /// </summary>
        public W2PrintEFileModule() : base(RoutesConfig.Instance.ApiW2PdfEFile) {
            Get["/pdf/preview"] = _ => {
                string fileId = Request.Query.fileId;
                // The flag goes unchanged to FileResponse, while GET /pdf always passes true.
                bool forceDownload = Request.Query.forceDownload;
                if (string.IsNullOrWhiteSpace(fileId)) {
                    throw new ArgumentException("Error while processing your request. The required argument 'fileId' was missing.", "fileId");
                }

                // The id is undone in the reverse order of POST /pdf: URL-decode first, then
                // Base64. For example, "a.pdf" becomes "YS5wZGY=" and is sent as "YS5wZGY%3d".
                // Unlike GET /pdf, the decoded text is used as the path itself and is not joined
                // to a folder.
                string fileName = NancyHttpUtility.UrlDecode(fileId).FromBase64();
                // As in GET /pdf, the sandbox test runs before the existence test here. The
                // decoded id is a full path, and it must resolve under the system temp folder.
                if (!IsInsideFolder(fileName, Path.GetTempPath())) {
                    throw new Exception("The file with id '" + fileId + "' refers to a file outside of the sandbox.");
                }

                if (!File.Exists(fileName)) {
                    throw new Exception("The file with id '" + fileId + "' was not found on the hard drive.");
                }

                var fileInfo = new FileInfo(fileName);
                // FileShare.Read lets other readers open the file while this stream is held. The
                // stream is handed to FileResponse through a factory lambda and is not disposed
                // here.
                var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                return new FileResponse(
                    () => stream,
                    MimeTypes.GetMimeType(fileInfo.Name),
                    fileInfo.Name,
                    forceDownload
                    );
            };
            // Answers true when at least one record of the chosen form already carries the given
            // confirmation number.
            Post["/pdf/precheck"] = _ => {
                string companyId = Request.Query.companyId;
                var printOptions = this.Bind<W2PrintModel>();

                // A blank number returns 400 with a JSON error before any query is run.
                if (string.IsNullOrWhiteSpace(printOptions.EFileConfirmationNumber)) {
                    return Response.AsJson<JsonError>(new JsonError("Missing EFile Confirmation Number."), HttpStatusCode.BadRequest);
                }

                int count = 0;
                // Only "W-2PR" selects W-2 records. Any other Form value, including a missing one,
                // searches W-2c records.
                if (printOptions.Form == "W-2PR") {
                    count = Bus.Query<System.Collections.Generic.List<W2>>(new W2ByEfileConfirmationNumber {
                        CompanyId = companyId,
                        EFileConfirmationNumber = printOptions.EFileConfirmationNumber
                    }).Count;
                } else {
                    count = Bus.Query<System.Collections.Generic.List<W2C>>(new W2CByEfileConfirmationNumber {
                        CompanyId = companyId,
                        EFileConfirmationNumber = printOptions.EFileConfirmationNumber
                    }).Count;
                }

                return Response.AsJson<JsonValueResult<bool>>(new JsonValueResult<bool>(count > 0), HttpStatusCode.OK);
            };

            Get["/pdf"] = _ => {
                string fileId = Request.Query.fileId;

                if (string.IsNullOrWhiteSpace(fileId)) {
                    throw new ArgumentException("Error while processing your request. The required argument 'fileId' was missing.", "fileId");
                }
                // The decoded text is joined to the backup folder. If it is an absolute path,
                // Path.Combine returns it unchanged. If it holds ".." parts, such as "..\x.pdf",
                // it resolves outside the folder. The sandbox test below rejects both cases.
                string decodedFilename = NancyHttpUtility.UrlDecode(fileId).FromBase64();
                string backupFolder = PathHelper.GetFormsBackupDestinationPath();
                string path = Path.Combine(backupFolder, decodedFilename);
                if (!IsInsideFolder(path, backupFolder)) {
                    throw new Exception("The file with id '" + fileId + "' refers to a file outside of the sandbox.");
                }
                if (!File.Exists(path)) {
                    throw new Exception("The file with id '" + fileId + "' was not found on the hard drive.");
                }

                var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                // The download name is the decoded text itself, so it may still contain subfolder
                // parts.
                return new FileResponse(
                    () => stream,
                    MimeTypes.GetMimeType(decodedFilename),
                    decodedFilename,
                    true
                    );
            };
            // Builds the PDF through a saga and returns the bound print options with ResultFileId
            // set. Any exception becomes a 400 JSON error that carries its message.
            Post["/pdf"] = _ => {
                try {
                    string companyId = Request.Query.companyId;
                    var printOptions = this.Bind<W2PrintModel>();

                    // The confirmation number is upper-cased before the saga sees it. Blank or
                    // whitespace input is normalised to an empty string.
                    printOptions.EFileConfirmationNumber = !string.IsNullOrWhiteSpace(printOptions.EFileConfirmationNumber)
                                                         ? printOptions.EFileConfirmationNumber.ToUpper()
                                                         : string.Empty;

                    // The two form checks are independent. A Form that is neither "W-2PR" nor
                    // "W-2cPR" runs no saga and returns ResultFileId exactly as it was bound.
                    if (printOptions.Form == "W-2PR") {
                        // The saga returns a string. It is Base64-encoded and then URL-encoded,
                        // which are the same two layers the GET routes strip off.
                        printOptions.ResultFileId = WebHttpUtility.UrlEncode(Bus.Execute<string>(new W2CreatePdfSaga {
                            CompanyId = companyId,
                            PrintOptions = printOptions,
                            Preview = printOptions.Preview
                        }).ToBase64());
                    }

                    if (printOptions.Form == "W-2cPR") {
                        printOptions.ResultFileId = WebHttpUtility.UrlEncode(Bus.Execute<string>(new W2CCreatePdfSaga {
                            CompanyId = companyId,
                            PrintOptions = printOptions,
                            Preview = printOptions.Preview
                        }).ToBase64());
                    }

                    return Response.AsJson<JsonValueResult<W2PrintModel>>(new JsonValueResult<W2PrintModel>(printOptions), HttpStatusCode.OK);
                }
                catch (Exception ex) {
                    return Response.AsJson<JsonError>(new JsonError(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            // Builds the e-file for one agency and form, keeps a timestamped copy in the backup
            // folder, and streams the bytes back as a download. Validation failures return 400
            // with a message key or message text as the body.
            Get["/file"] = _ => {
                string form = Request.Query.Form;
                string agency = Request.Query.Agency;

                if (string.IsNullOrWhiteSpace(form) || string.IsNullOrWhiteSpace(agency))
                    return HttpStatusCode.BadRequest;

                // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other
                // non-blank text throws here, because this line sits outside the try block below.
                bool isResubmission = !string.IsNullOrWhiteSpace((string)Request.Query.Resubmitting) ? Convert.ToBoolean((string)Request.Query.Resubmitting) : false;
                string resubmitNumber = Request.Query.ResubmitNumber;
                // The agency name is matched without regard to case. A name that is not in
                // W2EFileType throws an ArgumentException.
                var selectedAgency = (W2EFileType)Enum.Parse(typeof(W2EFileType), agency, true);
                // The download name depends on agency and form. IRS with W-2PR gives
                // "SSW2REPORT.txt", and Hacienda with any other form gives "EFW2C.txt".
                string exportFilename = string.Format("{0}{1}.txt", selectedAgency == W2EFileType.IRS ? "SS" : string.Empty, form == "W-2PR" ? "W2REPORT" : "EFW2C");
                string companyId = Request.Query.companyId;
                var company = Bus.Query<Company>(new CompanyQuery {
                    CompanyId = companyId
                });

                // Every record must have a serial number before an e-file is built. The check
                // reads only the first page of up to 1024 records. It fails when there are no
                // records at all or when any record on that page has SerialNumber 0.
                if (form == "W-2PR") {
                    var res = (Response)"UI_W2_Message_MissingSerialNumber";
                    res.StatusCode = HttpStatusCode.BadRequest;
                    var w2st = Bus.Query<W2SearchQueryResult>(new W2SearchQuery {
                        CompanyId =company.Id,
                        PagingModel = new W2PagingModel {
                            currentPage = 1,
                            orderBy = W2SortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    });
                    if (w2st.Total == 0)
                        return res;
                    var nos = w2st.W2S.FirstOrDefault(x=>x.SerialNumber==0);
                    if (nos!=null)
                        return res;
                }
                else {
                    var res = (Response)"UI_W2_Message_MissingSerialNumber";
                    res.StatusCode = HttpStatusCode.BadRequest;
                    var w2ct = Bus.Query<W2CSearchQueryResult>(new W2CSearchQuery {
                        CompanyId =company.Id,
                        PagingModel = new W2PagingModel {
                            currentPage = 1,
                            orderBy = W2SortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    });
                    if (w2ct.Total == 0)
                        return res;
                    var nos = w2ct.W2Cs.FirstOrDefault(x=>x.SerialNumber==0);
                    if (nos!=null)
                        return res;
                }

                // The preparer is looked up by the id stored in the company's W-2 annual
                // information. Only IRS files require its SSA PIN.
                Preparer preparer = Bus.Query<Preparer>(new PreparerQuery {
                    Id = company.AnnualInformation.W2CompanyInfo.Preparer
                });

                if (selectedAgency == W2EFileType.IRS && string.IsNullOrWhiteSpace(preparer.PINS.SSAPIN)) {
                    var missingPreparer = (Response)"UI_W2_Message_MissingPreparerInfo";
                    missingPreparer.StatusCode = HttpStatusCode.BadRequest;
                    return missingPreparer;
                }

                // A contact is required for every agency, but an email address is required only
                // for Hacienda.
                var contact = company.GetW2Contact(false);
                if (contact == null) {
                    var noContact = (Response)"UI_W2_Message_NoContactSet";
                    noContact.StatusCode = HttpStatusCode.BadRequest;
                    return noContact;
                }
                if (selectedAgency == W2EFileType.Hacienda && string.IsNullOrWhiteSpace(contact.Email)) {
                    var missingEmail = (Response)"UI_W2_Message_MissingContactEmail";
                    missingEmail.StatusCode = HttpStatusCode.BadRequest;
                    return missingEmail;
                }

                // The backup name combines the form tag, the cleaned company name and the local
                // time. The time uses a 12-hour clock with no AM/PM marker.
                string exportFullPath = Path.Combine(PathHelper.GetFormsBackupDestinationPath(), string.Format("{0}_{1}_{2}.txt", form == "W-2PR" ? "W2REPORT" : "EFW2C", PathHelper.CleanCompanyName(company.Name), DateTime.Now.ToString("MMddyyyy-hhmmss")));

                byte[] fileContent;
                // W-2PR uses one saga for both agencies. Corrections use an IRS saga, which takes
                // the resubmit number, or a Hacienda saga, which does not. The resubmit number is
                // passed only when Resubmitting is true.
                try {
                    if (form == "W-2PR") {
                        fileContent = Bus.Execute<byte[]>(new W2CreateEFileSaga {
                            CompanyId = company.Id,
                            EFileType = selectedAgency,
                            ResubmitNumber = isResubmission ? resubmitNumber : string.Empty
                        });
                    }
                    else {
                        fileContent = selectedAgency == W2EFileType.IRS ?
                        Bus.Execute<byte[]>(new W2CCreateIrsEFileSaga {
                            CompanyId = company.Id,
                            EFileType = selectedAgency,
                            ResubmitNumber = isResubmission ? resubmitNumber : string.Empty
                        }) :
                        Bus.Execute<byte[]>(new W2CCreateHaciendaEFileSaga {
                            CompanyId = company.Id,
                            EFileType = selectedAgency
                        });
                    }
                }
                catch (W2MissingDataException ex) {
                    // The body packs the message and the related records into one string. A
                    // message "M" with records "A" and "B" becomes "M||||A^^^^B". This catch must
                    // come before the general one, or it would never be reached.
                    var missingData = (Response)(ex.Message + "||||" + string.Join("^^^^", ex.RelatedRecords));
                    missingData.StatusCode = HttpStatusCode.BadRequest;
                    return missingData;
                }
                catch (Exception ex) {
                    var error = (Response)ex.Message;
                    error.StatusCode = HttpStatusCode.BadRequest;
                    return error;
                }

                // The backup copy is written only after generation succeeds, and it replaces any
                // file with the same name. The response is then served from the in-memory bytes,
                // not from that file.
                File.WriteAllBytes(exportFullPath, fileContent);
                var stream = new MemoryStream(fileContent) { Position = 0 };
                return new FileResponse(
                    () => stream,
                    MimeTypes.GetMimeType(exportFilename),
                    exportFilename,
                    true
                    );
            };

            // Returns the query result for the company unchanged, wrapped in a JSON value result.
            Get["/efileNumbers/getall"] = _ => {
                string companyId = Request.Query.companyId;
                var result = Bus.Query<W2EFileConfirmationNumbersQuery.Result>(new W2EFileConfirmationNumbersQuery {
                    CompanyId = companyId
                });
                return Response.AsJson<JsonValueResult<W2EFileConfirmationNumbersQuery.Result>>(new JsonValueResult<W2EFileConfirmationNumbersQuery.Result>(result), HttpStatusCode.OK);
            };

            // Replaces one confirmation number with another on the company's records of the given
            // form. Both numbers are required, but Form is passed on without a check.
            Post["/efileNumbers/edit"] = _ => {
                string companyId = Request.Query.companyId;
                string efileConfirmationNumber = Request.Query.EFileConfirmationNumber;
                string correctEFileConfirmationNumber = Request.Query.CorrectEFileConfirmationNumber;
                string form = Request.Query.Form;

                if (string.IsNullOrWhiteSpace(efileConfirmationNumber) || string.IsNullOrWhiteSpace(correctEFileConfirmationNumber))
                    return Response.AsJson<JsonError>(new JsonError("Missing EFile Confirmation Number or correction."), HttpStatusCode.BadRequest);

                // Only the replacement number is upper-cased. The number being replaced is sent
                // exactly as the caller gave it.
                Bus.Send(new W2EFileConfirmationNumberBulkEditCommand {
                    CompanyId = companyId,
                    EFileConfirmationNumber = efileConfirmationNumber,
                    CorrectEFileConfirmationNumber = correctEFileConfirmationNumber.ToUpper(),
                    Form = form
                });

                // The audit entry is sent after the edit command, and its text names W-2PR
                // whatever the Form value is.
                Bus.Send(new AuditCommand {
                    Message = string.Format("W-2PR EFileConfirmationNumber was edited for CompanyId: {0} and the following EFileConfirmationNumber: {1} was replaced by: {2}."
                    , companyId, efileConfirmationNumber, correctEFileConfirmationNumber.ToUpper())
                });

                return HttpStatusCode.OK;
            };

            // Assigns one confirmation number across the company's records of the given form. The
            // number and the form are both required.
            Post["/efileNumbers/massAssign"] = _ => {
                string companyId = Request.Query.companyId;
                string efileConfirmationNumber = Request.Query.EFileConfirmationNumber;
                string form = Request.Query.Form;

                if (string.IsNullOrWhiteSpace(efileConfirmationNumber) || string.IsNullOrWhiteSpace(form))
                    return Response.AsJson<JsonError>(new JsonError("Missing EFile Confirmation Number or Form Type."), HttpStatusCode.BadRequest);

                Bus.Send(new W2EFileConfirmationNumberMassAssignCommand {
                    CompanyId = companyId,
                    EFileConfirmationNumber = efileConfirmationNumber.ToUpper(),
                    Form = form
                });

                // The audit text logs the number as received, while the command got the
                // upper-cased form of it.
                Bus.Send(new AuditCommand {
                    Message = string.Format("W-2PR EFileConfirmationNumber was mass assigned for CompanyId: {0} and the following EFileConfirmationNumber: {1} was assigned."
                    , companyId, efileConfirmationNumber)
                });

                return HttpStatusCode.OK;
            };

            // Clears the given confirmation number from records of the given form. Unlike the
            // assign routes, it passes the number on without upper-casing it.
            Post["/efileNumbers/massDeassign"] = _ => {
                string companyId = Request.Query.companyId;
                string efileConfirmationNumber = Request.Query.EFileConfirmationNumber;
                string form = Request.Query.Form;

                if (string.IsNullOrWhiteSpace(efileConfirmationNumber) || string.IsNullOrWhiteSpace(form))
                    return Response.AsJson<JsonError>(new JsonError("Missing EFile Confirmation Number or Form Type."), HttpStatusCode.BadRequest);

                Bus.Send(new W2EFileConfirmationNumberMassDeassignCommand {
                    CompanyId = companyId,
                    EFileConfirmationNumber = efileConfirmationNumber,
                    Form = form
                });

                Bus.Send(new AuditCommand {
                    Message = string.Format("W-2PR EFileConfirmationNumber was mass deassigned for CompanyId: {0} and the following EFileConfirmationNumber: {1} was mass deassigned."
                    , companyId, efileConfirmationNumber)
                });

                return HttpStatusCode.OK;
            };

            // Lists the company's W-2 records for the confirmation-number screen. Entities are
            // mapped to W2Model through AutoMapper's static Mapper, so a map for these types must
            // already be configured.
            Get["/efileNumbers/getW2S"] = _ => {
                string companyId = Request.Query.companyId;

                var w2s = Bus.Query<System.Collections.Generic.List<W2>>(new W2AllForConfirmationNumberManagementQuery {
                    CompanyId = companyId
                });

                return Response.AsJson<JsonValueResult<System.Collections.Generic.List<W2Model>>>(new JsonValueResult<System.Collections.Generic.List<W2Model>>(Mapper.Map<System.Collections.Generic.List<W2>, System.Collections.Generic.List<W2Model>>(w2s)), HttpStatusCode.OK);
            };
            // This is the W-2c counterpart of the route above, mapping W2C entities to W2CModel.
            Get["/efileNumbers/getW2Cs"] = _ => {
                string companyId = Request.Query.companyId;

                var w2cs = Bus.Query<System.Collections.Generic.List<W2C>>(new W2CAllForConfirmationNumberManagementQuery {
                    CompanyId = companyId
                });

                return Response.AsJson<JsonValueResult<System.Collections.Generic.List<W2CModel>>>(new JsonValueResult<System.Collections.Generic.List<W2CModel>>(Mapper.Map<System.Collections.Generic.List<W2C>, System.Collections.Generic.List<W2CModel>>(w2cs)), HttpStatusCode.OK);
            };

            // Assigns the upper-cased confirmation number only to the records whose ids are in the
            // bound body. Both the number and the form type must be present.
            Post["/efileNumbers/assignToSelected"] = _ => {
                string companyId = Request.Query.companyId;

                var model = this.Bind<EFileConfirmationNumberManagementModel>();

                if (string.IsNullOrWhiteSpace(model.EFileConfirmationNumber) || string.IsNullOrWhiteSpace(model.FormType))
                    return Response.AsJson<JsonError>(new JsonError("Missing EFile Confirmation Number or Form Type."), HttpStatusCode.BadRequest);

                Bus.Send(new W2EFileConfirmationNumberAssignToIdsCommand {
                    CompanyId = companyId,
                    EFileConfirmationNumber = model.EFileConfirmationNumber.ToUpper(),
                    Form = model.FormType,
                    Ids = model.Ids
                });

                // The audit text lists the targeted ids joined with commas.
                Bus.Send(new AuditCommand {
                    Message = string.Format("W-2PR EFileConfirmationNumber was manually assigned for CompanyId: {0} and the following EFileConfirmationNumber: {1} was assigned to the following Ids: {2}."
                    , companyId, model.EFileConfirmationNumber.ToUpper(), string.Join(",", model.Ids.ToArray()))
                });

                return HttpStatusCode.OK;
            };

            // Clears the confirmation number from the records whose ids are given. Only the form
            // type is required, since no number is involved.
            Post["/efileNumbers/deassignFromSelected"] = _ => {
                string companyId = Request.Query.companyId;

                var model = this.Bind<EFileConfirmationNumberManagementModel>();

                if (string.IsNullOrWhiteSpace(model.FormType))
                    return Response.AsJson<JsonError>(new JsonError("Missing Form Type."), HttpStatusCode.BadRequest);

                Bus.Send(new W2EFileConfirmationNumberDeassignFromIdsCommand {
                    CompanyId = companyId,
                    Form = model.FormType,
                    Ids = model.Ids
                });

                Bus.Send(new AuditCommand {
                    Message = string.Format("W-2PR EFileConfirmationNumber was manually deassigned for CompanyId: {0} and the following Ids was deassigned: {1}."
                    , companyId, string.Join(",", model.Ids.ToArray()))
                });

                return HttpStatusCode.OK;
            };
        }

        /// <summary>
        /// Both paths are made absolute first, so "." and ".." parts are resolved before the
        /// compare. A separator is added to the root so that "C:\Temp" does not also match
        /// "C:\TempX\a.pdf". The compare ignores case. An empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder) {
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
