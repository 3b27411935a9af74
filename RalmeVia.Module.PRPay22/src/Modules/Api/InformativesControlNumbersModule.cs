/*
 * Exposes HTTP endpoints, under the route base from RoutesConfig, for reading, storing,
 * validating, assigning and clearing a company's informative control (serial) number ranges. Each
 * handler loads the company through CompanyQuery from the companyId query parameter and answers
 * 400 if none comes back. Most handlers then bind an InformativeControlNumberScreenModel, whose
 * FormType string becomes an InformativeType plus an amended flag through _formTypeMap. Ranges are
 * kept on the company entity by UpdateInformativeSerialNumbers and persisted with
 * CompanySaveCommand, while the work on the informative records themselves is handed to sagas
 * executed on the bus. In the automatic assign flow the order matters: existing assignments are
 * removed, pending records are counted, a range is derived from that count and saved, and only
 * then is the assign saga run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;

using simplyCQRS;

using RalmeVia.Config;
using RalmeVia.Utils.Extensions;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber;
using RalmeVia.Module.PRPay22.Models.Validators;
using RalmeVia.Utils.Exceptions;
using Company = RalmeVia.Module.PRPay22.Data.Entities.Company;
using SerialNumberModel = RalmeVia.Module.PRPay22.Models.Company.SerialNumberModel;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using InformativeReturns = RalmeVia.Module.PRPay22.Data.Entities.InformativeReturns;
using InformativeSerialNumbers = RalmeVia.Module.PRPay22.Data.Entities.InformativeSerialNumbers;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    /// <summary>
    /// Nancy module whose routes are all registered in the constructor; its only state is the
    /// read-only form-type map, so each request works only from its query string, its bound body
    /// and the bus.
    /// </summary>
    public class InformativesControlNumbersModule : NancyModule
    {
        /// <summary>
        /// Keys are the exact FormType strings the screen posts; each plain key and its "Amended"
        /// twin map to the same InformativeType, because the amended flag is derived separately
        /// from FormType.Contains("Amended"). Lookups use the default case-sensitive string
        /// comparer, so a key not listed here makes the indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, InformativeType> _formTypeMap = new Dictionary<string, InformativeType>
        {
            {"I4806A", InformativeType.I480_6A},
            {"I4806B", InformativeType.I480_6B},
            {"I4806C", InformativeType.I480_6C},
            {"I4806D", InformativeType.I480_6D},
            {"I4806G", InformativeType.I480_6G},
            {"I4806SP", InformativeType.I480_6SP},
            {"I4807", InformativeType.I480_7},
            {"I4807A", InformativeType.I480_7A},
            {"I4807B", InformativeType.I480_7B},
            {"I4807C", InformativeType.I480_7C},
            {"I4807D", InformativeType.I480_7D},
            {"I4807E", InformativeType.I480_7E},
            {"I4807F", InformativeType.I480_7F},
            {"I4807G", InformativeType.I480_7G},

            {"I4806AAmended", InformativeType.I480_6A},
            {"I4806BAmended", InformativeType.I480_6B},
            {"I4806CAmended", InformativeType.I480_6C},
            {"I4806DAmended", InformativeType.I480_6D},
            {"I4806GAmended", InformativeType.I480_6G},
            {"I4806SPAmended", InformativeType.I480_6SP},
            {"I4807Amended", InformativeType.I480_7},
            {"I4807AAmended", InformativeType.I480_7A},
            {"I4807BAmended", InformativeType.I480_7B},
            {"I4807CAmended", InformativeType.I480_7C},
            {"I4807DAmended", InformativeType.I480_7D},
            {"I4807EAmended", InformativeType.I480_7E},
            {"I4807FAmended", InformativeType.I480_7F},
            {"I4807GAmended", InformativeType.I480_7G}
        };

        /// <summary>
        /// Registers seven routes relative to RoutesConfig.Instance.ApiInformativesControlNumbers;
        /// no request work happens until Nancy invokes one of the lambdas.
        /// </summary>
        public InformativesControlNumbersModule()
            : base(RoutesConfig.Instance.ApiInformativesControlNumbers)
        {
            // Returns serial-number statistics for one form type; the company lookup only checks
            // existence, since the saga is given the raw companyId.
            Get["/"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                var model = this.Bind<InformativeControlNumberScreenModel>();
                // For example FormType "I4807BAmended" gives amended = true and, through the map,
                // InformativeType.I480_7B; "I4807B" gives the same type with amended = false.
                var amended = model.FormType.Contains("Amended");
                var result = Bus.Execute<InformativesGetSerialNumberStatsSagaResult>(new InformativesGetSerialNumberStatsSaga
                {
                    CompanyId = companyId,
                    InformativeType = _formTypeMap[model.FormType],
                    Amended = amended
                });

                return Response.AsJson(result);
            };

            // Needs only companyId and no body; the query result is returned as JSON unchanged.
            Get["/hasEfile"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                var result = Bus.Query<InformativeHasEFileConfirmationNumbersQuery.Result>(new InformativeHasEFileConfirmationNumbersQuery { CompanyId = companyId });

                return Response.AsJson(result);
            };

            // Stores a user-supplied range for one form type and answers with the model, whose
            // SerialNumbers have by then been replaced with the recomputed statistics.
            Post["/"] = _ =>
            {
                // Set before the try so the SerialNumberRangeInvalidException handler always has a
                // type to report, even when the failure comes before the map lookup; in that case
                // it reports All.
                var informativeType = InformativeType.All;

                try
                {
                    var companyId = (string)Request.Query["companyId"];
                    var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
                    if (company == null)
                        return Response.BadRequestAsJson("Company not found");

                    var model = this.Bind<InformativeControlNumberScreenModel>();
                    var amended = model.FormType.Contains("Amended");
                    informativeType = _formTypeMap[model.FormType];


                    ControlNumberType controlNumbersType;
                    // If the query value is missing or is not a member name, TryParse returns
                    // false and controlNumbersType stays at default(ControlNumberType); that value
                    // is still written to the company below.
                    Enum.TryParse(Request.Query["controlNumbersType"], out controlNumbersType);
                    // Changed in memory only here; it is persisted by the CompanySaveCommand sent
                    // inside CreateSerialNumberRange.
                    company.AnnualInformation.InformativeReturns.ControlNumbersType = controlNumbersType.ToString();

                    var informativePagingModel = this.Bind<InformativePagingModel>();

                    informativePagingModel.status = InformativeShowOptions.NotPrinted.ToString();

                    // Only manual mode runs InformativeClearSerialNumbersOutsideOfRangeSaga, with
                    // the posted ranges and before CreateSerialNumberRange stores them; automatic
                    // mode skips this step.
                    if (controlNumbersType == ControlNumberType.Manual)
                    {
                        Bus.Execute(new InformativeClearSerialNumbersOutsideOfRangeSaga
                        {
                            CompanyId = company.Id,
                            SerialNumbers = model.SerialNumbers,
                            InformativeType = informativeType,
                            Amended = amended
                        });
                    }

                    // Also persists the ControlNumbersType set above, then overwrites
                    // model.SerialNumbers, so the response shows the stored statistics rather than
                    // the posted ranges.
                    CreateSerialNumberRange(company, model, informativeType, amended);

                    return Response.AsJson(model);
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    // Range errors send Params and the form type back to the client; any other
                    // exception, including an unknown FormType, is reduced to its message with
                    // status 400.
                    return Response.AsJson(new { message = ex.Message, @params = ex.Params, controlNumbersType = informativeType.ToString() }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Assigns control numbers to pending informatives. Automatic mode derives and saves a
            // range itself; every other ControlNumberType value, including one that failed to
            // parse, takes the validate-then-assign path further down.
            Post["/assign"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                    return Response.AsJson(new { message = "Company not found." }, HttpStatusCode.BadRequest);

                ControlNumberType controlNumbersType;
                Enum.TryParse(Request.Query["controlNumbersType"], out controlNumbersType);

                var model = this.Bind<InformativeControlNumberScreenModel>();


                /******************** AutomaticAssign == TRUE *******************/
 
                if (controlNumbersType == ControlNumberType.Automatic)
                {
                    var informativeType = _formTypeMap[model.FormType];
                    var amended = model.FormType.Contains("Amended");

                    /* Deassign serialNumbers in database */
                    Bus.Execute(new InformativesDeassignForCompanySaga
                                    {
                                        CompanyId = company.Id,
                                        InformativeType = informativeType,
                                        Amended = amended
                                    });

                    
                    // Paging is bound from the request, but status is forced to NotPrinted so the
                    // count only covers records not yet printed.
                    var pagingModel = this.Bind<InformativePagingModel>();
                    pagingModel.status = InformativeShowOptions.NotPrinted.ToString();

                        // Selects not-printed records of this type, sorted by serial number, with
                        // FilterByAmendedFlag off and DocumentType chosen by the flag (Amended or
                        // Blank); its Total sizes the range built below.
                        var informativeResults = Bus.Query(new InformativesSearchQuery
                                                            {
                                                                CompanyId = companyId,
                                                                PagingModel = pagingModel,
                                                                InformativeType = informativeType,
                                                                FilterByAmendedFlag = false,
                                                                Amended = amended,
                                                                FilterByDocumentType = true,
                                                                DocumentType = amended ? DocumentType.Amended : DocumentType.Blank,
                                                                ShowOptions = InformativeShowOptions.NotPrinted,
                                                                SortOptions = InformativeSortOptions.SerialNumber
                                                            });


                    // Statistics are taken after the deassign above and are given the pending
                    // count; SerialNumbers[0] of this result is the only range the later branches
                    // read.
                    var informativeStat = Bus.Execute(new InformativesGetSerialNumberStatsSaga
                    {
                        CompanyId = company.Id,
                        InformativeType = informativeType,
                        Amended = amended,
                        AutomaticAssign = controlNumbersType == ControlNumberType.Automatic,
                        TotalNewCreatedInformative = informativeResults.Total
                    });

                    /* Very first assign, new company*/
                    if (informativeStat.SerialNumbers.Count == 0)
                    {
                        // With no stored range and, say, 25 pending non-amended records this
                        // yields 753000001..753000025; with none pending, model.SerialNumbers
                        // keeps whatever the request bound.
                        var newSerialNumbers = informativeResults.Total > 0 ? CreateInitialControlNumberRange(informativeResults.Total, amended) : null;
                        if (newSerialNumbers != null)
                        {
                            model.SerialNumbers = new List<SerialNumberModel> { newSerialNumbers };
                        }

                    }
                    else /* Have already have a serial numbers range*/
                    {
                        /* get how many are used */
                        var serialNumberInUse = Bus.Query(new InformativesSerialNumbersInUseQuery
                        {
                            CompanyId = company.Id,
                            InformativeType = informativeType,
                            Amended = amended
                        });

                        // Numbers are already in use, so the stored range is reused or stretched
                        // rather than rebuilt from the base.
                        if (serialNumberInUse.Count > 0)
                        {
                            /* add new informatives on top of the used ones */
                            if (informativeResults.Total > 0)
                            {
                                model.SerialNumbers = new List<SerialNumberModel>
                                {
                                    new SerialNumberModel
                                    {
                                        // Start is reset to the base for the flag. End keeps the
                                        // first stored range's End while it still has Available
                                        // numbers; otherwise it is set past the last element of
                                        // the in-use list, e.g. last in-use 753000040 with 10
                                        // pending gives End 753000050.
                                        Start = amended ? 101000001 : 753000001,
                                        End = informativeStat.SerialNumbers[0].Available > 0
                                                  ? informativeStat.SerialNumbers[0].End
                                                  : serialNumberInUse[serialNumberInUse.Count - 1] + informativeResults.Total
                                    }
                                };
                            }
                            else
                            {
                                // Nothing pending: the first stored range is written back
                                // unchanged.
                                model.SerialNumbers = new List<SerialNumberModel> { informativeStat.SerialNumbers[0] };
                            }

                        }
                        else /* empty list, brand new range */
                        {
                            // No numbers in use yet, so a fresh range sized to the pending total
                            // is built from the base, as in the very first assign.
                            var newSerialNumbers = CreateInitialControlNumberRange(informativeResults.Total, amended);
                            if (newSerialNumbers != null)
                                model.SerialNumbers = new List<SerialNumberModel> { newSerialNumbers };
                        }
                    }

                    // Kept in memory, then persisted together with the range written by
                    // UpdateInformativeSerialNumbers; the company is saved before the assign saga
                    // runs.
                    company.AnnualInformation.InformativeReturns.ControlNumbersType = controlNumbersType.ToString();

                    /* Save SerialNumbers locally*/
                    UpdateInformativeSerialNumbers(company, informativeType, amended, model.SerialNumbers);

                    Bus.Send(new CompanySaveCommand { Company = company });

                    /* Assign serialNumbers in database */
                    var leftUnsigned = 0L;
                    // The assign saga is skipped when nothing is pending, and leftUnassigned is
                    // then reported as 0.
                    if (informativeResults.Total > 0)
                    {
                        var serialNumbersAssigned = Bus.Execute(new InformativeAssignControlNumbersSaga()
                        {
                            CompanyId = company.Id,
                            InformativeType = informativeType,
                            Amended = amended
                        });
                        
                        leftUnsigned = serialNumbersAssigned.LeftUnassigned;
                    }
                    return Response.AsJson(new {leftUnassigned = leftUnsigned});
                }

                /***********************************************************************/
                /************************* AutomaticAssign == FALSE ********************/

                try
                {
                    // Throws SerialNumberRangeInvalidException, caught below, when the posted
                    // ranges fail SerialNumberRangeValidator; this path neither changes nor saves
                    // the company before running the assign saga.
                    ValidateControlNumberRange(model.SerialNumbers);
 
                    var stat = Bus.Execute(new InformativeAssignControlNumbersSaga
                                               {
                                                   CompanyId = company.Id,
                                                   InformativeType = _formTypeMap[model.FormType],
                                                   Amended = model.FormType.Contains("Amended")
                                               });

                    // Reports the saga's LeftUnassigned count under the same key the automatic
                    // path uses.
                    return Response.AsJson(new { leftUnassigned = stat.LeftUnassigned });
                }

                catch (SerialNumberRangeInvalidException ex)
                {
                    return Response.AsJson(new { message = ex.Message, @params = ex.Params }, HttpStatusCode.BadRequest);
                }


                catch (Exception ex)
                {
                    return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
                }

            };

            // Removes assignments for one form type and flag and returns a bare 200 with no body;
            // the ranges stored on the company are left as they are.
            Post["/deassign"] = _ =>
           {
               var companyId = (string)Request.Query["companyId"];
               var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
               if (company == null)
                   return Response.BadRequestAsJson("Company not found");

               var model = this.Bind<InformativeControlNumberScreenModel>();
               var informativeType = _formTypeMap[model.FormType];
               var amended = model.FormType.Contains("Amended");

               Bus.Execute(new InformativesDeassignForCompanySaga
                               {
                                   CompanyId = company.Id,
                                   InformativeType = informativeType,
                                   Amended = amended
                    });

               return HttpStatusCode.OK;
           };

            // Checks posted ranges first with SerialNumberRangeValidator, then with
            // InformativeControlNumbersOutsideRangeValidationsSaga; nothing is saved on this
            // route.
            Post["/validate"] = _ =>
            {
                var model = this.Bind<InformativeControlNumberScreenModel>();
                var companyId = (string)Request.Query["companyId"];
                var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                
                try
                {
                    ValidateControlNumberRange(model.SerialNumbers);
                    var result = Bus.Execute(new InformativeControlNumbersOutsideRangeValidationsSaga
                                                 {
                                                     CompanyId = company.Id,
                                                     SerialNumbers = model.SerialNumbers,
                                                     FormType = _formTypeMap[model.FormType],
                                                     Amended = model.FormType.Contains("Amended")
                                                 });

                    return Response.AsJson(new {result = result});
                }
                catch (SerialNumberOrphanRecordException ex)
                {
                    // Orphan and range errors send FormType back so the client can tell which form
                    // failed; these specific handlers must stay above the general Exception
                    // handler, or C# rejects them as unreachable.
                    return Response.AsJson(new { message = ex.Message, formType = model.FormType }, HttpStatusCode.BadRequest);
                }
                catch (SerialNumberRangeInvalidException ex)
                {
                    return Response.AsJson(new { message = ex.Message, @params = ex.Params, formType = model.FormType }, HttpStatusCode.BadRequest);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new { message = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            // Switching mode clears assignments for all fourteen form types in both flags, stores
            // the new type and replaces every stored range with an empty InformativeSerialNumbers
            // before a single save.
            Post["/controlNumbersTypeChanged"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var company = Bus.Query(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                    return Response.BadRequestAsJson("Company not found");

                DeassignAllInformativesControlNumbers(company);

                var ir = company.AnnualInformation.InformativeReturns;
                // Written as the raw query value without parsing, unlike the other routes, which
                // go through Enum.TryParse and store ToString() of the result.
                ir.ControlNumbersType = Request.Query["controlNumbersType"];
                company.AnnualInformation.InformativeReturns.SerialNumbers = new InformativeSerialNumbers();

                Bus.Send(new CompanySaveCommand { Company = company });

                return HttpStatusCode.OK;
            };
        }

        /// <summary>
        /// Calls DeassignControlNumbers for each concrete type, 28 saga executions in total;
        /// InformativeType.All is not among them.
        /// </summary>
        private void DeassignAllInformativesControlNumbers(Company company)
        {
            DeassignControlNumbers(company.Id, InformativeType.I480_6A);
            DeassignControlNumbers(company.Id, InformativeType.I480_6B);
            DeassignControlNumbers(company.Id, InformativeType.I480_6C);
            DeassignControlNumbers(company.Id, InformativeType.I480_6D);
            DeassignControlNumbers(company.Id, InformativeType.I480_6G);
            DeassignControlNumbers(company.Id, InformativeType.I480_6SP);
            DeassignControlNumbers(company.Id, InformativeType.I480_7);
            DeassignControlNumbers(company.Id, InformativeType.I480_7A);
            DeassignControlNumbers(company.Id, InformativeType.I480_7B);
            DeassignControlNumbers(company.Id, InformativeType.I480_7C);
            DeassignControlNumbers(company.Id, InformativeType.I480_7D);
            DeassignControlNumbers(company.Id, InformativeType.I480_7E);
            DeassignControlNumbers(company.Id, InformativeType.I480_7F);
            DeassignControlNumbers(company.Id, InformativeType.I480_7G);
        }

        /// <summary>
        /// Maps the models to SerialNumber entities and hands them to
        /// SerialNumberRangeValidator.Validate; a null list is mapped as an empty one instead of
        /// being passed on as null.
        /// </summary>
        private void ValidateControlNumberRange(List<SerialNumberModel> model)
        {
            SerialNumberRangeValidator.Validate(
                this.Map<List<SerialNumber>>(model ??
                                             new List<SerialNumberModel>()));
        }

        /// <summary>
        /// Builds a range of exactly informativesCounter numbers from a fixed base per flag: Start
        /// is base + 1 and End is base + count, e.g. amended with 3 gives 101000001..101000003. It
        /// never returns null.
        /// </summary>
        private SerialNumberModel CreateInitialControlNumberRange(long informativesCounter, bool amended)
        {
            return new SerialNumberModel
                       {
                           Start = amended ? 101000001 : 753000001,
                           End = amended ? 101000000 + informativesCounter : 753000000 + informativesCounter
                       };
        }

        /// <summary>
        /// Stores the posted ranges on the company, saves it, then re-reads statistics so the
        /// caller's model carries the recomputed figures.
        /// </summary>
        private void CreateSerialNumberRange(Company company, InformativeControlNumberScreenModel model, 
                                             InformativeType informativeType, bool amended)
        {
            // Creates the container first because UpdateInformativeSerialNumbers writes through
            // SerialNumbers without a null check.
            if (company.AnnualInformation.InformativeReturns.SerialNumbers == null)
            {
                company.AnnualInformation.InformativeReturns.SerialNumbers = new InformativeSerialNumbers();
            }

            UpdateInformativeSerialNumbers(company, informativeType, amended, model.SerialNumbers);
            Bus.Send(new CompanySaveCommand{Company = company});

            var newStat = Bus.Execute(new InformativesGetSerialNumberStatsSaga
            {
                CompanyId = company.Id,
                InformativeType = informativeType,
                Amended = amended
            });

            model.SerialNumbers = newStat.SerialNumbers;
        }

        /// <summary>
        /// Replaces the whole list for one type and flag with the mapped entities rather than
        /// merging; a type with no case here, such as All, leaves the company unchanged.
        /// SerialNumbers must already be non-null.
        /// </summary>
        private void UpdateInformativeSerialNumbers(Company company, InformativeType informativeType, bool amended, List<SerialNumberModel> serialNumbersModel)
        {
            var serialNumbers = this.Map<List<SerialNumberModel>, List<SerialNumber>>(serialNumbersModel);

            switch (informativeType)
            {
                case InformativeType.I480_6A:
                    // Each case picks the Amended or plain property by the flag, matching the two
                    // key sets of _formTypeMap.
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806AAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806A = serialNumbers;
                    break;
                case InformativeType.I480_6B:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806BAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806B = serialNumbers;
                    break;
                case InformativeType.I480_6C:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806CAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806C = serialNumbers;
                    break;
                case InformativeType.I480_6D:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806DAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806D = serialNumbers;
                    break;
                case InformativeType.I480_6G:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806GAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806G = serialNumbers;
                    break;
                case InformativeType.I480_6SP:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806SPAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4806SP = serialNumbers;
                    break;
                case InformativeType.I480_7:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807Amended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807 = serialNumbers;
                    break;
                case InformativeType.I480_7A:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807AAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807A = serialNumbers;
                    break;
                case InformativeType.I480_7B:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807BAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807B = serialNumbers;
                    break;
                case InformativeType.I480_7C:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807CAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807C = serialNumbers;
                    break;
                case InformativeType.I480_7D:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807DAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807D = serialNumbers;
                    break;
                case InformativeType.I480_7E:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807EAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807E = serialNumbers;
                    break;
                case InformativeType.I480_7F:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807FAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807F = serialNumbers;
                    break;
                case InformativeType.I480_7G:
                    if (amended)
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807GAmended = serialNumbers;
                    else
                        company.AnnualInformation.InformativeReturns.SerialNumbers.I4807G = serialNumbers;
                    break;
            }
        }

        /// <summary>
        /// Runs the deassign saga twice for the type, once with Amended false and once with Amended
        /// true, since each execution is given one flag.
        /// </summary>
        private void DeassignControlNumbers(string companyId, InformativeType informativeType)
        {
            Bus.Execute(new InformativesDeassignForCompanySaga
            {
                CompanyId = companyId,
                InformativeType = informativeType,
                Amended = false
            });

            Bus.Execute(new InformativesDeassignForCompanySaga
            {
                CompanyId = companyId,
                InformativeType = informativeType,
                Amended = true
            });
        }
    }
}
