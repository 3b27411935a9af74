/*
 * Serves an HTTP API for 943-X correction forms. It reads, lists, drafts, saves and deletes them,
 * and renders filled or blank PDFs. All data access goes through the Bus as queries, commands and
 * sagas. PrepareModel turns a stored entity into the view model: it adds the active preparers and
 * resolves the IRS-authorized contact. The read and save routes run PrepareModel before returning
 * JSON, and saving also uses it to settle the contact id before persisting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using PdfEngine;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.CustomResponses;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
public class IRS943XModule : NancyModule
{
/// <summary>
/// Maps the entity to the view model, then fills in the lists and ids that the form needs. Preparer
/// defaults apply only to a form with no Id yet. For such a form, default preparers sort first. If
/// the stored preparer id is empty or not in the active list, it is replaced by the first default
/// preparer. When no preparer is marked default, the id is left as it was.
/// </summary>
private IRS943XModel PrepareModel(IRS943X data)
{
var viewModel = this.Map<IRS943X, IRS943XModel>(data);

viewModel.Preparers = Bus.Query<List<RalmeVia.Module.PRPay22.Data.Entities.Preparer>>(new PreparerActiveListQuery());
if(string.IsNullOrEmpty(data.Id) && viewModel.Preparers != null)
{
viewModel.Preparers = viewModel.Preparers.OrderBy(p => p.IsDefaultPreparer ? 0 : 1).ToList();

if(string.IsNullOrEmpty(viewModel.CompanyInformation.PreparerId) || viewModel.Preparers.All(x => x.Id != viewModel.CompanyInformation.PreparerId))
{
var preparer = viewModel.Preparers.FirstOrDefault(p => p.IsDefaultPreparer);
if(preparer != null) viewModel.CompanyInformation.PreparerId = preparer.Id;
}
}

// Expects the company query to return a company whose Contacts list is not null.
var contactList = Bus.Query<Company>(new CompanyQuery { CompanyId = data.CompanyInformation.Id }).Contacts;

// A stored contact id that is empty or not among the company's contacts falls back to the first
// contact flagged as an IRS signer. For example, a stored id missing from the list with no signer
// flagged gives an empty name and a null id.
var contact = string.IsNullOrEmpty(data.CompanyInformation.IrsAuthorizedContactId) || contactList.All(x => x.Id != data.CompanyInformation.IrsAuthorizedContactId)
? contactList.FirstOrDefault(c => c.IsIRSAuthorizedSigner)
: contactList.FirstOrDefault(c => c.Id == data.CompanyInformation.IrsAuthorizedContactId);
viewModel.IrsAuthorizedContactName = contact == null ? string.Empty : contact.CompleteName;
viewModel.CompanyInformation.IrsAuthorizedContactId = contact == null ? null : contact.Id;

return viewModel;
}

public IRS943XModule() : base(RoutesConfig.Instance.ApiIRS943X)
{
Get["/license"] = (_ =>
{
var status = Bus.Execute<LicenseStatus>(new LicenseStatusSaga {Application = ModuleConfig.GetModuleConfigCurrent().Name});

return Response.AsJson(new { status = status.ToString() });
});

// Builds an unsaved draft for the application's year. It copies an existing 943-X for that year if
// there is one, otherwise it derives the draft from that year's 943. It returns 404 when neither
// exists. int.Parse throws if the year is not numeric.
Get["/forAnnual"] = (_ =>
{
var companyId = (string)Request.Query["companyId"];

var app = Bus.Query<Application>(new ApplicationQuery());
var year = int.Parse(app.Year);

var form = Bus.Query<IRS943X>(new IRS943XQuery { CompanyId = companyId, Year = year });
if(form == null)
{
var irs943 = Bus.Query<IRS943>(new IRS943Query { CompanyId = companyId, Year = year });
if(irs943 == null)
{
return HttpStatusCode.NotFound;
}
form = IRS943X.CreateNewBasedOn(irs943);
}
else
{
form = IRS943X.CreateNewBasedOn(form);
}

var viewModel = PrepareModel(form);
// Sets today's date in yyyy-MM-dd form.
viewModel.DateWhenErrorsDiscovered = DateTime.Now.ToString("yyyy-MM-dd");
viewModel.CompanyInformation.PrintDateOnForms = app.SystemSetup != null && app.SystemSetup.PrintDateOnForms;

return Response.AsJson(viewModel);
});

// With an id, returns that one prepared form or 404. Without an id, returns the company's list
// models.
Get["/"] = (_ =>
{
var companyId = (string)Request.Query["companyId"];
var id = (string)Request.Query["id"];
if(!string.IsNullOrWhiteSpace(id))
{
var form = Bus.Query<IRS943X>(new IRS943XQuery { Id = id });
if(form == null)
{
return HttpStatusCode.NotFound;
}
return Response.AsJson(PrepareModel(form));
}
return Response.AsJson(Bus.Query<List<IRS943XListModel>>(new IRS943XListQuery() { CompanyId = companyId }));
});

Post["/"] = (_ =>
{
var companyId = (string)Request.Query["companyId"];

var source = this.Bind<IRS943XModel>();
var entity = this.Map<IRS943XModel, IRS943X>(source);

// Returns 400 when companyId is missing, even though the route uses it for nothing else.
if(companyId == null || entity == null)
{
return HttpStatusCode.BadRequest;
}

// Clears the checkboxes that belong to the other process. For example, a Claim drops the three
// adjustment flags. Any other process value keeps all flags.
switch (entity.Process)
{
case IRS943XProcessType.Adjustment:
entity.HasReturnedExcess = false;
entity.HasWrittenPermissionFromAffectedEmployees = false;
entity.ClaimCorrespondsToEmployerPortion = false;
entity.ClaimIsForUnretainedSSorMC = false;
break;
case IRS943XProcessType.Claim:
entity.HaveReturnedTaxAmountsToEmployees = false;
entity.AdjustmentsOnlyApplyToEmployerPortion = false;
entity.AdjustmentIsForUnretainedSSOrMC = false;
break;
}
// A correction of underreported amounts only clears all seven adjustment and claim flags, whatever
// the process.
if(entity.IsOnlyCorrectingUnderreportedAmounts)
{
entity.HaveReturnedTaxAmountsToEmployees = false;
entity.AdjustmentsOnlyApplyToEmployerPortion = false;
entity.AdjustmentIsForUnretainedSSOrMC = false;
entity.HasReturnedExcess = false;
entity.HasWrittenPermissionFromAffectedEmployees = false;
entity.ClaimCorrespondsToEmployerPortion = false;
entity.ClaimIsForUnretainedSSorMC = false;
}

// Runs PrepareModel only to resolve the contact id, so an empty or unknown id is saved as the
// first IRS signer or as null.
entity.CompanyInformation.IrsAuthorizedContactId = PrepareModel(entity).CompanyInformation.IrsAuthorizedContactId;
Bus.Send(new IRS943XSaveCommand { IRS943X = entity });

return Response.AsJson(PrepareModel(entity));
});

// Looks the form up by id and falls back to the company's form for the application year. It
// answers with a JSON error when neither is found.
Get["/pdf"] = (_ =>
{
var companyId = (string)Request.Query["companyId"];
var id = (string)Request.Query["id"];
var forceDownload = (bool)Request.Query["forceDownload"];
var company = Bus.Query<Company>(new CompanyQuery{ CompanyId = companyId});
var data = Bus.Query<IRS943X>(new IRS943XQuery {Id = id});
if (data == null)
{
var app = Bus.Query<Application>(new ApplicationQuery());
var year = int.Parse(app.Year);
data = Bus.Query<IRS943X>(new IRS943XQuery { CompanyId = companyId, Year = year });
if (data == null)
{
return Response.BadRequestAsJson(MessageHelper.NoData(app.SystemSetup.Preferences.LanguageId));
}
}

if(company == null || data == null)
{
return HttpStatusCode.BadRequest;
}

var shouldHasWatemarks = Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name });
var pdf943X = new IRS943XPdf
{
Data = data,
IRSContact = company.Contacts.FirstOrDefault(x => x.Id == data.CompanyInformation.IrsAuthorizedContactId),
Preparer = Bus.Query<Preparer>(new PreparerQuery {Id = data.CompanyInformation.PreparerId}),
HasWatermark = shouldHasWatemarks
};

var pdfName = string.Format("943XPR_{0}_Year{1}.pdf", company.EIN, data.Year);
// The template is read from a Pdf folder beside the assembly, joined with a backslash separator.
var fileData = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\943XPR.pdf",
IRS943XPdfMapping.GetMaps(pdf943X), true, false).PdfData;

var stream = new MemoryStream(fileData);
return new FileResponse(() => stream, "application/pdf", pdfName, forceDownload);
});

// When watermarks are required, renders the template through the watermark mapping. Otherwise it
// streams the template file unchanged.
Get["/blankpdf"] = (_ =>
{
var forceDownload = (bool)Request.Query["forceDownload"];
if (Bus.Execute<bool>(new ShouldShowWatermarksSaga { Application = ModuleConfig.GetModuleConfigCurrent().Name }))
{
var data = new WatermarkEmptyPdf { HasWatermark = true };
var fileData = Generator.Generate(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\943XPR.pdf",
WatermarkEmptyPdfMapping.GetMaps(data), true, false).PdfData;
var stream = new MemoryStream(fileData);
return new FileResponse(() => stream, "application/pdf", "943XPR_blank.pdf", forceDownload);
}
return new FileResponse(() => new MemoryStream(System.IO.File.ReadAllBytes(Path.GetDirectoryName(GetType().Assembly.Location) + "\\Pdf\\943XPR.pdf")), "application/pdf", "943XPR_blank.pdf", forceDownload);
});

// Sends one delete command per bound item's Id and returns 200 in every case. An empty list sends
// nothing.
Post["/delete/"] = (_ =>
{
var source = this.Bind<List<IRS943X>>();
source.ForEach(x => Bus.Send(new IRS943XDeleteCommand { Id = x.Id }));
return HttpStatusCode.OK;
});
}
}
}
