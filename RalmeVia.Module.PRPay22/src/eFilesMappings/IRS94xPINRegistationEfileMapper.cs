/*
 * Builds a 94x PIN registration e-file return from a PinRegistrationModel in one static call. The
 * header gets a timestamp, the return type, the software identity, the originator EFIN and the
 * filer's EIN, business name, name control and US address. The return data then gets one
 * registration document with the contact, the authorized signer and one or two email addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.eFiles._941PinRegistration;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.eFilesMappings
{
    public class IRS94xPINRegistationEfileMapper
    {
        public static Return Map(PinRegistrationModel model)
        {
            var eFileModel = new Return
            {
                ReturnHeader = new ReturnHeaderType(),
                ReturnData = new ReturnData()
            };

            // Formatting with "u" and parsing back drops fractions of a second, so 12:30:45.678
            // becomes 12:30:45.
            eFileModel.ReturnHeader.ReturnTs = DateTime.Parse(DateTime.UtcNow.ToString("u"));
            eFileModel.ReturnHeader.ReturnTypeCd = ReturnHeaderTypeReturnTypeCd.Item94XPINREG;
            eFileModel.ReturnHeader.SoftwareId = "YOUR_SOFTWARE_ID";
            eFileModel.ReturnHeader.SoftwareVersionNum = typeof (IRS94xPINRegistationEfileMapper).Assembly.GetName().Version.ToString();

            eFileModel.ReturnHeader.OriginatorGrp = new ReturnHeaderTypeOriginatorGrp {EFIN = model.PreparerEfin};

            eFileModel.ReturnHeader.Filer = new ReturnHeaderTypeFiler();
            eFileModel.ReturnHeader.Filer.EIN = model.Ein;
            eFileModel.ReturnHeader.Filer.BusinessName = new BusinessNameType {BusinessNameLine1Txt = model.Company.ToEfileBusinessNameType()};
            eFileModel.ReturnHeader.Filer.BusinessNameControlTxt = eFileModel.ReturnHeader.Filer.BusinessName.BusinessNameLine1Txt.ToEFileNameControl();
            eFileModel.ReturnHeader.Filer.Item = new USAddressType
            {
                AddressLine1Txt = model.Address.Street.ToEfileStreetAddressLine(),
                AddressLine2Txt = model.Address.Urbanization == null ? null : model.Address.Urbanization.ToEfileStreetAddressLine(),
                CityNm = model.Address.City,
                StateAbbreviationCd = (StateType) Enum.Parse(typeof (StateType), model.Address.State),
                ZIPCd = model.Address.Zip
            };

            // The count of "1" matches the single registration document built below.
            eFileModel.ReturnData.documentCnt = "1";
            eFileModel.ReturnData.IRS94xPINRegistration = new IRS94xPINRegistration();
            eFileModel.ReturnData.IRS94xPINRegistration.documentId = Guid.NewGuid().ToEFileDocumentId();
            // The document's software id is copied from the header, so the two always match.
            eFileModel.ReturnData.IRS94xPINRegistration.softwareId = eFileModel.ReturnHeader.SoftwareId;
            eFileModel.ReturnData.IRS94xPINRegistration.PINRegContactGrp = new IRS94xPINRegistrationTypePINRegContactGrp
            {               
                PersonNm = model.Contact,
                PersonTitleTxt = model.Title,
                ItemElementName = ItemChoiceType1.PhoneNum,
                Item = model.Phone
            };

            eFileModel.ReturnData.IRS94xPINRegistration.PINRegAuthorizedSignerGrp = new IRS94xPINRegistrationTypePINRegAuthorizedSignerGrp
            {               
                PersonNm = model.SignatureName,
                PersonTitleTxt = model.SignatureTitle,
                SSN = model.SignatureSsn
            };

            // The main email is always listed first, even if it is blank. The second is added only
            // when it has non-whitespace text, so the array holds one or two entries.
            var emails = new List<string>{model.EmailMain};
                if (!string.IsNullOrWhiteSpace(model.EmailSecond))
            {
                emails.Add(model.EmailSecond);
            }
            eFileModel.ReturnData.IRS94xPINRegistration.PINRegAuthorizedSignerGrp.EmailAddressTxt = emails.ToArray();

            return eFileModel;
        }
    }
}
