/*
 * Builds one RavenDB multi-map index that gathers three kinds of e-filing documents into a single
 * EFileProjection shape. Each map keeps only documents whose status name is one of five values and
 * projects the same set of fields. Each map tags its row with a fixed Form label and a Period
 * text, so queries can tell the filing types apart. Some fields are also stored in the index.
 */
using System.Linq;
using RalmeVia.Module.PRPay26.Data.Entities;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay26.Data.Indexes
{
    /// <summary>
    /// Multi-map index for IRS 940, IRS 941 and 94x PIN registration e-filings.
    /// Only indexes filings that are queued, sent, in process, rejected or completed.
    /// </summary>
    public class EfileStatusIndex : AbstractMultiMapIndexCreationTask<EFileProjection>
    {
        /// <summary>
        /// All three maps are registered here and must output the same field names, because a
        /// multi-map index needs a single output shape; adding a field to one map means adding it
        /// to all three.
        /// </summary>
        public EfileStatusIndex()
        {
            // The filter matches the status's enum name as text, so renaming an enum member
            // silently drops those filings unless these literals change too. For a 940 the Period
            // is the year alone, and NorraRaAsERO is false.
            AddMap<IRS940>(efiles => efiles
                .Where(e => e.EFileStatus.ToString() == "Queued"
                         || e.EFileStatus.ToString() == "Sent"
                         || e.EFileStatus.ToString() == "InProcess"
                         || e.EFileStatus.ToString() == "Rejected"
                         || e.EFileStatus.ToString() == "Completed")
                .Select(e => new
                {
                    e.Id,
                    e.EFileId,
                    e.CompanyId,
                    Form = "IRS940PR",
                    Period = e.Year,
                    e.Submitted,
                    e.SubmittedDate,
                    EFileStatus = e.EFileStatus.ToString(),
                    e.WaitingForResponse,
                    e.EFileRejectedReason,
                    e.ConfirmationNumber,
                    NorraRaAsERO = false,
                }));

            // Period joins year and quarter with a dot, so quarter 3 of year Y becomes "Y.3".
            // NorraRaAsERO falls back to false when SignatureInformation is null.
            AddMap<IRS941>(efiles => efiles
                .Where(e => e.EFileStatus.ToString() == "Queued"
                         || e.EFileStatus.ToString() == "Sent"
                         || e.EFileStatus.ToString() == "InProcess"
                         || e.EFileStatus.ToString() == "Rejected"
                         || e.EFileStatus.ToString() == "Completed")
                .Select(e => new
                {
                    e.Id,
                    e.EFileId,
                    e.CompanyId,
                    Form = "IRS941PR",
                    Period = string.Format("{0}.{1}", e.Year, e.Quarter),
                    e.Submitted,
                    e.SubmittedDate,
                    EFileStatus = e.EFileStatus.ToString(),
                    e.WaitingForResponse,
                    e.EFileRejectedReason,
                    e.ConfirmationNumber,
                    NorraRaAsERO = e.SignatureInformation == null ? false : e.SignatureInformation.FiledAsERO,
                }));

            // A PIN registration has no tax period, so Period is the fixed text "N/A", and
            // NorraRaAsERO is always false here.
            AddMap<IRS94xPinRegistration>(efiles => efiles
                .Where(e => e.EFileStatus.ToString() == "Queued"
                         || e.EFileStatus.ToString() == "Sent"
                         || e.EFileStatus.ToString() == "InProcess"
                         || e.EFileStatus.ToString() == "Rejected"
                         || e.EFileStatus.ToString() == "Completed")
                .Select(e => new
                {
                    e.Id,
                    e.EFileId,
                    e.CompanyId,
                    Form = "PIN Registration",
                    Period = "N/A",
                    e.Submitted,
                    e.SubmittedDate,
                    EFileStatus = e.EFileStatus.ToString(),
                    e.WaitingForResponse,
                    e.EFileRejectedReason,
                    e.ConfirmationNumber,
                    NorraRaAsERO = false,
                }));

            // These stored fields can be read straight from the index in projections without
            // loading the source document.
            Store(e => e.CompanyId, FieldStorage.Yes);
            Store(e => e.Form, FieldStorage.Yes);
            Store(e => e.Period, FieldStorage.Yes);
            Store(e => e.NorraRaAsERO, FieldStorage.Yes);
        }
    }
}
