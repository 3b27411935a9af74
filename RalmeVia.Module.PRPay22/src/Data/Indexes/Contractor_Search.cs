/*
 * Defines a RavenDB index for searching contractor documents. The map pulls out filter fields,
 * including company, inactive flag and identifiers, and lifts the street, city and state out of
 * PostalAddress onto the index entry. It also builds one combined Query field from many text
 * fields for free-text lookup. Result gives queries a typed shape for the index entries.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
  public class Contractor_Search : AbstractIndexCreationTask<Contractor, Contractor_Search.Result>
  {
    public Contractor_Search()
    {
      // Flattening the address here lets queries filter on Street, City or State directly instead
      // of reaching into the nested PostalAddress.
      Map = contractors => from c in contractors
                           select new
                             {
                               c.CompanyId,
                               c.IsInactive,
                               c.Id,
                               c.SSN,
                               c.CompanyName,
                               c.LastName,
                               c.FirstName,
                               c.Phone,
                               Street = c.PostalAddress.Street,
                               City = c.PostalAddress.City,
                               State = c.PostalAddress.State,
                               c.AlternateId,
                               Query = new[] { c.SSN, c.CompanyName, c.FirstName, c.MiddleName, c.LastName, c.SecondLastName, c.Phone, c.Email, c.PostalAddress.Street ?? "", c.PostalAddress.Urbanization ?? "", c.PostalAddress.City ?? "", c.PostalAddress.State ?? "", c.PostalAddress.Zip ?? "", c.PostalAddress.Country ?? "", c.AlternateId}
                             };

      // Analyzed makes Query tokenized text, so a search can match a single word inside a value
      // rather than only the exact whole value.
      Index(x => x.Query, Raven.Abstractions.Indexing.FieldIndexing.Analyzed);
    }

    public class Result
    {
      public string CompanyId { get; set; }
      public bool IsInactive { get; set; }
      public string Street { get; set; }
      public string Id { get; set; }
      public string SSN { get; set; }
      public string LastName { get; set; }
      public string CompanyName { get; set; }
      public string Phone { get; set; }
      public string Query { get; set; }
      public string AlternateId { get; set; }
    }
  }
}
