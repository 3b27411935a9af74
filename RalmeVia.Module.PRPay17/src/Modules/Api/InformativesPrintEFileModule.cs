/*
 * Exposes a Nancy HTTP API that generates informative form PDFs and e-file text files, records the
 * confirmation numbers returned for e-filed batches, and loads, saves and recalculates two
 * editable forms (6B1 and 30). The heavy work goes through a bus: queries read companies,
 * confirmation numbers and saved forms, sagas build PDFs and e-file bytes, and commands persist
 * changes. PDF generation returns a server path, which is base64- and URL-encoded into
 * ResultFileId, and GET /pdf expects that id back so it can decode it and stream the file, but
 * only from the forms backup folder. E-file generation writes a copy into that same folder and
 * returns a batch id, which the confirmation-number route takes together with the number it
 * stores.
 */
using System;
using System.IO;
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Data.Extensions;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Exceptions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    /// <summary>
    /// Every route is registered in the constructor as a lambda, and the class has no fields, so
    /// request state lives only in the query string, the bound body, the bus and the file system.
    /// </summary>
    public class InformativesPrintEFileModule : NancyModule
    {
        /// <summary>
        /// Every route path below is relative to the prefix
        /// RoutesConfig.Instance.ApiInformativesPdfEFile.
        /// </summary>
        public InformativesPrintEFileModule() : base(RoutesConfig.Instance.ApiInformativesPdfEFile)
        {
            // Streams a previously generated file back from the forms backup folder.
            Get["/pdf"] = _ =>
            {
                // fileId is the ResultFileId built by POST /pdf: the saga's file location,
                // base64-encoded and then URL-encoded.
                var fileId = (string)Request.Query["fileId"];
                if (string.IsNullOrWhiteSpace(fileId))
                    throw new ArgumentException("Error while processing your request. The required argument 'fileId' was missing.", "fileId");
                // Undoes both encodings in reverse order, URL decoding first and then FromBase64,
                // to recover the file location.
                var file = Nancy.Helpers.HttpUtility.UrlDecode(fileId).FromBase64();
                var backupFolder = PathHelper.GetFormsBackupDestinationPath();
                // Path.Combine returns file unchanged when it is rooted, and GetFullPath collapses
                // ".." segments, so the result can point anywhere; the folder check that follows
                // is what limits reads to the backup folder.
                var path = Path.GetFullPath(Path.Combine(backupFolder, file));
                // A path outside the folder and a missing file raise the same not-found exception,
                // and it propagates because this route has no catch.
                if (!IsInsideFolder(path, backupFolder) || !File.Exists(path))
                    throw new Exception("The file with id '" + fileId + "' was not found on the hard drive.");
                // The file is opened read-only with FileShare.Read so other readers of the same
                // file are not blocked; FileResponse receives a factory that returns this
                // already-open stream.
                var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

                // The content type comes from the file's extension, so a location ending in ".pdf"
                // is served with the PDF MIME type.
                return new FileResponse(() => fileStream, MimeTypes.GetMimeType(file), file, true);
            };

            // Generates a PDF for one informative form and returns the bound model with an id for
            // fetching the result.
            Post["/pdf"] = _ =>
            {
                // Every failure inside, including binding errors and saga exceptions, becomes a
                // 400 JSON body holding the exception message instead of propagating.
                try
                {
                    // companyId comes from the query string, while the rest of the request is
                    // bound from the body into the model.
                    string companyId = Request.Query["companyId"];
                    var model = this.Bind<InformativesPrintModel>();
                    // The model's form name is mapped to an InformativeType; only nine types have
                    // a PDF saga here, so I480_6B1, I480_30 and any other value fall to the
                    // default and get a 400.
                    var informativeType = QueryHelper.GetInformativeType(model.Form);
                    var fileLocation = string.Empty;

                    switch (informativeType)
                    {
                        case InformativeType.I480_6A:
                            // Each case passes the same four fields to a type-specific saga, which
                            // returns the location of the generated PDF as a string.
                            fileLocation = Bus.Execute<string>(new I480_6ACreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_6B:
                            fileLocation = Bus.Execute<string>(new I480_6BCreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_6C:
                            fileLocation = Bus.Execute<string>(new I480_6CCreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_6D:
                            fileLocation = Bus.Execute<string>(new I480_6DCreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_7:
                            fileLocation = Bus.Execute<string>(new I480_7CreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_7A:
                            fileLocation = Bus.Execute<string>(new I480_7ACreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_7B:
                            fileLocation = Bus.Execute<string>(new I480_7BCreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_7C:
                            fileLocation = Bus.Execute<string>(new I480_7CCreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        case InformativeType.I480_7D:
                            fileLocation = Bus.Execute<string>(new I480_7DCreatePdfSaga()
                            {
                                CompanyId = companyId,
                                EFileConfirmationNumber = model.EFileConfirmationNumber,
                                Preview = model.Preview,
                                HasAddressPage = model.HasAddressPage
                            });
                            break;
                        default:
                            return Response.AsJson(new { error = "Could not determine the informative type." }, HttpStatusCode.BadRequest);
                    }
                    // The location is base64-encoded and then URL-encoded so it can travel as a
                    // single query value; GET /pdf reverses both steps. The model is echoed back
                    // with this id filled in.
                    model.ResultFileId = System.Web.HttpUtility.UrlEncode(fileLocation.ToBase64());

                    return Response.AsJson(new { data = model }, HttpStatusCode.OK);
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { error = e.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Builds an e-file for one company and form, archives a copy, and returns it along
            // with the batch id; every input comes from the query string.
            Get["/file"] = _ =>
            {
                var formType = (string)Request.Query.Form;
                var companyId = (string)Request.Query.companyId;
                var batchId = (string)Request.Query.BatchId;
                bool resubmit = false;
                // Resubmit stays false when the value is missing or not a boolean literal, because
                // TryParse leaves false on failure.
                bool.TryParse((string)Request.Query.Resubmit, out resubmit);
                var documentType = (string)Request.Query.FileType;

                DocumentType documentTypeEnum;
                // FileType must parse as a DocumentType. This check and the company lookup run
                // before the try, so their failures are not turned into the 400 text responses
                // below.
                if(!Enum.TryParse(documentType, out documentTypeEnum))
                    throw new Exception("Unrecognized document type.");
               
                var comp = Bus.Query(new CompanyQuery()
                    {
                        CompanyId = companyId
                    });

                byte[] file;
                var informativeType = QueryHelper.GetInformativeType(formType);
                // Existing confirmation numbers for this company and form decide whether an
                // Original is a first submission or an addition, and the same result later picks
                // the file name suffix.
                var numbersQuery = Bus.Query(new InformativesEFileConfirmationNumbersQuery() { InformativeType = informativeType, CompanyId = comp.Id });
                string fileType = string.Empty;
                string fileOptions = string.Empty;
                // fileType and fileOptions become the saga's FileType and RecordType. Example: an
                // Original with no stored numbers sends O/O, an Original after numbers exist sends
                // A/O, Amended sends E/A and Deleted sends E/X.
                switch (documentTypeEnum)
                {
                    case DocumentType.Original:
                        // A count of zero means no confirmation number is stored yet for this
                        // company and form.
                        if (numbersQuery.ConfirmationNumbers.Count == 0)
                        {
                            fileType = "O";
                            fileOptions = "O";
                        }else
                        {
                            fileType = "A";
                            fileOptions = "O";
                        }
                        break;
                    case DocumentType.Amended:
                        fileType = "E";
                        fileOptions = "A";
                        break;
                    case DocumentType.Deleted:
                        fileType = "E";
                        fileOptions = "X";
                        break;
                    default:
                        // Reached for parsed values outside the three handled members, such as a
                        // numeric string that Enum.TryParse accepts even though no member defines
                        // it.
                        throw new ArgumentOutOfRangeException();
                }

                try
                {
                    // The batch id check sits inside the try so that a missing id reaches the
                    // client as a 400 carrying this message.
                    if(string.IsNullOrWhiteSpace(batchId))
                        throw new Exception("Didn't receive a batch Id from the client. Please try again in a few seconds. If this persists, please report the issue so that we can fix it as soon as possible.");

                    // Unlike the PDF switch, this one also covers I480_6B1 and I480_30, and those
                    // two sagas get FileType "A" and RecordType "A" whatever document type was
                    // requested.
                    switch (informativeType)
                    {
                        case InformativeType.I480_6A:
                            // Each case either assigns file or its saga throws into a catch that
                            // returns, so file is definitely assigned once the try completes.
                            file = Bus.Execute<byte[]>(new Informative4806A_CreateEFileSaga { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_6B:
                            file = Bus.Execute<byte[]>(new Informative4806B_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_6B1:
                            file = Bus.Execute<byte[]>(new Informative4806B1Amended_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = "A", RecordType = "A", DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_6C:
                            file = Bus.Execute<byte[]>(new Informative4806C_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_30:
                            file = Bus.Execute<byte[]>(new Informative48030_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = "A", RecordType = "A", DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_6D:
                            file = Bus.Execute<byte[]>(new Informative4806D_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_7:
                            file = Bus.Execute<byte[]>(new Informative4807_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_7A:
                            file = Bus.Execute<byte[]>(new Informative4807A_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_7B:
                            file = Bus.Execute<byte[]>(new Informative4807B_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_7C:
                            file = Bus.Execute<byte[]>(new Informative4807C_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        case InformativeType.I480_7D:
                            file = Bus.Execute<byte[]>(new Informative4807D_CreateEFileSaga() { CompanyId = comp.Id, Resubmit = resubmit, BatchId = batchId, FileType = fileType, RecordType = fileOptions, DocumentType = documentTypeEnum });
                            break;
                        default:
                            throw new Exception("Unable to recognize form type.");
                    }
                }
                catch (W2MissingDataException ex)
                {
                    // Missing-data errors carry related records, so the body is the message, then
                    // "||||", then the records joined by "^^^^". Example: message "Missing data"
                    // with records R1 and R2 gives "Missing data||||R1^^^^R2".
                    var res = (Response)(ex.Message + "||||" + string.Join("^^^^", ex.RelatedRecords));
                    res.StatusCode = HttpStatusCode.BadRequest;

                    return res;
                }
                catch (Exception ex)
                {
                    // Any other failure becomes a plain-text 400 holding only the message, built
                    // through the implicit string-to-Response conversion.
                    var res = (Response)ex.Message;
                    res.StatusCode = HttpStatusCode.BadRequest;

                    return res;
                }

                // The application year supplies the two-digit year in the file name: for example,
                // "2017" becomes "17".
                var app = Bus.Query(new ApplicationQuery());
                var f6 = app.Year.Substring(2);
                // The suffix is "Added" for an Original when confirmation numbers already exist,
                // which is the same case that sent FileType "A"; otherwise it is the document type
                // name, such as "Original", "Amended" or "Deleted".
                var suffix = numbersQuery.ConfirmationNumbers.Count > 0 && documentTypeEnum == DocumentType.Original ? "Added" : documentTypeEnum.ToString();
                var filePath = string.Format("F{0}Y{1}_{2}_{3}_{4}.txt",
                    informativeType.ToString().Replace("I", string.Empty).Replace("_", string.Empty),
                    f6, PathHelper.CleanCompanyName(comp.Name), suffix, DateTime.Now.ToString("MMddyyyy-HHmmss"));               
                // The copy is saved to the forms backup folder before the response is built, so if
                // the write throws, the client gets no file.
                File.WriteAllBytes(Path.Combine(PathHelper.GetFormsBackupDestinationPath(), filePath), file);
                
                var memoryStream = new MemoryStream(file)
                {
                    Position = 0
                };
                // The response streams from an in-memory copy of the bytes rather than from the
                // file just written.
                var fileResponse = new FileResponse(() => memoryStream, MimeTypes.GetMimeType(filePath), filePath, true);
                // batchId is returned as a cookie with path "/" so that it is sent with requests
                // to any route; POST /file/confirmationNumber reads the batch id from its query
                // string, not from this cookie.
                fileResponse.Cookies.Add(new NancyCookie("batchId", batchId) { Path = "/" });

                return fileResponse;
            };

            // Records the confirmation number received for an e-filed batch.
            Post["/file/confirmationNumber"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var comp = Bus.Query(new CompanyQuery()
                {
                    CompanyId = companyId
                });

                // The checks run in this order, and the first one that fails returns a 400 JSON
                // error, so later parameters are not examined.
                if (comp == null)
                    return Response.AsJson(new { error = "Internal error. Please try again." }, HttpStatusCode.BadRequest);

                InformativeType informativeType;
                // Unlike the routes that go through QueryHelper, this one needs the exact
                // InformativeType member name and does no "Amended" stripping.
                if(!Enum.TryParse((string)Request.Query.form, out informativeType))
                    return Response.AsJson(new { error = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                var efileNumber = (string)Request.Query.efileConfirmationNumber;
                if(string.IsNullOrWhiteSpace(efileNumber))
                    return Response.AsJson(new { error = "EFile Confirmation Number cannot be blank." }, HttpStatusCode.BadRequest);

                var batchId = (string)Request.Query.batchId;
                if(string.IsNullOrWhiteSpace(batchId))
                    return Response.AsJson(new { error = "Unable to determine the batch Id. Please report this error." }, HttpStatusCode.BadRequest);

                DocumentType documentType;
                // fileType is parsed as a DocumentType here, the same value GET /file took as
                // FileType.
                if(!Enum.TryParse((string)Request.Query.fileType, out documentType))
                    return Response.AsJson(new { error = "Unable to determine the document type. This should never _ever_ happen." }, HttpStatusCode.BadRequest);

                try
                {
                    // The number is sent upper-cased together with the batch id, company, form and
                    // document type; command failures become a 400 carrying their message.
                    Bus.Send(new InformativesSaveEfileConfirmationNumberByBatchIdCommand()
                    {
                        InformativeType = informativeType,
                        CompanyId = comp.Id,
                        BatchId = batchId,
                        EFileConfirmationId = efileNumber.ToUpper(),
                        FileType = documentType
                    });
                }
                catch (Exception e)
                {
                    return Response.AsJson(new { error = e.Message }, HttpStatusCode.BadRequest);
                }

                // On success the route returns the plain text "Ok" with Nancy's default 200
                // status.
                return "Ok";
            };

            // Lists the stored confirmation numbers for a company and form.
            Get["/efileNumbers/getall"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var formType = (string)Request.Query.Form;
                
                bool filterByAmended;
                // A missing or invalid FilterByAmended leaves filtering off, and in that case
                // Amended is always false.
                bool.TryParse((string)Request.Query.FilterByAmended, out filterByAmended);
                var amendedString = false;
                if (filterByAmended)
                    amendedString = formType.Contains("Amended");

                // "Amended" is removed before the lookup so that amended and base variants of a
                // form map to the same InformativeType; the Amended flag alone carries the
                // difference.
                var informativetype = QueryHelper.GetInformativeType(formType.Replace("Amended", string.Empty));
                var query = Bus.Query(new InformativesEFileConfirmationNumbersQuery()
                {
                    CompanyId = companyId,
                    InformativeType = informativetype,
                    FilterByAmended = filterByAmended,
                    Amended = amendedString
                });

                // The whole query result is returned under data.
                return Response.AsJson(new { data = query }, HttpStatusCode.OK);
            };

            Post["/efileNumbers/massAssign"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var efileConfirmationNumber = (string) Request.Query.EFileConfirmationNumber;
                var formType = (string) Request.Query.Form;
                bool amended;
                bool.TryParse((string) Request.Query.FilterByAmended, out amended);

                // A blank number or form returns a 400 before any command is sent.
                if (string.IsNullOrWhiteSpace(efileConfirmationNumber) || string.IsNullOrWhiteSpace(formType))
                    return Response.AsJson(new { error = "Missing EFile Confirmation Number or Form Type." }, HttpStatusCode.BadRequest);
                
                // The command's Amended flag comes from the form text itself, not from
                // FilterByAmended.
                var informativeType = QueryHelper.GetInformativeType(formType.Replace("Amended", string.Empty));
                Bus.Send(new InformativesEFileConfirmationNumberMassAssignCommand()
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = efileConfirmationNumber.ToUpper(),
                    InformativeType = informativeType,
                    Amended = formType.Contains("Amended")
                });

                return HttpStatusCode.OK;
            };

            // Takes the same inputs and does the same validation as mass assign; only the command
            // type differs.
            Post["/efileNumbers/massDeassign"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var efileConfirmationNumber = (string)Request.Query.EFileConfirmationNumber;
                var formType = (string)Request.Query.Form;
                bool amended;
                bool.TryParse((string)Request.Query.FilterByAmended, out amended);

                if (string.IsNullOrWhiteSpace(efileConfirmationNumber) || string.IsNullOrWhiteSpace(formType))
                    return Response.AsJson(new { error = "Missing EFile Confirmation Number or Form Type." }, HttpStatusCode.BadRequest);

                var informativeType = QueryHelper.GetInformativeType(formType.Replace("Amended", string.Empty));
                Bus.Send(new InformativesEFileConfirmationNumberMassDeassignCommand()
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = efileConfirmationNumber.ToUpper(),
                    InformativeType = informativeType,
                    Amended = formType.Contains("Amended")
                });

                return HttpStatusCode.OK;
            };

            Get["/i4806B1"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                bool forceRefresh;
                bool.TryParse((string)Request.Query.forceRefresh, out forceRefresh);
                // id is copied onto the result only on a forced refresh, so the rebuilt data keeps
                // the client's record id, and a later POST carrying it loads that record instead
                // of starting a new one.
                var id = (string)Request.Query.id;
                
                var comp = Bus.Query(new CompanyQuery()
                {
                    CompanyId = companyId
                });

                // The stored form for the company is preferred; when the query returns null or
                // forceRefresh is set, the form is rebuilt from the summary query through
                // InformativeMapping.
                var saved = Bus.Query(new I480_6B1Query()
                {
                    CompanyId = comp.Id
                });

                if (saved == null || forceRefresh)
                {
                    var summary = Bus.Query(new Informative4806B1SummaryQuery
                    {
                        CompanyId = comp.Id
                    });

                    saved = InformativeMapping.Map6B1FromReducer(summary);
                }

                var calculations = new CalculateInformative4806B1();

                // Totals are computed on every read from the mapped model rather than returned as
                // stored.
                var data = calculations.CalculateTotals(Mapper.Map<I480_6B1NewModel>(saved));
                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    data.Id = id;

                return Response.AsJson(new { data }, HttpStatusCode.OK);
            };

            Post["/i4806B1"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var comp = Bus.Query(new CompanyQuery()
                {
                    CompanyId = companyId
                });

                var model = this.Bind<I480_6B1NewModel>();

                var i6B1 = new I480_6B1();
                // A non-blank id loads the existing record to update, while a blank id, or an id
                // with no match, starts a new I480_6B1.
                if (!string.IsNullOrWhiteSpace(model.Id))
                {
                    var savedQuery = new I480_6B1Query();
                    savedQuery.Id = model.Id;

                    i6B1 = Bus.Query(savedQuery) ?? new I480_6B1();
                }
                
                // Part1 and Part2 are replaced wholesale from the posted model, and any other
                // fields of a loaded record are kept.
                i6B1.CompanyId = comp?.Id;
                i6B1.Part1 = this.Map<I480_6B1Part1>(model.Part1);
                i6B1.Part2 = this.Map<I480_6B1Part2>(model.Part2);

                Bus.Send(new I480_6B1SaveCommand() { I480_6B1 = i6B1 });

                var calculations = new CalculateInformative4806B1();
                // Totals are recalculated from the entity that was just saved, so the response
                // reflects what the mapping actually stored.
                model = calculations.CalculateTotals(Mapper.Map<I480_6B1NewModel>(i6B1));
                
                return Response.AsJson(new { data = model }, HttpStatusCode.OK);
            };

            Post["/calculate/i4806B1"] = o =>
            {
                // Calculation only: nothing is loaded or saved, and the result is returned as the
                // view model with status 203.
                var model = this.Bind<I480_6B1NewModel>();
                var calculations = new CalculateInformative4806B1();

                model = calculations.CalculateTotals(model);
                
                return Response.AsJson(this.Map<I480_6B1ViewModel>(model), (HttpStatusCode)203);
            };

            Get["/i48030"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                bool forceRefresh;
                bool.TryParse((string)Request.Query.forceRefresh, out forceRefresh);
                var id = (string)Request.Query.id;

                var comp = Bus.Query(new CompanyQuery()
                {
                    CompanyId = companyId
                });

                // Follows the same flow as GET /i4806B1: the stored form is used first, and the
                // summary query rebuilds it when nothing is stored or a refresh is forced.
                var saved = Bus.Query(new I480_30Query()
                {
                    CompanyId = comp.Id
                });

                if (saved == null || forceRefresh)
                {
                    var summary = Bus.Query(new Informative48030SummaryQuery()
                    {
                        CompanyId = comp.Id,
                    });

                    saved = InformativeMapping.Map30FromReducer(summary);
                }

                var calculations = new CalculateInformative480_30();

                var data = calculations.CalculateTotals(Mapper.Map<I480_30NewModel>(saved));
                // As with 6B1, the client's id is kept only on a forced refresh so that a later
                // save targets the existing record.
                if (forceRefresh && !string.IsNullOrWhiteSpace(id))
                    data.Id = id;

                return Response.AsJson(new { data }, HttpStatusCode.OK);
            };

            Post["/i48030"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var comp = Bus.Query(new CompanyQuery()
                {
                    CompanyId = companyId
                });

                var model = this.Bind<I480_30NewModel>();

                var i30 = new I480_30();
                // A non-blank id loads the stored form, and a missing match falls back to a new
                // I480_30.
                if (!string.IsNullOrWhiteSpace(model.Id))
                {
                    var savedQuery = new I480_30Query();
                    savedQuery.Id = model.Id;

                    i30 = Bus.Query(savedQuery) ?? new I480_30();
                }

                // Only CompanyId, Part1 and Part2 are overwritten before saving.
                i30.CompanyId = comp?.Id;
                i30.Part1 = this.Map<I480_30Part1>(model.Part1);
                i30.Part2 = this.Map<I480_30Part2>(model.Part2);

                Bus.Send(new I480_30SaveCommand() { I480_30 = i30 });

                var calculations = new CalculateInformative480_30();
                // The response totals come from the saved entity mapped back to the model.
                model = calculations.CalculateTotals(Mapper.Map<I480_30NewModel>(i30));

                return Response.AsJson(new { data = model }, HttpStatusCode.OK);
            };

            Post["/calculate/i48030"] = o =>
            {
                // Calculation only, with nothing persisted; unlike the 6B1 calculation, this
                // responds with 200.
                var model = this.Bind<I480_30NewModel>();
                var calculations = new CalculateInformative480_30();

                model = calculations.CalculateTotals(model);

                return Response.AsJson(this.Map<I480_30ViewModel>(model), HttpStatusCode.OK);
            };

            // Sends a bulk edit that swaps a confirmation number for a corrected one for a company
            // and form.
            Post["/efileNumbers/edit"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var EFileConfirmationNumber = (string)Request.Query.EFileConfirmationNumber;
                var CorrectEFileConfirmationNumber = (string)Request.Query.CorrectEFileConfirmationNumber;
                InformativeType informativeType;

                // The form text has "Amended" removed and must then match an InformativeType name
                // exactly.
                if (!Enum.TryParse(((string)Request.Query.Form).Replace("Amended",string.Empty), out informativeType))
                    return Response.AsJson(new { error = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                if (string.IsNullOrWhiteSpace(EFileConfirmationNumber) || string.IsNullOrWhiteSpace(CorrectEFileConfirmationNumber))
                    return Response.AsJson(new { error = "Missing EFile Confirmation Number or correction." }, HttpStatusCode.BadRequest);

                // The number to replace is sent exactly as given; only the correction is
                // upper-cased.
                Bus.Send(new InformativesEFileConfirmationNumberBulkEditCommand
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = EFileConfirmationNumber,
                    CorrectEFileConfirmationNumber = CorrectEFileConfirmationNumber.ToUpper(),
                    Form = informativeType
                });

                return HttpStatusCode.OK;
            };

            // Builds one combined preview PDF for the selected records of a form.
            Get["/pdf/selected"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                // On this GET the model is bound from the query string and carries FormType and
                // the selected Ids.
                var model = this.Bind<EFileConfirmationNumberManagementModel>();

                InformativeType informativeType;
                if (!Enum.TryParse(model.FormType.Replace("Amended", string.Empty), out informativeType))
                    return Response.AsJson(new { error = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                // The saga writes the preview for the selected ids into a MemoryStream.
                var memoryStream = Bus.Execute<MemoryStream>(new InformativesSelectPdfPreviewSaga
                {
                    CompanyId = companyId,
                    InformativeType = informativeType,
                    InformativeIds = model.Ids
                });
                // The stream is rewound so the response reads from the first byte, whatever
                // position the saga left it at.
                memoryStream.Position = 0;

                // The preview is always served under the fixed name "preview.pdf".
                return new FileResponse(() => memoryStream, MimeTypes.GetMimeType("preview.pdf"), "preview.pdf", false);
            };

            Post["/efileNumbers/assignToSelected"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var model = this.Bind<EFileConfirmationNumberManagementModel>();
                // Both the number and the form are required; the ids are passed on as bound.
                if (string.IsNullOrWhiteSpace(model.EFileConfirmationNumber) || string.IsNullOrWhiteSpace(model.FormType))
                    return Response.AsJson(new { error = "Missing EFile Confirmation Number or Form Type." }, HttpStatusCode.BadRequest);

                InformativeType informativeType;
                if (!Enum.TryParse(model.FormType.Replace("Amended", string.Empty), out informativeType))
                    return Response.AsJson(new { error = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                // The number is upper-cased before it is assigned to the selected ids.
                Bus.Send(new InformativesEFileConfirmationNumberAssignToIdsCommand()
                {
                    CompanyId = companyId,
                    EFileConfirmationNumber = model.EFileConfirmationNumber.ToUpper(),
                    Form = informativeType,
                    Ids = model.Ids
                });

                return HttpStatusCode.OK;
            };

            Post["/efileNumbers/deassignFromSelected"] = _ =>
            {
                var companyId = (string)Request.Query.companyId;
                var model = this.Bind<EFileConfirmationNumberManagementModel>();
                // Only the form is required here, because no number is assigned.
                if(string.IsNullOrWhiteSpace(model.FormType))
                    return Response.AsJson(new { error = "Missing Form Type." }, HttpStatusCode.BadRequest);

                InformativeType informativeType;
                if (!Enum.TryParse(model.FormType.Replace("Amended", string.Empty), out informativeType))
                    return Response.AsJson(new { error = "Unable to determine the form." }, HttpStatusCode.BadRequest);

                // Deassignment reuses the assign command with an empty string as the number for
                // the selected ids.
                Bus.Send(new InformativesEFileConfirmationNumberAssignToIdsCommand()
                {
                    CompanyId = companyId,
                    Form = informativeType,
                    Ids = model.Ids,
                    EFileConfirmationNumber = string.Empty
                });

                return HttpStatusCode.OK;
            };
        }

        /// <summary>
        /// Checks that fullPath begins with the resolved folder plus a trailing separator. Example:
        /// the folder C:\forms gives the root C:\forms\, so C:\forms\a.pdf passes but
        /// C:\forms2\a.pdf fails; without the added separator, the second path would match as well.
        /// </summary>
        private static bool IsInsideFolder(string fullPath, string folder)
        {
            // A null or empty folder resolves to the current working directory.
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            // The comparison ignores case, so C:\FORMS\a.pdf passes against the root C:\forms\.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
