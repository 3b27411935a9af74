/*
 * Collects e-file records from the IRS940, IRS941 and IRS94xPinRegistration document collections
 * into one RavenDB multi-map index, with every entry shaped as an EFileProjection. Each map keeps
 * only records whose status text is Queued, Sent, InProcess, Rejected or Completed, and gives them
 * a fixed Form label and a Period string in a format specific to that form. EFileProjection then
 * derives its Submitted and WaitForResponse flags from the EFileStatus string the maps write.
 */
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.eFiling;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
  public class EfileStatusIndex : AbstractMultiMapIndexCreationTask<EFileProjection>
  {
    public EfileStatusIndex()
    {
      // The filter compares the enum's ToString text with literal member names, so a record with
      // any other status value is left out of the index entirely. Annual 940 filings use the bare
      // Year as Period.
      AddMap<IRS940>(efiles => from e in efiles
                               where ((e.EFileStatus.ToString() == "Queued")) ||
                                     ((e.EFileStatus.ToString() == "Sent")) ||
                                     ((e.EFileStatus.ToString() == "InProcess")) ||
                                     ((e.EFileStatus.ToString() == "Rejected")) ||
                                     ((e.EFileStatus.ToString() == "Completed"))
                               select new
                               {
                                 Id = e.Id,
                                 EFileId = e.EFileId,
                                 CompanyId = e.CompanyId,
                                 Form = "IRS940PR",
                                 Period = e.Year,
                                 Submitted = e.Submitted,
                                 SubmittedDate = e.SubmittedDate,
                                 EFileStatus = e.EFileStatus.ToString(),
                                 WaitingForResponse = e.WaitingForResponse,
                                 EFileRejectedReason = e.EFileRejectedReason,
                                 ConfirmationNumber = e.ConfirmationNumber
                               });

      // Quarterly 941 filings join year and quarter with a dot, so year Y with Quarter 2 gives
      // Period "Y.2". This Period text differs from the 940 form's bare year.
      AddMap<IRS941>(efiles => from e in efiles
                               where ((e.EFileStatus.ToString() == "Queued")) ||
                                     ((e.EFileStatus.ToString() == "Sent")) ||
                                     ((e.EFileStatus.ToString() == "InProcess")) ||
                                     ((e.EFileStatus.ToString() == "Rejected")) ||
                                     ((e.EFileStatus.ToString() == "Completed"))
                               select new
                               {
                                 Id = e.Id,
                                 EFileId = e.EFileId,
                                 CompanyId = e.CompanyId,
                                 Form = "IRS941PR",
                                 Period = (String.Format("{0}.{1}", e.Year, e.Quarter)),
                                 Submitted = e.Submitted,
                                 SubmittedDate = e.SubmittedDate,
                                 EFileStatus = e.EFileStatus.ToString(),
                                 WaitingForResponse = e.WaitingForResponse,
                                 EFileRejectedReason = e.EFileRejectedReason,
                                 ConfirmationNumber = e.ConfirmationNumber
                               });

      // PIN registrations have no tax period, so Period is the constant "N/A" for every entry.
      AddMap<IRS94xPinRegistration>(efiles => from e in efiles
                                              where ((e.EFileStatus.ToString() == "Queued")) ||
                                                    ((e.EFileStatus.ToString() == "Sent")) ||
                                                    ((e.EFileStatus.ToString() == "InProcess")) ||
                                                    ((e.EFileStatus.ToString() == "Rejected")) ||
                                                    ((e.EFileStatus.ToString() == "Completed"))
                                              select new
                                              {
                                                Id = e.Id,
                                                EFileId = e.EFileId,
                                                CompanyId = e.CompanyId,
                                                Form = "PIN Registration",
                                                Period = "N/A",
                                                Submitted = e.Submitted,
                                                SubmittedDate = e.SubmittedDate,
                                                EFileStatus = e.EFileStatus.ToString(),
                                                WaitingForResponse = e.WaitingForResponse,
                                                EFileRejectedReason = e.EFileRejectedReason,
                                                ConfirmationNumber = e.ConfirmationNumber
                                              });

      // CompanyId, Form and Period are stored in the index itself, so query results can return
      // their values without loading the source documents. The other mapped fields are indexed
      // only.
      Store(e => e.CompanyId, FieldStorage.Yes);
      Store(e => e.Form, FieldStorage.Yes);
      Store(e => e.Period, FieldStorage.Yes);
    }
  }

  /// <summary>
  /// Results of EfileStatusIndex are read into this class; its settable properties carry the same
  /// names as the fields each map writes.
  /// </summary>
  public class EFileProjection
  {
    public String Id { get; set; }
    public String EFileId { get; set; }
    public String CompanyId { get; set; }
    public String Form { get; set; }
    /// <summary>
    /// Holds the year, "year.quarter", or "N/A", depending on which form produced the entry.
    /// </summary>
    public String Period { get; set; }

    /// <summary>
    /// Computed from EFileStatus rather than set. Enum.GetName gives the member name, which matches
    /// the ToString text written by the maps. The result is true for InProcess, Completed, Queued
    /// and Sent, and false for Rejected, any other text, or a null EFileStatus.
    /// </summary>
    public Boolean Submitted
    {
      get { return ((EFileStatus == Enum.GetName(typeof(EFileStatusType), EFileStatusType.InProcess)) ||
                    (EFileStatus == Enum.GetName(typeof(EFileStatusType), EFileStatusType.Completed)) ||
                    (EFileStatus == Enum.GetName(typeof(EFileStatusType), EFileStatusType.Queued)) ||
                    (EFileStatus == Enum.GetName(typeof(EFileStatusType), EFileStatusType.Sent)));
      }
    }

    public DateTime SubmittedDate { get; set; }
    /// <summary>
    /// Holds the enum member name as text. Both computed flags depend on it matching those names
    /// exactly, since the string comparison is case-sensitive.
    /// </summary>
    public String EFileStatus { get; set; }
    public String EFileRejectedReason { get; set; }

    /// <summary>
    /// Works like Submitted but leaves out Completed. For example, "Sent" gives true, while
    /// "Completed" or "Rejected" gives false.
    /// </summary>
    public Boolean WaitForResponse
    {
      get { return ((EFileStatus == Enum.GetName(typeof(EFileStatusType), EFileStatusType.InProcess)) ||
                    (EFileStatus == Enum.GetName(typeof(EFileStatusType), EFileStatusType.Queued)) ||
                    (EFileStatus == Enum.GetName(typeof(EFileStatusType), EFileStatusType.Sent)));
      }
    }

    public String ConfirmationNumber { get; set; }
  }
}
