/*
 * Serves Puerto Rico W-2PR and W-2cPR form work over HTTP: it generates PDFs, streams saved PDFs
 * back, builds agency e-file text files and manages the e-file confirmation numbers stored on W2
 * and W2C records. Every route reads its inputs from the query string or a bound body, then hands
 * the work to the Bus object as a query, a saga (Execute) or a fire-and-forget command (Send). A
 * generated PDF's path goes back to the client as a file id, encoded as base64 and then
 * URL-encoded, and the download routes reverse that encoding. Before opening a decoded path, they
 * use IsInsideFolder to check it lies under the expected base folder. Routes that change
 * confirmation numbers or assign one while printing also send an AuditCommand describing the
 * change.
 */
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas.W2;
using RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreatePdf;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.CustomResponses;
using SagasW2EFile = RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile;
using RalmeVia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using simplyCQRS;
using System.Web;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.EFile;
using Newtonsoft.Json;
using RalmeVia.Module.PRPay22.CQRS.Commands;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Nancy module whose routes all live under the base path from
    /// RoutesConfig.Instance.ApiW2PdfEFile; the class keeps no state between requests.
    /// </summary>
    public class W2PrintEFileModule : NancyModule
    {
        /// <summary>
        /// All routes are registered here in the constructor, so each path below is relative to the
        /// configured base path.
        /// </summary>
        public W2PrintEFileModule() : base(RoutesConfig.Instance.ApiW2PdfEFile)
        {
            // Streams a file from the machine's temp folder; fileId is expected to decode to a
            // full file path.
            this.Get["/pdf/preview"] = _ =>
            {
                var fileId = (string)Request.Query["fileId"];
                var forceDownload = (bool) Request.Query["forceDownload"];

                if (String.IsNullOrWhiteSpace(fileId))
                {
                    throw new ArgumentException("Error while processing your request. The required argument 'fileId' was missing.", "fileId");
                }

                // Reverses the encoding of ResultFileId (URL-decode, then base64) and normalises
                // the path so that ".." segments are resolved before the containment check.
                var fullFilePath = Path.GetFullPath(HttpUtility.UrlDecode(fileId).FromBase64());

                // Only files under Path.GetTempPath() may be served here; anything else is
                // rejected before the file system is touched.
                if (!IsInsideFolder(Path.GetTempPath(), fullFilePath))
                {
                    throw new Exception($"The file with id '{fileId}' refers to a file outside of the sandbox.");
                }

                if (!System.IO.File.Exists(fullFilePath))
                {
                    throw new Exception($"The file with id '{fileId}' was not found on the hard drive.");
                }

                var filename = Path.GetFileName(fullFilePath);

                // FileShare.Read lets other readers open the file while it is streamed; the stream
                // is opened now and the factory only returns it.
                var fileStream = new FileStream(fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                return new FileResponse(() => { return fileStream; }, MimeTypes.GetMimeType(filename), filename, forceDownload);
            };

            // Reports whether the company already has W2 (for "W-2PR") or W2C records carrying the
            // given confirmation number; the JSON body holds true when at least one matches.
            this.Post["/pdf/precheck"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];

                var model = this.Bind<W2PrintModel>();

                if (String.IsNullOrWhiteSpace(model.EFileConfirmationNumber))
                {
                    return Response.AsJson(new DataResponse<String>("Missing EFile Confirmation Number."), HttpStatusCode.BadRequest);
                }

                var count = 0;

                // Any form value other than exactly "W-2PR" is treated as a correction and checked
                // against W2C records.
                if (model.Form == "W-2PR")
                {
                    count = Bus.Query<List<W2>>(new W2ByEfileConfirmationNumber()
                    {
                        CompanyId = companyId,
                        EFileConfirmationNumber = model.EFileConfirmationNumber
                    }).Count;
                }
                else
                {
                    count = Bus.Query<List<W2C>>(new W2CByEfileConfirmationNumber()
                    {
                        CompanyId = companyId,
                        EFileConfirmationNumber = model.EFileConfirmationNumber
                    }).Count;
                }

                return Response.AsJson(new DataResponse<bool>(count > 0), HttpStatusCode.OK);
            };

            // Forces a download of a file kept in the forms backup folder; here fileId decodes to
            // a path relative to that folder.
            this.Get["/pdf"] = _ =>
            {
                var fileId = (string)Request.Query["fileId"];

                if (String.IsNullOrWhiteSpace(fileId))
                {
                    throw new ArgumentException("Error while processing your request. The required argument 'fileId' was missing.", "fileId");
                }

                var sharedFile = HttpUtility.UrlDecode(fileId).FromBase64();

                var backupFolder = PathHelper.GetFormsBackupDestinationPath();

                // When the decoded value is an absolute path, Path.Combine returns it unchanged,
                // so the IsInsideFolder check below is what confines the result to the backup
                // folder; a null backup folder is combined as empty, which IsInsideFolder treats
                // as the current directory.
                var fullFilePath = Path.GetFullPath(Path.Combine(backupFolder ?? String.Empty, sharedFile));

                if (!IsInsideFolder(backupFolder, fullFilePath))
                {
                    throw new Exception($"The file with id '{fileId}' refers to a file outside of the sandbox.");
                }

                if (!System.IO.File.Exists(fullFilePath))
                {
                    throw new Exception($"The file with id '{fileId}' was not found on the hard drive.");
                }

                var fileStream = new FileStream(fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                return new FileResponse(() => { return fileStream; }, MimeTypes.GetMimeType(sharedFile), sharedFile, true);
            };

            // Generates a W-2PR or W-2cPR PDF through the matching saga and returns the bound
            // model with ResultFileId filled in; any exception becomes a 400 whose body is the
            // exception message.
            this.Post["/pdf"] = _ =>
            {
                try
                {
                    var companyId = (string) Request.Query["companyId"];
                    var model = this.Bind<W2PrintModel>();

                    // Stores the confirmation number in upper case, or as empty when it is blank,
                    // so the saga and the audit message see the same value.
                    model.EFileConfirmationNumber =
                        !String.IsNullOrWhiteSpace(model.EFileConfirmationNumber)
                            ? model.EFileConfirmationNumber.ToUpper()
                            : String.Empty;

                    if (model.Form == "W-2PR")
                    {
                        // The saga returns a file path; it is base64-encoded and then URL-encoded
                        // so it can be sent back later as the fileId query value.
                        model.ResultFileId =
                        HttpUtility.UrlEncode(Bus.Execute<string>(new W2CreatePdfSaga
                        {
                          CompanyId = companyId,
                          PrintOptions = model,
                          Preview = model.Preview
                        }).ToBase64());
                    }

                    if (model.Form == "W-2cPR")
                    {
                        model.ResultFileId =
                        HttpUtility.UrlEncode(Bus.Execute<string>(new W2CCreatePdfSaga
                        {
                            CompanyId = companyId,
                            PrintOptions = model,
                            Preview = model.Preview
                        }).ToBase64());
                    }

                    // Only a real first print is audited; previews and reprints leave no audit
                    // entry. A form that matches neither branch still reaches this point with
                    // ResultFileId unchanged.
                    if (!model.Reprint && !model.Preview)
                    {
                        Bus.Send(new AuditCommand()
                        {
                            Message = $"{model.Form} EFileConfirmationNumber was assigned for CompanyId: {companyId} and the following EFileConfirmationNumber: {model.EFileConfirmationNumber} was assigned."
                        });
                    }

                    return Response.AsJson(new DataResponse<W2PrintModel>(model), HttpStatusCode.OK);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new DataResponse<string>(ex.Message), HttpStatusCode.BadRequest);
                }
            };

            // Builds the agency e-file text file for W-2PR or W-2cPR after checking that serial
            // numbers, preparer data and contact data are in place, keeps a copy in the backup
            // folder and returns the bytes as a download.
            this.Get["/file"] = _ =>
            {
                var formType = (string)Request.Query["Form"];
                var agency = (string)Request.Query["Agency"];

                //lets no assume anything
                if (String.IsNullOrWhiteSpace(formType) || String.IsNullOrWhiteSpace(agency))
                {
                    return HttpStatusCode.BadRequest;
                }
                
                // Resubmitting defaults to false when absent; any other value must be "true" or
                // "false" (any case), or Convert.ToBoolean throws a FormatException.
                var resubmitting = !String.IsNullOrWhiteSpace((string) Request.Query["Resubmitting"]) ? Convert.ToBoolean((string) Request.Query["Resubmitting"]) : false;
                var resubmitNumber = (string)Request.Query["ResubmitNumber"];

                // Agency is parsed case-insensitively into W2EFileType; an unknown name makes
                // Enum.Parse throw.
                var enumAgency = (W2EFileType)Enum.Parse(typeof(W2EFileType), agency, true);
                // The download name depends on agency and form: IRS with W-2PR gives
                // "SSW2REPORT.txt", IRS with any other form gives "SSEFW2C.txt", and other
                // agencies drop the "SS" prefix, for example "EFW2C.txt".
                var evidenceFilename = $"{(enumAgency == W2EFileType.IRS ? "SS" : string.Empty)}{(formType == "W-2PR" ? "W2REPORT" : "EFW2C")}.txt";
                var companyId = (string) Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery() {CompanyId = companyId});
                
                //lets check the company has the serial numbers assigned
                if (formType == "W-2PR")
                {
                    // The error bodies in this route are message keys such as this one, not
                    // display text; the string is turned into a Response and given a 400 status.
                    var errorResponse = (Response)"UI_W2_Message_MissingSerialNumber";
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;

                    // Reads the first page of up to 1024 W2 records sorted by serial number; the
                    // request fails if there are none or if any record on that page has serial
                    // number 0.
                    var searchResult = Bus.Query<W2SearchQueryResult>(new W2SearchQuery()
                    {
                        CompanyId = company.Id,
                        PagingModel = new W2PagingModel() { currentPage = 1, orderBy = W2SortOptions.SerialNumber.ToString(), status = "All", pageSize = 1024 }
                    });

                    if (searchResult.Total == 0)
                    {
                        return errorResponse;
                    }
                    else if (searchResult.W2S.FirstOrDefault(x => x.SerialNumber == 0) != null)
                    {
                        return errorResponse;
                    }
                }
                else
                {
                    var errorResponse = (Response)"UI_W2_Message_MissingSerialNumber";
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;

                    // Same serial number check as above, applied to W2C records for correction
                    // forms.
                    var searchResult = Bus.Query<W2CSearchQueryResult>(new W2CSearchQuery()
                    {
                        CompanyId = company.Id,
                        PagingModel = new W2PagingModel() { currentPage = 1, orderBy = W2SortOptions.SerialNumber.ToString(), status = "All", pageSize = 1024 }
                    });

                    if (searchResult.Total == 0)
                    {
                        return errorResponse;
                    }
                    else if (searchResult.W2Cs.FirstOrDefault(x => x.SerialNumber == 0) != null)
                    {
                        return errorResponse;
                    }
                }
                
                //lets check that all the required info is setup before generating the file
                //irs requires the preparer SSA Pin
                //hacienda requires contact email only
                var preparer = Bus.Query<Preparer>(new PreparerQuery()
                {
                    Id = company.AnnualInformation.W2CompanyInfo.Preparer
                });

                if (enumAgency == W2EFileType.IRS && String.IsNullOrWhiteSpace(preparer.PINS.SSAPIN))
                {
                    var errorResponse = (Response)"UI_W2_Message_MissingPreparerInfo";
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;

                    return errorResponse;
                }

                // A missing W2 contact fails the request for both agencies; the email check that
                // follows applies only to HAC files.
                var contact = MiscHelpers.GetW2Contact(company, false);

                if (contact == null)
                {
                    var errorResponse = (Response)"UI_W2_Message_NoContactSet";
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;

                    return errorResponse;
                }

                if (enumAgency == W2EFileType.HAC && String.IsNullOrWhiteSpace(contact.Email))
                {
                    var errorResponse = (Response)"UI_W2_Message_MissingContactEmail";
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;

                    return errorResponse;
                }

                var backupPath = PathHelper.GetFormsBackupDestinationPath();

                // The backup copy is named from the form, the cleaned company name and the current
                // local time in "MMddyyyy-hhmmss" format, so each generated file gets its own name
                // in the backup folder.
                var fullEvidenceFilename = Path.Combine(backupPath, $"{(formType == "W-2PR" ? "W2REPORT" : "EFW2C")}_{PathHelper.CleanCompanyName(company.Name)}_{DateTime.Now.ToString("MMddyyyy-hhmmss")}.txt");

                byte[] fileBytes;

                try
                {
                    // W-2PR uses one saga for both agencies. Correction files use a separate IRS
                    // or Hacienda saga, and the Hacienda saga receives no resubmit number.
                    if (formType == "W-2PR")
                    {
                        fileBytes = Bus.Execute<byte[]>(new SagasW2EFile.W2CreateEFileSaga()
                        {
                            CompanyId = company.Id,
                            EFileType = enumAgency,
                            ResubmitNumber = resubmitting ? resubmitNumber : string.Empty
                        });
                    }
                    else
                    {
                       fileBytes = enumAgency == W2EFileType.IRS
                            ? Bus.Execute<byte[]>(new SagasW2EFile.W2CCreateIrsEFileSaga()
                            {
                                CompanyId = company.Id,
                                EFileType = enumAgency,
                                ResubmitNumber = resubmitting ? resubmitNumber : string.Empty
                            })
                            : Bus.Execute<byte[]>(new SagasW2EFile.W2CCreateHaciendaEFileSaga()
                            {
                                CompanyId = company.Id,
                                EFileType = enumAgency
                            });
                    }
                }
                catch (W2MissingDataException ee)
                {
                    // The body packs the message and related records into one string: the message,
                    // then "||||", then the records joined by "^^^^"; a message "M" with records
                    // "a" and "b" gives "M||||a^^^^b".
                    var errorResponse = (Response)$"{ee.Message}||||{ String.Join("^^^^", ee.RelatedRecords)}";
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;

                    return errorResponse;
                }
                catch (Exception ee)
                {
                    var errorResponse = (Response)ee.Message;
                    errorResponse.StatusCode = HttpStatusCode.BadRequest;

                    return errorResponse;
                }

                // The backup copy is written before the response is built, so a write failure
                // throws here and no file is returned.
                System.IO.File.WriteAllBytes(fullEvidenceFilename, fileBytes);

                // The download is served from memory rather than from the file just written.
                var memStream = new MemoryStream(fileBytes);

                memStream.Position = 0;

                return new FileResponse(
                                 () => { return memStream; },
                                 MimeTypes.GetMimeType(evidenceFilename),
                                 evidenceFilename,
                                 true);
            };
            
            // Returns the company's confirmation number summary exactly as the query produces it,
            // wrapped in a DataResponse.
            Get["/efileNumbers/getall"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];

                var resultEFileConfirmationNumbers = Bus.Query<W2EFileConfirmationNumbersQuery.Result>(new W2EFileConfirmationNumbersQuery() { CompanyId = companyId });

                return Response.AsJson(new DataResponse<W2EFileConfirmationNumbersQuery.Result>(resultEFileConfirmationNumbers), HttpStatusCode.OK);
            };

            // Replaces one confirmation number with a corrected one on the company's records for
            // the given form; the correction is stored in upper case, and the existing number is
            // sent as received.
            Post["/efileNumbers/edit"] = _ =>
            {
                var companyId = (string) Request.Query["companyId"];
                var existingEfileNumber = (string)Request.Query["EFileConfirmationNumber"];
                var correctEFileNumber = (string)Request.Query["CorrectEFileConfirmationNumber"];
                var form = (string)Request.Query["Form"];

                if (String.IsNullOrWhiteSpace(existingEfileNumber) || String.IsNullOrWhiteSpace(correctEFileNumber))
                {
                    return Response.AsJson(new DataResponse<String>("Missing EFile Confirmation Number or correction."), HttpStatusCode.BadRequest);
                }

                // The bulk edit command is sent before its audit entry; both are sent with Send,
                // and the route returns 200 without reading a result.
                Bus.Send(new W2EFileConfirmationNumberBulkEditCommand() { CompanyId = companyId, EFileConfirmationNumber = existingEfileNumber, CorrectEFileConfirmationNumber = correctEFileNumber.ToUpper(), Form = form });
                Bus.Send(new AuditCommand() { Message = $"W-2PR EFileConfirmationNumber was edited for CompanyId: {companyId} and the following EFileConfirmationNumber: {existingEfileNumber} was replaced by: {correctEFileNumber.ToUpper()}." });

                return HttpStatusCode.OK;
            };

            // Assigns one confirmation number, stored in upper case, to the company's records for
            // the given form; both number and form are required.
            Post["/efileNumbers/massAssign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var eFileConfirmationNumber = (string)Request.Query["EFileConfirmationNumber"];
                var form = (string)Request.Query["Form"];

                if (String.IsNullOrWhiteSpace(eFileConfirmationNumber) || String.IsNullOrWhiteSpace(form))
                {
                    return Response.AsJson(new DataResponse<String>("Missing EFile Confirmation Number or Form Type."), HttpStatusCode.BadRequest);
                }

                Bus.Send(new W2EFileConfirmationNumberMassAssignCommand() { CompanyId = companyId, EFileConfirmationNumber = eFileConfirmationNumber.ToUpper(), Form = form });
                Bus.Send(new AuditCommand() { Message = $"W-2PR EFileConfirmationNumber was mass assigned for CompanyId: {companyId} and the following EFileConfirmationNumber: {eFileConfirmationNumber} was assigned." });

                return HttpStatusCode.OK;
            };

            // Removes a confirmation number from the company's records for the given form; the
            // number is passed as received, without changing its case.
            Post["/efileNumbers/massDeassign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var eFileConfirmationNumber = (string)Request.Query["EFileConfirmationNumber"];
                var form = (string)Request.Query["Form"];

                if (String.IsNullOrWhiteSpace(eFileConfirmationNumber) || String.IsNullOrWhiteSpace(form))
                {
                    return Response.AsJson(new DataResponse<String>("Missing EFile Confirmation Number or Form Type."), HttpStatusCode.BadRequest);
                }

                Bus.Send(new W2EFileConfirmationNumberMassDeassignCommand() { CompanyId = companyId, EFileConfirmationNumber = eFileConfirmationNumber, Form = form });
                Bus.Send(new AuditCommand() { Message = $"W-2PR EFileConfirmationNumber was mass deassigned for CompanyId: {companyId} and the following EFileConfirmationNumber: {eFileConfirmationNumber} was mass deassigned." });

                return HttpStatusCode.OK;
            };

            // Lists the company's W2 records for confirmation number management, mapped to W2Model
            // with the static AutoMapper Mapper.
            Get["/efileNumbers/getW2S"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var result = Bus.Query<List<W2>>(new W2AllForConfirmationNumberManagementQuery() { CompanyId = companyId });

                return Response.AsJson(new EntityResponse<List<W2Model>>(Mapper.Map<List<W2>, List<W2Model>>(result)), HttpStatusCode.OK);
            };

            // Same as the W2 listing, for W2C records mapped to W2CModel.
            Get["/efileNumbers/getW2Cs"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var result = Bus.Query<List<W2C>>(new W2CAllForConfirmationNumberManagementQuery() { CompanyId = companyId });

                return Response.AsJson(new EntityResponse<List<W2CModel>>(Mapper.Map<List<W2C>, List<W2CModel>>(result)), HttpStatusCode.OK);
            };

            // Assigns an upper-cased confirmation number to the record ids in the bound body for
            // the given form type; the audit message lists those ids, separated by commas.
            Post["/efileNumbers/assignToSelected"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var model = this.Bind<EFileConfirmationNumberManagementModel>();

                if (String.IsNullOrWhiteSpace(model.EFileConfirmationNumber) || String.IsNullOrWhiteSpace(model.FormType))
                {
                    return Response.AsJson(new DataResponse<String>("Missing EFile Confirmation Number or Form Type."), HttpStatusCode.BadRequest);
                }

                Bus.Send(new W2EFileConfirmationNumberAssignToIdsCommand() { CompanyId = companyId, EFileConfirmationNumber = model.EFileConfirmationNumber.ToUpper(), Form = model.FormType, Ids = model.Ids });
                Bus.Send(new AuditCommand() { Message = $"W-2PR EFileConfirmationNumber was manually assigned for CompanyId: {companyId} and the following EFileConfirmationNumber: {model.EFileConfirmationNumber.ToUpper()} was assigned to the following Ids: {String.Join(",", model.Ids.ToArray())}." });

                return HttpStatusCode.OK;
            };

            // Clears the confirmation number from the selected ids; unlike assignment, only the
            // form type is required.
            Post["/efileNumbers/deassignFromSelected"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];

                var model = this.Bind<EFileConfirmationNumberManagementModel>();

                if (String.IsNullOrWhiteSpace(model.FormType))
                {
                    return Response.AsJson(new DataResponse<String>("Missing Form Type."), HttpStatusCode.BadRequest);
                }
                
                Bus.Send(new W2EFileConfirmationNumberDeassignFromIdsCommand() { CompanyId = companyId, Form = model.FormType, Ids = model.Ids });
                Bus.Send(new AuditCommand() { Message = $"W-2PR EFileConfirmationNumber was manually deassigned for CompanyId: {companyId} and the following Ids was deassigned: {String.Join(",", model.Ids.ToArray())}." });

                return HttpStatusCode.OK;
            };
        }

        /// <summary>
        /// Tests by text comparison whether fullPath lies under folder; fullPath should already be
        /// normalised with Path.GetFullPath.
        /// </summary>
        private static bool IsInsideFolder(string folder, string fullPath)
        {
            // A null or empty folder is treated as the current directory.
            var baseFolder = Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder);

            // A trailing separator is added so that a sibling folder sharing the prefix does not
            // match: with folder "C:\Temp", the path "C:\Temp2\a.pdf" fails because it does not
            // start with "C:\Temp\".
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }

            // The comparison ignores case, as Windows paths do.
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }
    }    
}
