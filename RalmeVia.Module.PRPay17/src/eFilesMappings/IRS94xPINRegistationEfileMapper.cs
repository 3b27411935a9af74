/*
 * Builds a 94x PIN registration e-file Return from a PinRegistrationModel in one static call. The
 * header receives the timestamp, software identifiers, preparer EFIN, filer EIN, business name and
 * address. The data section then holds a single registration document with contact and
 * authorized-signer groups. Several values are derived from earlier assignments, so the statement
 * order matters.
 */
using RalmeVia.Module.PRPay17.eFiles._941PinRegistration;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay17.eFilesMappings
{
    public class IRS94xPINRegistationEfileMapper
    {
        public static Return Map(PinRegistrationModel model)
        {
            var efile = new Return
            {
                ReturnHeader = new ReturnHeaderType(),
                ReturnData = new ReturnData()
            };

            // Formatting with "u" and parsing back drops fractional seconds, leaving a
            // whole-second timestamp.
            efile.ReturnHeader.ReturnTs = DateTime.Parse(DateTime.UtcNow.ToString("u"));
            efile.ReturnHeader.ReturnTypeCd = ReturnHeaderTypeReturnTypeCd.Item94XPINREG;
            efile.ReturnHeader.SoftwareId = "00000000";
            efile.ReturnHeader.SoftwareVersionNum = typeof(IRS94xPINRegistationEfileMapper).Assembly.GetName().Version.ToString();

            efile.ReturnHeader.OriginatorGrp = new ReturnHeaderTypeOriginatorGrp();
            efile.ReturnHeader.OriginatorGrp.EFIN = model.PreparerEfin;

            efile.ReturnHeader.Filer = new ReturnHeaderTypeFiler();
            efile.ReturnHeader.Filer.EIN = model.Ein;

            efile.ReturnHeader.Filer.BusinessName = new BusinessNameType();
            efile.ReturnHeader.Filer.BusinessName.BusinessNameLine1Txt = model.Company.ToEfileBusinessNameType();
            // The name control is derived from the business name line set just above, so that line
            // must be assigned first.
            efile.ReturnHeader.Filer.BusinessNameControlTxt = efile.ReturnHeader.Filer.BusinessName.BusinessNameLine1Txt.ToEFileNameControl();

            efile.ReturnHeader.Filer.Item = new USAddressType
            {
                AddressLine1Txt = model.Address.Street.ToEfileStreetAddressLine(),
                AddressLine2Txt = model.Address.Urbanization == null ? null : model.Address.Urbanization.ToEfileStreetAddressLine(),
                CityNm = model.Address.City,
                StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Address.State),
                ZIPCd = model.Address.Zip
            };

            efile.ReturnData.documentCnt = "1";
            efile.ReturnData.IRS94xPINRegistration = new IRS94xPINRegistration();
            // A fresh GUID is used on every call, so two runs on the same model give different
            // document ids.
            efile.ReturnData.IRS94xPINRegistration.documentId = Guid.NewGuid().ToEFileDocumentId();
            // The document's software id is copied from the header so that the two always match.
            efile.ReturnData.IRS94xPINRegistration.softwareId = efile.ReturnHeader.SoftwareId;
            efile.ReturnData.IRS94xPINRegistration.PINRegContactGrp = new IRS94xPINRegistrationTypePINRegContactGrp
            {
                PersonNm = model.Contact,
                PersonTitleTxt = model.Title,
                ItemElementName = ItemChoiceType1.PhoneNum,
                Item = model.Phone
            };
            // The same Title is used for both the contact group and the signer group.
            efile.ReturnData.IRS94xPINRegistration.PINRegAuthorizedSignerGrp = new IRS94xPINRegistrationTypePINRegAuthorizedSignerGrp
            {
                PersonNm = model.SignatureName,
                PersonTitleTxt = model.Title,
                SSN = model.SignatureSsn
            };

            // The main email is always included, even if it is blank. The second is added only
            // when it is not blank, so EmailMain "a" with EmailSecond " " gives a one-item array.
            var emailList = new List<string> { model.EmailMain };

            if (!string.IsNullOrWhiteSpace(model.EmailSecond))
            {
                emailList.Add(model.EmailSecond);
            }

            efile.ReturnData.IRS94xPINRegistration.PINRegAuthorizedSignerGrp.EmailAddressTxt = emailList.ToArray();

            return efile;
        }
    }
}
