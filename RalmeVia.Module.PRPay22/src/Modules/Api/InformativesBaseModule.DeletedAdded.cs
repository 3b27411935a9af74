/*
 * Replaces an informative by sending two save commands on the bus: first the original, changed
 * into an id-less deleted copy, then the posted form, reset as a fresh original in the same serial
 * chain and stamped two seconds later.
 */
using System;
using NLog;
using Nancy;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api {
    public partial class InformativesBaseModule : NancyModule {
        private static void DeletedAdded(dynamic original, InformativeType informativeType, dynamic postedInformative) {
            // add 'blank out' copy of the original, marked as deleted
            original.Id = null;
            original.EFileConfirmationNumber = null;
            
            // Makes both serial fields equal: an amended record with serial 5 and original serial
            // 3 ends with both at 3, and an unamended serial 5 gets original serial 5.
            if (original.Amended) {
                original.SerialNumber = original.OriginalSerialNumber;
            } else {
                original.OriginalSerialNumber = original.SerialNumber;
            }

            original.Amended = false;
            original.AmendmentReason = "";
            original.DocumentType = DocumentType.Deleted;
            original.CreatedOn = DateTime.Now;
            Bus.Send(new CQRS.Commands.InformativeSaveCommand {
                Form = original, InformativeType = informativeType
            });

            // add new posted informative
            postedInformative.Id = null;
            postedInformative.EFileConfirmationNumber = "";
            postedInformative.DocumentType = DocumentType.Original;
            // Amended was cleared above, so this takes original.SerialNumber, which the branch
            // above already set to the chain's original serial.
            postedInformative.OriginalSerialNumber = original.Amended ? original.OriginalSerialNumber : original.SerialNumber;
            postedInformative.SerialNumber = 0;
            postedInformative.Amends = null; // show as "original" not an amendment
            postedInformative.Amended = false;
            postedInformative.AmendedDate = null; // don't show amended it since its a new posting
            postedInformative.AmendedBy = null;
            // Derived from the deleted copy's timestamp, so the new record is two seconds later.
            postedInformative.CreatedOn = original.CreatedOn.AddSeconds(2);
            Bus.Send(new CQRS.Commands.InformativeSaveCommand {
                Form = postedInformative, InformativeType = informativeType
            });
        }
    }
}
