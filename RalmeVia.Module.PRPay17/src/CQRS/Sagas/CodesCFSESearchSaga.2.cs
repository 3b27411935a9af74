/*
 * Returns every CFSE code from the database, sorted by one of five columns chosen through the
 * saga's paging model, together with a total count. The handler queries the whole set once, fills
 * in a default sort column, picks descending or ascending order, and wraps the sorted list in a
 * CodesCFSESearchSagaResult. No page slicing happens here, so the whole sorted list is returned.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
  public class CodesCFSESearchSagaHandler : SagaHandler<CodesCFSESearchSaga, CodesCFSESearchSagaResult>
  {
    public override CodesCFSESearchSagaResult Handle(CodesCFSESearchSaga saga)
    {
      var codesFromDB = Bus.Query<List<CodesCFSE>>(new CodesCFSEQuery());

      var ordenedCodesFromDB = new List<CodesCFSE>();

      // The default is written back into the caller's paging model, so after the call orderBy
      // reads "Code" there too.
      if (string.IsNullOrEmpty(saga.PagingModel.orderBy))
        saga.PagingModel.orderBy = "Code";

      // A status of 1 forces the ascending branch even when desc is set.
      if (saga.PagingModel.desc && saga.PagingModel.status != 1)
      {
        // An orderBy outside these five names matches no case and leaves ordenedCodesFromDB as the
        // empty list. The result then holds no codes, and Total is 0 unless status is 1.
        switch (saga.PagingModel.orderBy)
        {
          case "Code":
            ordenedCodesFromDB = codesFromDB.OrderByDescending(x => x.Code).ToList();
            break;
          case "Group":
            ordenedCodesFromDB = codesFromDB.OrderByDescending(x => x.Group).ToList();
            break;
          case "Rate":
            ordenedCodesFromDB = codesFromDB.OrderByDescending(x => x.Rate).ToList();
            break;
          case "Spanish":
            ordenedCodesFromDB = codesFromDB.OrderByDescending(x => x.Spanish).ToList();
            break;
          case "English":
            ordenedCodesFromDB = codesFromDB.OrderByDescending(x => x.English).ToList();
            break;
        }
      }
      else
      {
        switch (saga.PagingModel.orderBy)
        {
          case "Code":
            ordenedCodesFromDB = codesFromDB.OrderBy(x => x.Code).ToList();
            break;
          case "Group":
            ordenedCodesFromDB = codesFromDB.OrderBy(x => x.Group).ToList();
            break;
          case "Rate":
            ordenedCodesFromDB = codesFromDB.OrderBy(x => x.Rate).ToList();
            break;
          case "Spanish":
            ordenedCodesFromDB = codesFromDB.OrderBy(x => x.Spanish).ToList();
            break;
          case "English":
            ordenedCodesFromDB = codesFromDB.OrderBy(x => x.English).ToList();
            break;
        }
      }

      // With status 1, Total is fixed at 1 no matter how many codes came back. Otherwise it equals
      // the number of sorted codes, so 40 codes give a Total of 40.
      var result = new CodesCFSESearchSagaResult
        {
          CodesCFSE = ordenedCodesFromDB,
          Total = saga.PagingModel.status == 1 ? 1 : ordenedCodesFromDB.Count
        };

      return result;
    }
  }

  /// <summary>
  /// The codes travel in the CodesCFSE property. The handler never adds items to the inherited
  /// list, so the result's own list contents stay empty.
  /// </summary>
  public class CodesCFSESearchSagaResult : List<CodesCFSE>
  {
    public CodesCFSESearchSagaResult()
    {
      CodesCFSE = new List<CodesCFSE>();
    }

    public List<CodesCFSE> CodesCFSE { get; set; }
    public int Total { get; set; }
  }
}
