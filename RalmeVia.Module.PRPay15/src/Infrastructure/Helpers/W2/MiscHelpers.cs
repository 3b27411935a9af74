/*
 * Looks up a company's authorized-representative contact and its stored serial-number lists for
 * annual W-2 and informative returns. Both contact lookups match a representative id kept in the
 * company's annual settings against Contacts. When nothing matches, they either throw or return
 * null, depending on throwIfNotFound. The serial-number lookup picks one stored list by
 * informative type and amended flag, and never returns null.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Enums;
using System.Linq;

namespace RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2
{
    public static class MiscHelpers
    {
        public static CompanyContact GetW2Contact(Company company, bool throwIfNotFound = true)
        {
            // FirstOrDefault returns the first contact whose id matches, so the earliest of any
            // duplicate ids wins. It yields null when the id is unset or absent from Contacts.
            var w2CompanyContact = company.Contacts.FirstOrDefault(x => x.Id == company.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId);
            if (w2CompanyContact == null && throwIfNotFound)
            {
                // The message text is the string "UI_W2_Message_NoContactSet", shared with
                // GetInformativesContact. Callers passing throwIfNotFound false get null instead.
                throw new Exception("UI_W2_Message_NoContactSet");
            }

            return w2CompanyContact;
        }

        /// <summary>
        /// Same lookup as GetW2Contact, but the representative id comes from the InformativeReturns
        /// settings instead of the W2 settings.
        /// </summary>
        public static CompanyContact GetInformativesContact(Company company, bool throwIfNotFound = true)
        {
            var informativeCompanyContact = company.Contacts.FirstOrDefault(x => x.Id == company.AnnualInformation.InformativeReturns.AuthorizedRepresentativeId);
            if (informativeCompanyContact == null && throwIfNotFound)
            {
                throw new Exception("UI_W2_Message_NoContactSet");
            }

            return informativeCompanyContact;
        }

        public static List<SerialNumber> GetInformativesSerialNumberCollection(Company company, InformativeType informativeType, bool amended)
        {
            // This mutates the company. A null SerialNumbers holder is replaced by an empty one,
            // so the switch below can read its lists without null checks.
            company.AnnualInformation.InformativeReturns.SerialNumbers = company.AnnualInformation.InformativeReturns.SerialNumbers ?? new InformativeSerialNumbers();

            switch (informativeType)
            {
                case InformativeType.I480_6A:
                    // When the stored list is null, a fresh empty list is returned without being
                    // assigned to the company. Anything added to it stays off the company unless
                    // the caller stores it.
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806AAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806A ?? new List<SerialNumber>());
                case InformativeType.I480_6B:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806BAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806B ?? new List<SerialNumber>());
                case InformativeType.I480_6C:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806CAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806C ?? new List<SerialNumber>());
                case InformativeType.I480_6D:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806DAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4806D ?? new List<SerialNumber>());
                case InformativeType.I480_7:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807Amended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807 ?? new List<SerialNumber>());
                case InformativeType.I480_7A:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807AAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807A ?? new List<SerialNumber>());
                case InformativeType.I480_7B:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807BAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807B ?? new List<SerialNumber>());
                case InformativeType.I480_7C:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807CAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807C ?? new List<SerialNumber>());
                case InformativeType.I480_7D:
                    return amended ? (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807DAmended ?? new List<SerialNumber>()) : (company.AnnualInformation.InformativeReturns.SerialNumbers.I4807D ?? new List<SerialNumber>());
            }

            // Any type without a case here, such as All, gets an empty list.
            return new List<SerialNumber>();
        }
    }
}
