/*
 * Builds one RavenDB multi-map index that gathers fourteen kinds of informative return documents
 * into a single searchable set of entries. Each AddMap call in the constructor registers a
 * projection for one document type, and all fourteen projections emit the same field names, so a
 * single query can filter, sort and page across every kind at once. Contractor details are copied
 * onto each entry as flat fields, and several text values are collected into a Query array for
 * term matching. Three numeric fields get long sort options, and the nested Result class gives
 * callers a typed shape for querying and reading these entries.
 */
using System;
using System.Linq;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    using System.Diagnostics.CodeAnalysis;
    using Entities;
    using Entities.Informatives;
    using Enums;

    /// <summary>
    /// Deriving from the multi-map base class is what lets several AddMap calls feed one index. The
    /// client's naming convention turns the class name into the index name, with the underscore
    /// becoming a slash, so renaming the class makes the client create an index under a different
    /// name.
    /// </summary>
    public class Informatives_InformativeReturnsIndex : AbstractMultiMapIndexCreationTask
    {
        /// <summary>
        /// The constructor only records map expressions and sort options. The client turns them
        /// into an index definition that is sent to the server, and the maps then run there over
        /// stored documents, so nothing in these lambdas executes against entity objects in this
        /// process.
        /// </summary>
        public Informatives_InformativeReturnsIndex()
        {
            // First of the fourteen maps. It reads every stored Informative4806A document and
            // produces one index entry per document, holding the fields listed below.
            AddMap<Informative4806A>(
                informatives => from i in informatives
                                select new
                                {
                                    // Fields written without an alias keep the entity's own
                                    // property name, so queries refer to InformativeType,
                                    // SerialNumber and the others exactly as they appear on the
                                    // entity and on Result. The Contractor_ fields copy values
                                    // from the embedded contractor onto the entry itself, so
                                    // queries can filter and sort by contractor data without
                                    // reaching into a nested object. The Query array collects
                                    // seven values into one field, with the serial number
                                    // converted to text to fit the string array, and a match on
                                    // any one element matches the entry.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4806B documents. It emits exactly the same fields as the 4806A
            // map, which is what lets entries from either type be matched, sorted and paged by one
            // query.
            AddMap<Informative4806B>(
                informatives => from i in informatives
                                select new
                                {
                                    // Keep any change here in step with the other thirteen
                                    // projections. A field added to this map alone would be filled
                                    // only on 4806B entries, so a query on that field would skip
                                    // every other kind of return.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4806C documents, giving them the shared entry shape so they sort
            // and page together with every other kind.
            AddMap<Informative4806C>(
                informatives => from i in informatives
                                select new
                                {
                                    // SerialNumber is stored twice: as a number in its own field,
                                    // which the Long sort at the end of the constructor uses, and
                                    // as text inside Query. A search term such as 1042 can
                                    // therefore match an entry's serial number in the same way it
                                    // matches a name.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4806D documents, using the same field list as the maps above it.
            AddMap<Informative4806D>(
                informatives => from i in informatives
                                select new
                                {
                                    // CompanyId, ContractorId and BatchId are copied unchanged.
                                    // This lets one query restrict results to a single company's,
                                    // contractor's or batch's returns across every form type at
                                    // once, instead of one query per collection.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4807 documents, the first of the 4807 group. Its projection
            // matches the 4806 maps field for field.
            AddMap<Informative4807>(
                informatives => from i in informatives
                                select new
                                {
                                    // Amended, AmendmentReason and AmendedDate are indexed
                                    // together with both SerialNumber and OriginalSerialNumber, so
                                    // queries can separate amended entries from the rest and look
                                    // entries up by either serial number.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4807A documents, joining the same index under the same field
            // names.
            AddMap<Informative4807A>(
                informatives => from i in informatives
                                select new
                                {
                                    // The contractor's SSN is indexed twice: in its own
                                    // Contractor_SSN field, which the constructor also sorts as a
                                    // long, and as one element of Query. This lets it be matched
                                    // as an exact field value or found among the other search
                                    // terms.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4807B documents.
            AddMap<Informative4807B>(
                informatives => from i in informatives
                                select new
                                {
                                    // The anonymous type here is only read as an expression tree.
                                    // Its property names become the index field names, so renaming
                                    // one, such as Contractor_LastName, changes the field that
                                    // queries and the Result class have to use.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4807C documents.
            AddMap<Informative4807C>(
                informatives => from i in informatives
                                select new
                                {
                                    // Query holds, in order, the company name, first name, last
                                    // name, SSN, alternate ID, serial number and confirmation
                                    // number. Each element is indexed as a separate value of the
                                    // one field, so the order inside the array has no effect on
                                    // which entries match.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // Map for Informative4807D documents, the last of the 4807 letter maps before the
            // later variants.
            AddMap<Informative4807D>(
                informatives => from i in informatives
                                select new
                                {
                                    // DocumentType is indexed next to InformativeType. Because
                                    // entries from every collection share one index, these two
                                    // fields are how one query narrows the mixed set, for example
                                    // to a single form kind and document type.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // The 4806G variant, with the same projection as 4806A.
            AddMap<Informative4806G>(
                informatives => from i in informatives
                                select new
                                {
                                    // AlternateId goes into its own Contractor_AlternateId field
                                    // and into the Query array, so a contractor known only by an
                                    // alternate identifier can still be found by a term search as
                                    // well as by an exact field match.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // The 4806SP variant, with the same projection as 4806A.
            AddMap<Informative4806SP>(
                informatives => from i in informatives
                                select new
                                {
                                    // Contractor_CompanyName and both personal name fields are
                                    // indexed for every entry. Contractors identified by a company
                                    // name and those identified by a person's name can therefore
                                    // be found through the same fields and sorted by any of them.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // The 4807E variant, with the same projection as 4806A.
            AddMap<Informative4807E>(
                informatives => from i in informatives
                                select new
                                {
                                    // BatchId is carried on every entry here as in the other maps,
                                    // so a batch spanning several form types, including 4807E, is
                                    // listed by a single query on that field.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // The 4807F variant, with the same projection as 4806A.
            AddMap<Informative4807F>(
                informatives => from i in informatives
                                select new
                                {
                                    // The coalesce on EFileConfirmationNumber stores an empty
                                    // string when the document has none. A query for an empty
                                    // value then finds those entries, which it could not do if the
                                    // field were left without a value.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // The 4807G variant, with the same projection as 4806A.
            AddMap<Informative4807G>(
                informatives => from i in informatives
                                select new
                                {
                                    // Last map in the index. Each informative type needs its own
                                    // AddMap with this projection, because documents of a type
                                    // with no map here are not indexed by it at all.
                                    i.InformativeType,
                                    i.SerialNumber,
                                    i.OriginalSerialNumber,
                                    i.DocumentType,
                                    EFileConfirmationNumber = i.EFileConfirmationNumber ?? string.Empty,
                                    i.Amended,
                                    i.AmendmentReason,
                                    i.AmendedDate,
                                    i.ContractorId,
                                    i.CompanyId,
                                    i.BatchId,
                                    Contractor_SSN = i.Contractor.SSN,
                                    Contractor_AlternateId = i.Contractor.AlternateId,
                                    Contractor_LastName = i.Contractor.LastName,
                                    Contractor_FirstName = i.Contractor.FirstName,
                                    Contractor_CompanyName = i.Contractor.CompanyName,
                                    Query = new[]
                                    {
                                        i.Contractor.CompanyName,
                                        i.Contractor.FirstName,
                                        i.Contractor.LastName,
                                        i.Contractor.SSN,
                                        i.Contractor.AlternateId,
                                        i.SerialNumber.ToString(),
                                        i.EFileConfirmationNumber
                                    }
                                });

            // SortOptions.Long makes the index order SerialNumber as a number. As text, 10 would
            // sort before 9, since the first character 1 comes before 9, but as a long 9 comes
            // first.
            Sort("SerialNumber", SortOptions.Long);
            // Contractor_SSN is ordered as a long as well, so sorting by it compares values as
            // numbers rather than character by character.
            Sort("Contractor_SSN", SortOptions.Long);
            // OriginalSerialNumber gets the same numeric ordering as SerialNumber, so both serial
            // fields sort the same way when a query orders by either one.
            Sort("OriginalSerialNumber", SortOptions.Long);
        }

        /// <summary>
        /// Typed shape for querying this index and reading its entries. Property names line up with
        /// the index field names, which is how LINQ conditions written on Result members reach the
        /// right fields.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Matches the CompanyId field every map emits, so filtering on it limits results to
            /// one company across all form types.
            /// </summary>
            public string CompanyId { get; set; }

            /// <summary>
            /// Matches the ContractorId field copied from each document.
            /// </summary>
            public string ContractorId { get; set; }

            public string PaymentId { get; set; }

            public Contractor Contractor { get; set; }


            /// <summary>
            /// Read back from the InformativeType field, which tells a caller which kind of return
            /// an entry came from when results mix collections.
            /// </summary>
            public InformativeType InformativeType { get; set; }

            /// <summary>
            /// A long, matching the Long sort the constructor sets on this field.
            /// </summary>
            public long SerialNumber { get; set; }

            /// <summary>
            /// Also a long with numeric sorting, read from the OriginalSerialNumber field each map
            /// emits.
            /// </summary>
            public long OriginalSerialNumber { get; set; }

            /// <summary>
            /// Read from the DocumentType field, used beside InformativeType to narrow results.
            /// </summary>
            public DocumentType DocumentType { get; set; }

            /// <summary>
            /// Defaults to an empty string, matching the maps' coalesce, so a missing confirmation
            /// number reads as empty both in the index and on a fresh Result.
            /// </summary>
            public string EFileConfirmationNumber { get; set; } = string.Empty;

            public bool ManuallyDeleted { get; set; }

            /// <summary>
            /// Pairs with AmendmentReason and AmendedDate, all three copied unchanged from each
            /// document.
            /// </summary>
            public bool Amended { get; set; }

            public string AmendmentReason { get; set; }

            /// <summary>
            /// Nullable, so an entry whose document has no amendment date reads back as null rather
            /// than a default date.
            /// </summary>
            public DateTime? AmendedDate { get; set; }

            /// <summary>
            /// Matches the BatchId field, letting callers group or filter entries by batch.
            /// </summary>
            public string BatchId { get; set; }

            /// <summary>
            /// A string array so that a LINQ condition on it tests the values each map collects,
            /// such as names, SSN, alternate ID, serial number text and confirmation number.
            /// </summary>
            public string[] Query { get; set; }
        }
    }
}
