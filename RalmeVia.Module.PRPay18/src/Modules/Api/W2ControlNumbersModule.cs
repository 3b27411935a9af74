/*
 * Nancy module for HTTP endpoints that manage the control-number ranges of a company's W2 and W2C
 * documents, with the routes under the base path from RoutesConfig. Every route reads companyId
 * from the query string. Most routes then load the Company through the Bus before sending commands
 * or running sagas. The POST "/" and "/c" routes clear the serial numbers of documents that have
 * no e-file confirmation and work out one new range. They store that range on the company, save
 * the company, and then run the assignment saga. The assign and validate routes first check the
 * posted ranges with SerialNumberRangeValidator, and most failures come back as 400 JSON carrying
 * the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Module.PRPay18.CQRS;
using RalmeVia.Module.PRPay18.CQRS.Commands;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.CQRS.Sagas;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Module.PRPay18.Models.Validators;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using simplyCQRS;

namespace RalmeVia.Module.PRPay18.Modules.Api
{
    public class W2ControlNumbersModule : NancyModule
    {
/// <summary>
/// Maps each posted range list to SerialNumber entities and validates them, W2 first, so a W2 error
/// is reported even when the W2C list is also bad. Callers catch SerialNumberRangeInvalidException
/// to return its message and Params.
/// </summary>
private void ValidateControlNumberRange(W2CompanyInfoModel model)
{
	SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>(model.W2SerialNumbers));
	SerialNumberRangeValidator.Validate(this.Map<List<SerialNumber>>(model.W2CSerialNumbers));
}

public W2ControlNumbersModule()
: base(RoutesConfig.Instance.ApiW2ControlNumbers)
{
	// Returns the stats of the ranges stored on the company, without changing anything.
	Get["/"] = _ =>
	{
		string companyId = (string)Request.Query["companyId"];
		Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
		if (company == null)
		{
			return Response.BadRequestAsJson("Company not found");
		}

		W2GetSerialNumberStatsSagaResult stats;
		try
		{
			stats = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
			{
				CompanyId = companyId,
				W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
				W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
			});
		}
		catch (SerialNumberRangeInvalidException)
		{
			// Invalid stored ranges are not reported as an error here; the client gets two empty
			// lists with status 200.
			stats = new W2GetSerialNumberStatsSagaResult
			{
				W2CSerialNumbers = new List<SerialNumberModel>(),
				W2SerialNumbers = new List<SerialNumberModel>()
			};
		}

		W2CompanyInfoModel model = new W2CompanyInfoModel
		{
			W2SerialNumbers = stats.W2SerialNumbers,
			W2CSerialNumbers = stats.W2CSerialNumbers
		};
		return Response.AsJson(model, HttpStatusCode.OK);
	};

	// Rebuilds the W2C range. The company is not null-checked, so a missing company throws and
	// ends in the catch below as a 400.
	Post["/c"] = _ =>
	{
		try
		{
			string companyId = (string)Request.Query["companyId"];
			Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
			W2PagingModel pagingModel = this.Bind<W2PagingModel>();
			// The posted status is always replaced with NotPrinted before the search, and
			// searchResult.Total sets how many numbers the new range holds.
			pagingModel.status = W2ShowOptions.NotPrinted.ToString();
			W2CSearchSagaResult searchResult = Bus.Execute<W2CSearchSagaResult>(new W2CSearchSaga
			{
				CompanyId = company.Id,
				BypassSavingParameters = true,
				PagingModel = pagingModel
			});
			W2CompanyInfoModel model = new W2CompanyInfoModel();

			List<W2C> w2Cs = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery { CompanyId = company.Id });
			if (w2Cs != null && w2Cs.Count > 0)
			{
				// W2Cs whose EFileConfirmationNumber is null, empty or whitespace get SerialNumber
				// 0 and are saved. Filed W2Cs keep their numbers, and those numbers later decide
				// where the new range starts.
				foreach (W2C w2C in w2Cs.Where(x => string.IsNullOrWhiteSpace(x.EFileConfirmationNumber)))
				{
					w2C.SerialNumber = 0L;
					Bus.Send(new W2CSaveCommand { W2C = w2C });
				}
			}

			// Stats come from the ranges stored on the company as loaded above; the serial resets
			// do not touch them.
			W2GetSerialNumberStatsSagaResult stats = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
			{
				CompanyId = companyId,
				W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
				W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
			});

			model.W2CSerialNumbers = new List<SerialNumberModel>();
			if (searchResult != null && searchResult.Total > 0L)
			{
				// With no stored W2C range, the range starts at the fixed base; a Total of 5 gives
				// 101000001 to 101000005.
				if (stats.W2CSerialNumbers == null || stats.W2CSerialNumbers.Count == 0)
				{
					model.W2CSerialNumbers.Add(new SerialNumberModel
					{
						Start = 101000001L,
						End = 101000000L + searchResult.Total
					});
					company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = new List<SerialNumber>();
				}
				else
				{
					// Queried again after the resets, so filed W2Cs are the ones with non-zero
					// numbers.
					List<W2C> allW2Cs = Bus.Query<List<W2C>>(new W2CAllForCompanyQuery { CompanyId = company.Id });
					if (allW2Cs != null && allW2Cs.Count(x => x.SerialNumber == 0L) > 0)
					{
						IEnumerable<long> assignedNumbers = allW2Cs
							.Where(x => x.SerialNumber != 0L)
							.OrderBy(x => x.SerialNumber)
							.Select(x => x.SerialNumber);
						// The new range begins one past the highest kept number and spans Total
						// numbers; a highest kept 101000003 and Total 4 give 101000004 to
						// 101000007. With no numbers kept, it falls back to the base.
						long lastAssigned = assignedNumbers.Count() != 0
							? assignedNumbers.OrderByDescending(s => s).First()
							: 101000000L;
						model.W2CSerialNumbers.Add(new SerialNumberModel
						{
							Start = lastAssigned + 1L,
							End = lastAssigned + searchResult.Total
						});
						// Zeroing Available keeps the block after this branch from clearing the
						// range just built.
						stats.W2CSerialNumbers[0].Available = 0L;
					}
					else
					{
						// No W2C is left at zero, so the range restarts at the base.
						model.W2CSerialNumbers.Add(new SerialNumberModel
						{
							Start = 101000001L,
							End = 101000000L + searchResult.Total
						});
						stats.W2CSerialNumbers[0].Available = 0L;
					}
					// Replaces all stored W2C ranges, leaving only the new one after the Add
					// below.
					company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = new List<SerialNumber>();
				}
				SerialNumber serialNumber = this.Map<SerialNumberModel, SerialNumber>(model.W2CSerialNumbers[0]);
				company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers.Add(serialNumber);
			}

			// Available can still be positive here only when no range was built above, that is, a
			// null search result or a zero Total. In that case the stored W2C ranges are emptied.
			if (stats.W2CSerialNumbers.Count > 0)
			{
				if (stats.W2CSerialNumbers[0].Available > 0L)
				{
					company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers = new List<SerialNumber>();
					if (stats.W2CSerialNumbers[0].End > 101000001L && searchResult != null && searchResult.Total > 0L)
					{
						model.W2CSerialNumbers.Add(new SerialNumberModel
						{
							Start = stats.W2CSerialNumbers[0].End - stats.W2CSerialNumbers[0].Available,
							End = stats.W2CSerialNumbers[0].End - stats.W2CSerialNumbers[0].Available
						});
						SerialNumber serialNumber = this.Map<SerialNumberModel, SerialNumber>(model.W2CSerialNumbers[0]);
						company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers.Add(serialNumber);
					}
				}
			}

			// The company save is sent before the assignment saga, which gets only the company id.
			Bus.Send(new CompanySaveCommand { Company = company });
			Bus.Execute<W2CAssignControlNumbersSagaResult>(new W2CAssignControlNumbersSaga { CompanyId = company.Id });
			// The reply carries the End of the first built range, or 0 when no range was built.
			return Response.AsJson(new
			{
				lastControlNumber = model.W2CSerialNumbers.Count > 0 ? model.W2CSerialNumbers[0].End : 0L
			}, HttpStatusCode.OK);
		}
		catch (Exception ex)
		{
			// Any failure, including a missing company or a null stats list, becomes a 400 with
			// the exception message.
			return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
		}
	};

	// Same steps as "/c" for W2s, with base 753000000. This route null-checks the company and
	// returns the whole model instead of a single number.
	Post["/"] = _ =>
	{
		try
		{
			string companyId = (string)Request.Query["companyId"];
			Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
			if (company == null)
			{
				return Response.BadRequestAsJson("Company not found");
			}

			// The request body is bound twice: once into the info model and once into the paging
			// model.
			W2CompanyInfoModel model = this.Bind<W2CompanyInfoModel>();
			W2PagingModel pagingModel = this.Bind<W2PagingModel>();
			pagingModel.status = W2ShowOptions.NotPrinted.ToString();
			// Unlike the W2C route, the search gets the companyId string from the query rather
			// than company.Id.
			W2SearchSagaResult searchResult = Bus.Execute<W2SearchSagaResult>(new W2SearchSaga
			{
				CompanyId = companyId,
				BypassSavingParameters = true,
				PagingModel = pagingModel
			});

			List<W2> w2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery { CompanyId = company.Id, SortOptions = W2SortOptions.SSN });
			if (w2s != null && w2s.Count > 0)
			{
				// Only a null confirmation number counts as unfiled here, so a W2 with an empty
				// confirmation string keeps its serial number.
				foreach (W2 w2 in w2s.Where(x => x.EFileConfirmationNumber == null))
				{
					w2.SerialNumber = 0L;
					Bus.Send(new W2SaveCommand { W2 = w2 });
				}
			}

			W2GetSerialNumberStatsSagaResult stats = Bus.Execute<W2GetSerialNumberStatsSagaResult>(new W2GetSerialNumberStatsSaga
			{
				CompanyId = companyId,
				W2SerialNumbers = company.AnnualInformation.W2CompanyInfo.W2SerialNumbers,
				W2CSerialNumbers = company.AnnualInformation.W2CompanyInfo.W2CSerialNumbers
			});

			// Any W2 ranges in the posted body are discarded. W2CSerialNumbers stays as bound and
			// is echoed back in the reply.
			model.W2SerialNumbers = new List<SerialNumberModel>();
			if (searchResult != null && searchResult.Total > 0L)
			{
				// There is no null guard on the stats list here, unlike the W2C route.
				if (stats.W2SerialNumbers.Count == 0)
				{
					// A Total of 3 gives 753000001 to 753000003.
					model.W2SerialNumbers.Add(new SerialNumberModel
					{
						Start = 753000001L,
						End = 753000000L + searchResult.Total
					});
					company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = new List<SerialNumber>();
				}
				else
				{
					List<W2> allW2s = Bus.Query<List<W2>>(new W2AllForCompanyQuery { CompanyId = company.Id, SortOptions = W2SortOptions.SSN });
					if (allW2s != null && allW2s.Count(x => x.SerialNumber == 0L) > 0)
					{
						IEnumerable<long> assignedNumbers = allW2s
							.Where(x => x.SerialNumber != 0L)
							.OrderBy(x => x.SerialNumber)
							.Select(x => x.SerialNumber);
						// Same rule as for W2Cs: start one past the highest kept number, or at
						// 753000001 when none is kept.
						long lastAssigned = assignedNumbers.Count() != 0
							? assignedNumbers.OrderByDescending(s => s).First()
							: 753000000L;
						model.W2SerialNumbers.Add(new SerialNumberModel
						{
							Start = lastAssigned + 1L,
							End = lastAssigned + searchResult.Total
						});
						stats.W2SerialNumbers[0].Available = 0L;
					}
					else
					{
						model.W2SerialNumbers.Add(new SerialNumberModel
						{
							Start = 753000001L,
							End = 753000000L + searchResult.Total
						});
						stats.W2SerialNumbers[0].Available = 0L;
					}
					company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = new List<SerialNumber>();
				}
				SerialNumber serialNumber = this.Map<SerialNumberModel, SerialNumber>(model.W2SerialNumbers[0]);
				company.AnnualInformation.W2CompanyInfo.W2SerialNumbers.Add(serialNumber);
			}

			if (stats.W2SerialNumbers.Count > 0)
			{
				if (stats.W2SerialNumbers[0].Available > 0L)
				{
					company.AnnualInformation.W2CompanyInfo.W2SerialNumbers = new List<SerialNumber>();
					// For example, End 753000010 with Available 2 gives the single number
					// 753000008.
					if (stats.W2SerialNumbers[0].End > 753000001L && searchResult != null && searchResult.Total > 0L)
					{
						model.W2SerialNumbers.Add(new SerialNumberModel
						{
							Start = stats.W2SerialNumbers[0].End - stats.W2SerialNumbers[0].Available,
							End = stats.W2SerialNumbers[0].End - stats.W2SerialNumbers[0].Available
						});
						SerialNumber serialNumber = this.Map<SerialNumberModel, SerialNumber>(model.W2SerialNumbers[0]);
						company.AnnualInformation.W2CompanyInfo.W2SerialNumbers.Add(serialNumber);
					}
				}
			}

			// The company is saved before the saga runs, as in the W2C route.
			Bus.Send(new CompanySaveCommand { Company = company });
			Bus.Execute<W2AssignControlNumbersSagaResult>(new W2AssignControlNumbersSaga { CompanyId = company.Id });
			return Response.AsJson(model, HttpStatusCode.OK);
		}
		catch (Exception ex)
		{
			return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
		}
	};

	// Assigns W2 control numbers after checking the posted ranges. The saga receives only the
	// company id, not the posted ranges.
	Post["/assign"] = _ =>
	{
		string companyId = (string)Request.Query["companyId"];
		Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
		if (company == null)
		{
			return Response.AsJson(new { message = "Company not found." }, HttpStatusCode.BadRequest);
		}

		W2CompanyInfoModel model = this.Bind<W2CompanyInfoModel>();
		try
		{
			ValidateControlNumberRange(model);
			W2AssignControlNumbersSagaResult result = Bus.Execute<W2AssignControlNumbersSagaResult>(new W2AssignControlNumbersSaga { CompanyId = company.Id });
			// leftUnassigned is the saga's count of W2s that got no number.
			return Response.AsJson(new { leftUnassigned = result.W2LeftUnassigned }, HttpStatusCode.OK);
		}
		catch (SerialNumberRangeInvalidException ex)
		{
			// Range errors also return Params so the client can show which range failed.
			return Response.AsJson(new { message = ex.Message, parameters = ex.Params }, HttpStatusCode.BadRequest);
		}
		catch (Exception ex)
		{
			return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
		}
	};

	// All the work is done by the saga. There is no try block, so any exception from the saga is
	// not turned into JSON here.
	Post["/deassign"] = _ =>
	{
		string companyId = (string)Request.Query["companyId"];
		Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
		if (company == null)
		{
			return Response.BadRequestAsJson("Company not found");
		}

		Bus.Execute(new W2DeassignForCompanySaga { CompanyId = company.Id });
		return HttpStatusCode.OK;
	};

	// Company existence is not checked. Both sagas run with the posted ranges and the query
	// companyId.
	Post["/validate"] = _ =>
	{
		W2CompanyInfoModel model = this.Bind<W2CompanyInfoModel>();
		string companyId = (string)Request.Query["companyId"];
		try
		{
			// An invalid range in either list stops the route before any saga runs.
			ValidateControlNumberRange(model);
			W2ControlNumbersOutsideRangeValidationsSaga.Result w2Result = Bus.Execute<W2ControlNumbersOutsideRangeValidationsSaga.Result>(new W2ControlNumbersOutsideRangeValidationsSaga
			{
				CompanyId = companyId,
				W2SerialNumbers = model.W2SerialNumbers
			});
			W2CControlNumbersOutsideRangeValidationsSaga.Result w2CResult = Bus.Execute<W2CControlNumbersOutsideRangeValidationsSaga.Result>(new W2CControlNumbersOutsideRangeValidationsSaga
			{
				CompanyId = companyId,
				W2CSerialNumbers = model.W2CSerialNumbers
			});

			// A submitted document outside the new ranges blocks the change, and the client gets a
			// message key instead of counts.
			if (w2Result.SubmittedDocumentsOutsideRange > 0L || w2CResult.SubmittedDocumentsOutsideRange > 0L)
			{
				return Response.AsJson(new { message = "UI_W2_ControlNumbers_OrphanSubmittedRecords" }, HttpStatusCode.BadRequest);
			}

			// Otherwise the counts of documents outside the ranges are returned, so the client can
			// decide whether to go on.
			return Response.AsJson(new
			{
				w2OutsideRange = w2Result.DocumentsOutsideRange,
				w2cOutsideRange = w2CResult.DocumentsOutsideRange
			}, HttpStatusCode.OK);
		}
		catch (SerialNumberRangeInvalidException ex)
		{
			return Response.AsJson(new { message = ex.Message, parameters = ex.Params }, HttpStatusCode.BadRequest);
		}
		catch (Exception ex)
		{
			return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
		}
	};

	// W2C version of "/assign": it validates both posted lists, including the W2 list.
	Post["/c/assign"] = _ =>
	{
		string companyId = (string)Request.Query["companyId"];
		Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
		if (company == null)
		{
			return Response.AsJson(new { message = "Company not found." }, HttpStatusCode.BadRequest);
		}

		W2CompanyInfoModel model = this.Bind<W2CompanyInfoModel>();
		try
		{
			ValidateControlNumberRange(model);
			W2CAssignControlNumbersSagaResult result = Bus.Execute<W2CAssignControlNumbersSagaResult>(new W2CAssignControlNumbersSaga { CompanyId = company.Id });
			return Response.AsJson(new { leftUnassigned = result.W2CLeftUnassigned }, HttpStatusCode.OK);
		}
		catch (SerialNumberRangeInvalidException ex)
		{
			return Response.AsJson(new { message = ex.Message, parameters = ex.Params }, HttpStatusCode.BadRequest);
		}
		catch (Exception ex)
		{
			return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
		}
	};

	// W2C version of "/deassign"; it returns 200 with no body.
	Post["/c/deassign"] = _ =>
	{
		string companyId = (string)Request.Query["companyId"];
		Company company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
		if (company == null)
		{
			return Response.BadRequestAsJson("Company not found");
		}

		Bus.Execute(new W2CDeassignForCompanySaga { CompanyId = company.Id });
		return HttpStatusCode.OK;
	};
}
    }
}
