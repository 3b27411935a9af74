using System;
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class IRS7200PdfMapping
    {
        /// <summary>
        /// pdf and its TaxReport, CompanyInformation, PostalAddress, Part1 and Part2 are
        /// dereferenced without checks, so a null in any of them throws. Contact is guarded with ?.
        /// and Preparer is tested before use.
        /// </summary>
        public static MapDefinitions GetMaps(IRS7200Pdf pdf)
        {
            // Sets the default money pattern on the instance before any field is added. Under .NET
            // custom numeric formatting, #,##0.00 turns 1234.5 into 1,234.50 and 0 into 0.00.
            MapDefinitions definitions = new MapDefinitions
            {
                DefaultMoneyFormat = "#,##0.00"
            };

            // For a foreign address, COUNTRY, ForeignZipCode and Province are filled; Province
            // comes from TaxReport, not PostalAddress. For a domestic address these three are
            // empty. CITY_STATE_ZIP appends a space, the State, another space and the Zip only for
            // a domestic address, so City A, State B, Zip C gives "A B C", while a foreign address
            // gives just "A".
            definitions
                .Add("EFILECONFIRMATION", pdf.TaxReport.ConfirmationNumber)
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
                .AddCheckbox("QUARTER1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER4", pdf.TaxReport.Quarter == 4)
                .AddSplitString("EID", pdf.TaxReport.CompanyInformation.EIN, 1)
                .Add("COMPANY", pdf.TaxReport.CompanyInformation.CompanyName)
                .Add("SIGN_NAME", pdf.TaxReport.CompanyInformation.Contact?.CompleteName)
                .Add("SIGN_TITLE", pdf.TaxReport.CompanyInformation.Contact?.Title)
                .Add("PHONE", pdf.TaxReport.CompanyInformation.Contact?.MainPhone.PhoneFormat())
                .Add("COMMERCIALNAME", pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESS", $"{ pdf.TaxReport.CompanyInformation.PostalAddress.Street } { pdf.TaxReport.CompanyInformation.PostalAddress.Urbanization }")
                .Add("CITY", pdf.TaxReport.CompanyInformation.PostalAddress.City)
                .Add("COUNTRY", pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("Province", pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.Province : string.Empty)
                .Add("ForeignZipCode", pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReport.CompanyInformation.PostalAddress.Zip : string.Empty)
                .Add("STATE", pdf.TaxReport.CompanyInformation.PostalAddress.State)
                .Add("ZIP", pdf.TaxReport.CompanyInformation.PostalAddress.Zip)
                .Add("CITY_STATE_ZIP", $"{ pdf.TaxReport.CompanyInformation.PostalAddress.City }{ (pdf.TaxReport.CompanyInformation.PostalAddress.IsForeign ? string.Empty : " " + pdf.TaxReport.CompanyInformation.PostalAddress.State + " " + pdf.TaxReport.CompanyInformation.PostalAddress.Zip) }");

            // LineA picks the single form-type checkbox. Only these three exact strings match, and
            // any other value, including null, adds no Form box at all.
            switch (pdf.TaxReport.Part1.LineA)
            {
                case "941-PR":
                    definitions.AddCheckbox("Form1", true);
                    break;
                case "943-PR":
                    definitions.AddCheckbox("Form2", true);
                    break;
                case "944-SP":
                    definitions.AddCheckbox("Form3", true);
                    break;
            }

            // ThirdPartyPayerName and ThirdPartyPayerEIN are empty unless ThirdPartyPayer is set,
            // and the EIN is then run through ToEIN. LineB checks LineB_Y for 1 and LineB_N for 0,
            // any other number checks neither, and the number itself is also printed in LineB.
            // EID_ is passed through ToEIN here. SELFEMPLOYED_Y is the text Yes rather than a
            // checkbox, and it needs a non-null Preparer whose type is SelfEmployed.
            definitions
                .AddCheckbox("ThirdPartyPayer", pdf.TaxReport.ThirdPartyPayer)
                .Add("ThirdPartyPayerName", pdf.TaxReport.ThirdPartyPayer ? pdf.TaxReport.ThirdPartyPayerName : string.Empty)
                .Add("ThirdPartyPayerEIN", pdf.TaxReport.ThirdPartyPayer ? pdf.TaxReport.ThirdPartyPayerEIN.ToEIN() : string.Empty)
                .AddCheckbox("LineB_Y", pdf.TaxReport.Part1.LineB == 1)
                .AddCheckbox("LineB_N", pdf.TaxReport.Part1.LineB == 0)
                .Add("LineB", pdf.TaxReport.Part1.LineB.ToString())
                .AddMoney("LineC", pdf.TaxReport.Part1.LineC)
                .Add("LineD", pdf.TaxReport.Part1.LineD)
                .Add("LineE", pdf.TaxReport.Part1.LineE.ToString())
                .Add("LineF", pdf.TaxReport.Part1.LineF.ToString())
                .Add("LineG", pdf.TaxReport.Part1.LineG.ToString())
                .AddCheckbox("LineH", pdf.TaxReport.Part1.LineH)
                .AddMoney("Line1", pdf.TaxReport.Part2.Line1)
                .AddMoney("Line2", pdf.TaxReport.Part2.Line2)
                .AddMoney("Line3", pdf.TaxReport.Part2.Line3)
                .AddMoney("Line4", pdf.TaxReport.Part2.Line4)
                .AddMoney("Line5", pdf.TaxReport.Part2.Line5)
                .AddMoney("Line6", pdf.TaxReport.Part2.Line6)
                .AddMoney("Line7", pdf.TaxReport.Part2.Line7)
                .AddMoney("Line8", pdf.TaxReport.Part2.Line8)
                .AddMoney("Line9", pdf.TaxReport.Part2.Line9)

                .Add("EID_", pdf.TaxReport.CompanyInformation.EIN.ToEIN())
                .Add("SELFEMPLOYED_Y", pdf.Preparer != null && pdf.Preparer.PreparerType == PreparerType.SelfEmployed ? "Yes" : string.Empty)
                .Add("COMPANYC", string.IsNullOrEmpty(pdf.TaxReport.CompanyInformation.CommercialName) ? pdf.TaxReport.CompanyInformation.CompanyName : pdf.TaxReport.CompanyInformation.CommercialName)
                .Add("ADDRESSC", pdf.TaxReport.CompanyInformation.PostalAddress.Street)
                .Add("CSZC", $"{pdf.TaxReport.CompanyInformation.PostalAddress.City} {pdf.TaxReport.CompanyInformation.PostalAddress.State} {pdf.TaxReport.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
                .AddCheckbox("QUARTER_1", pdf.TaxReport.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.TaxReport.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.TaxReport.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.TaxReport.Quarter == 4)
                .Add("DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}        {DateTime.Now.Day}     {DateTime.Now.Year}" : string.Empty);

            // A PTIN gets a P prefix unless it already contains a P, and a null PINS or PTIN gives
            // an empty string. PREPARERCOMPANY uses the preparer's own name when the type is Self.
            // EMPLOYERID formats the SSN as an EIN for a Company preparer and as an SSN otherwise.
            if (pdf.Preparer != null)
            {
                definitions.Add("PREPARER", pdf.Preparer.CompleteName)
                           .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : $"P{pdf.Preparer.PINS.PTIN}" : string.Empty)
                           .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.Self ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                           .Add("PREP_DATE", pdf.TaxReport.CompanyInformation.PrintDateOnForms ? $"{DateTime.Now.Month}         {DateTime.Now.Day}        {DateTime.Now.Year}" : string.Empty)
                           .Add("EMPLOYERID", pdf.Preparer.SSN == null ? string.Empty : pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                           .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                           .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                           .Add("PREP_CITY", pdf.Preparer.Address.City)
                           .Add("PREP_STATE", pdf.Preparer.Address.State)
                           .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
            }

            // Exactly one of DISCUSS_Y or DISCUSS_N is added. When PermitThirdParty is true, the
            // designee details need a non-null ThirdPartyInformation.
            if (pdf.TaxReport.CompanyInformation.PermitThirdParty)
                definitions
                    .AddCheckbox("DISCUSS_Y", true)
                    .Add("DIS_NAME", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Name)
                    .Add("DIS_PHONE", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                    .AddSplitString("DIS_PIN", pdf.TaxReport.CompanyInformation.ThirdPartyInformation.PIN, 1);
            else
                definitions.AddCheckbox("DISCUSS_N", true);
            // The caller receives the map with the default money format set at construction.
            return definitions;
        }
    }
}
