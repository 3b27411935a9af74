/*
 * Builds the field map used to fill the CFSE PDF form from a CFSEPdf, pairing each template field
 * name with a text, money or boolean value read from the form and its company information. A
 * single static method creates one MapDefinitions, chains Add, AddMoney and AddBoolean calls onto
 * it and returns it to the caller. Fixed header fields come first, then numbered rows built from
 * lists, then fixed numbered slots for optional sub-records. Blocks behind null checks add their
 * fields only when their section exists.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Holds no state, so each call builds a fresh map from its argument alone.
    /// </summary>
    static class CfsePdfMapping
    {
        /// <summary>
        /// Money option for payroll values read through ?. from optional farm and administrator
        /// slots, which are null when a slot is absent; AllowNull is combined with the default
        /// flags only for those fields.
        /// </summary>
        const MoneyMapOptions OptionalMoney = MoneyMapOptions.Default | MoneyMapOptions.AllowNull;

        /// <summary>
        /// CompanyInformation, its RegionalOffice and PostalAddress, and both row lists are
        /// dereferenced without null checks, so the caller must supply them.
        /// </summary>
        public static MapDefinitions GetMaps(CFSEPdf pdf)
        {
            // Money fields without their own format use #,##0, a whole-number pattern with group
            // separators such as 1,234,567.
            var mapDefinitions = new MapDefinitions {DefaultMoneyFormat = "#,##0"};

            // _SAMPLE gets repeated watermark text only for sample PDFs. DATES_S and DATES_E give
            // the period from July 1 of the year before Form.Year to June 30 of Form.Year, in
            // Spanish and English and upper-cased; with Year 2024 the English field reads JULY 1,
            // 2023 TO JUNE 30, 2024. COMPNAME and the COMPADD fields always hold the current name
            // and address, while CNAME, CADD1, CADD2 and CCSZ repeat them only when the matching
            // change flag is set. NUM_EMP is blank for zero, and the 888 and 777 keys hold the
            // payroll totals.
            mapDefinitions.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
               .Add("RO_NAME", pdf.Form.CompanyInformation.RegionalOffice.Name)
               .Add("RO_ADD1", pdf.Form.CompanyInformation.RegionalOffice.Address)
               .Add("RO_ADD2", $"{pdf.Form.CompanyInformation.RegionalOffice.City} {pdf.Form.CompanyInformation.RegionalOffice.State}, {pdf.Form.CompanyInformation.RegionalOffice.Zip.ToZipCode()}")
               .Add("DATES_S", $"{new DateTime(pdf.Form.Year - 1, 7, 1).ToString("MMMM d, yyyy", Config.SpanishCulture)} A {new DateTime(pdf.Form.Year, 6, 30).ToString("MMMM d, yyyy", Config.SpanishCulture)}".ToUpper())
               .Add("DATES_E", $"{new DateTime(pdf.Form.Year - 1, 7, 1).ToString("MMMM d, yyyy", Config.EnglishCulture)} TO {new DateTime(pdf.Form.Year, 6, 30).ToString("MMMM d, yyyy", Config.EnglishCulture)}".ToUpper())
               .Add("DATE7_20", pdf.Form.CompanyInformation.DueDate?.ToString("MM/dd/yyyy"))
               .Add("POLICY", pdf.Form.CompanyInformation.PolicyNumber)
               .Add("EID", pdf.Form.CompanyInformation.EIN.ToEIN())
               .Add("TYPE", pdf.Form.CompanyInformation.EmployerType)
               .Add("DATE_MAIL", pdf.Form.CompanyInformation.MailingDate?.ToString("MM/dd/yyyy"))
               .Add("COMPNAME", pdf.Form.CompanyInformation.CompanyName)
               .Add("COMPADD1", pdf.Form.CompanyInformation.PostalAddress.Street)
               .Add("COMPADD2", pdf.Form.CompanyInformation.PostalAddress.Urbanization)
               .Add("COMPPCSZ", $"{pdf.Form.CompanyInformation.PostalAddress.City} {pdf.Form.CompanyInformation.PostalAddress.State}, {pdf.Form.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
               .Add("EMAIL", pdf.Form.CompanyInformation.Email)
               .AddMoney("TOPAY", pdf.Form.AmountToBePaid)
               .AddMoney("REMIT", pdf.Form.AmountRemitted)
               .Add("CNAME", pdf.Form.CompanyInformation.CompanyNameChange ? pdf.Form.CompanyInformation.CompanyName : string.Empty)
               .Add("CADD1", pdf.Form.CompanyInformation.PostalAddressChange ? pdf.Form.CompanyInformation.PostalAddress.Street : string.Empty)
               .Add("CADD2", pdf.Form.CompanyInformation.PostalAddressChange ? pdf.Form.CompanyInformation.PostalAddress.Urbanization : string.Empty)
               .Add("CCSZ", pdf.Form.CompanyInformation.PostalAddressChange ? $"{pdf.Form.CompanyInformation.PostalAddress.City} {pdf.Form.CompanyInformation.PostalAddress.State}, {pdf.Form.CompanyInformation.PostalAddress.Zip.ToZipCode()}" : string.Empty)
               .Add("EXPLAIN", pdf.Form.ReductionInBusinessPayrollExplanation)
               .Add("NUM_EMP", pdf.TotalNumberOfEmployees == 0 ? string.Empty : pdf.TotalNumberOfEmployees.ToString())
               .AddMoney("GETFONDO_888_4", pdf.TotalFinalPayroll)
               .AddMoney("GETFONDO_777_5", pdf.TotalPreliminaryPayroll)
               .Add("BUSNATURE", pdf.Form.NatureOfBusiness);

            // The vehicle section is skipped when it is absent. Counts of zero or less print blank
            // rather than 0, while PAID1 is always mapped.
            if (pdf.Form.VehiclesUsedInYourBusiness != null)
            {
                mapDefinitions.Add("VU1", pdf.Form.VehiclesUsedInYourBusiness.VehiclesUsed > 0 ? pdf.Form.VehiclesUsedInYourBusiness.VehiclesUsed.ToString() : string.Empty)
                    .Add("VN1", pdf.Form.VehiclesUsedInYourBusiness.NumberOfVehicles > 0 ? pdf.Form.VehiclesUsedInYourBusiness.NumberOfVehicles.ToString() : string.Empty)
                    .Add("VD1", pdf.Form.VehiclesUsedInYourBusiness.NumberOfDrivers > 0 ? pdf.Form.VehiclesUsedInYourBusiness.NumberOfDrivers.ToString() : string.Empty)
                    .AddMoney("PAID1", pdf.Form.VehiclesUsedInYourBusiness.PayrollPaid);
            }

            // Adds one row per payroll entry, keyed GETFONDO_{row}_{column} with a 1-based row, so
            // the third entry (i = 2) fills GETFONDO_3_1 through GETFONDO_3_5. The loop has no
            // upper bound, so the list length decides how many row keys are added. The totals use
            // the same column numbers 4 and 5 under rows 888 and 777.
            for (var i = 0; i < pdf.Form.PayrollsSubjectToAssessment.Count; i++)
            {
                mapDefinitions.Add($"GETFONDO_{i + 1}_1", pdf.Form.PayrollsSubjectToAssessment[i].Code)
                    .Add($"GETFONDO_{i + 1}_2", pdf.Form.PayrollsSubjectToAssessment[i].Group)
                    .Add($"GETFONDO_{i + 1}_3", pdf.Form.PayrollsSubjectToAssessment[i].Risks)
                    .AddMoney($"GETFONDO_{i + 1}_4", pdf.Form.PayrollsSubjectToAssessment[i].FinalPayroll)
                    .AddMoney($"GETFONDO_{i + 1}_5", pdf.Form.PayrollsSubjectToAssessment[i].PreliminaryPayroll);
            }

            // Location rows use GETFONDODET_{row}_21 for street and urbanization, _2 for city,
            // state and zip, and _3 for the formatted phone. The city line is left blank when City
            // is null or empty, so no lone comma appears. The street line is always built and is a
            // single space when both parts are null.
            for (var i = 0; i < pdf.Form.LocationsActivitiesCarriedOut.Count; i++)
            {
                mapDefinitions.Add($"GETFONDODET_{i + 1}_21", $"{pdf.Form.LocationsActivitiesCarriedOut[i].Address.Street} {pdf.Form.LocationsActivitiesCarriedOut[i].Address.Urbanization}")
                    .Add($"GETFONDODET_{i + 1}_2", !string.IsNullOrEmpty(pdf.Form.LocationsActivitiesCarriedOut[i].Address.City) ? $"{pdf.Form.LocationsActivitiesCarriedOut[i].Address.City} {pdf.Form.LocationsActivitiesCarriedOut[i].Address.State}, {pdf.Form.LocationsActivitiesCarriedOut[i].Address.Zip.ToZipCode()}" : string.Empty)
                    .Add($"GETFONDODET_{i + 1}_3", pdf.Form.LocationsActivitiesCarriedOut[i].Phone?.PhoneFormat());
            }

            // Farms, administrators and property sales fill fixed numbered slots: three, five and
            // five. A missing slot makes every ?. lookup on it yield null, so its text fields
            // receive null and its money fields pass OptionalMoney. RECORDS_Y and RECORDS_N are
            // mapped from KeepAccountingRecords and its negation, so exactly one of the two is
            // true.
            mapDefinitions.Add("FARML1", pdf.Form.FarmYouOwn1?.Location)
                .Add("FARMA1", pdf.Form.FarmYouOwn1?.Acreage)
                .Add("FARMC1", pdf.Form.FarmYouOwn1?.AcresCult)
                .Add("C1", pdf.Form.FarmYouOwn1?.Kind)
                .Add("A1", pdf.Form.FarmYouOwn1?.Amount)
                .AddMoney("FARMP1", pdf.Form.FarmYouOwn1?.PayrollPaid, OptionalMoney)
                .Add("FARML2", pdf.Form.FarmYouOwn2?.Location)
                .Add("FARMA2", pdf.Form.FarmYouOwn2?.Acreage)
                .Add("FARMC2", pdf.Form.FarmYouOwn2?.AcresCult)
                .Add("C2", pdf.Form.FarmYouOwn2?.Kind)
                .Add("A2", pdf.Form.FarmYouOwn2?.Amount)
                .AddMoney("FARMP2", pdf.Form.FarmYouOwn2?.PayrollPaid, OptionalMoney)
                .Add("FARML3", pdf.Form.FarmYouOwn3?.Location)
                .Add("FARMA3", pdf.Form.FarmYouOwn3?.Acreage)
                .Add("FARMC3", pdf.Form.FarmYouOwn3?.AcresCult)
                .Add("C3", pdf.Form.FarmYouOwn3?.Kind)
                .Add("A3", pdf.Form.FarmYouOwn3?.Amount)
                .AddMoney("FARMP3", pdf.Form.FarmYouOwn3?.PayrollPaid, OptionalMoney)
                .Add("NAME1", pdf.Form.BusinessAdministrator1?.Name)
                .Add("POS1", pdf.Form.BusinessAdministrator1?.PositionHeld)
                .Add("CO1", pdf.Form.BusinessAdministrator1?.Code)
                .Add("GR1", pdf.Form.BusinessAdministrator1?.Group)
                .AddMoney("PAY1", pdf.Form.BusinessAdministrator1?.TotalPayroll, OptionalMoney)
                .Add("NAME2", pdf.Form.BusinessAdministrator2?.Name)
                .Add("POS2", pdf.Form.BusinessAdministrator2?.PositionHeld)
                .Add("CO2", pdf.Form.BusinessAdministrator2?.Code)
                .Add("GR2", pdf.Form.BusinessAdministrator2?.Group)
                .AddMoney("PAY2", pdf.Form.BusinessAdministrator2?.TotalPayroll, OptionalMoney)
                .Add("NAME3", pdf.Form.BusinessAdministrator3?.Name)
                .Add("POS3", pdf.Form.BusinessAdministrator3?.PositionHeld)
                .Add("CO3", pdf.Form.BusinessAdministrator3?.Code)
                .Add("GR3", pdf.Form.BusinessAdministrator3?.Group)
                .AddMoney("PAY3", pdf.Form.BusinessAdministrator3?.TotalPayroll, OptionalMoney)
                .Add("NAME4", pdf.Form.BusinessAdministrator4?.Name)
                .Add("POS4", pdf.Form.BusinessAdministrator4?.PositionHeld)
                .Add("CO4", pdf.Form.BusinessAdministrator4?.Code)
                .Add("GR4", pdf.Form.BusinessAdministrator4?.Group)
                .AddMoney("PAY4", pdf.Form.BusinessAdministrator4?.TotalPayroll, OptionalMoney)
                .Add("NAME5", pdf.Form.BusinessAdministrator5?.Name)
                .Add("POS5", pdf.Form.BusinessAdministrator5?.PositionHeld)
                .Add("CO5", pdf.Form.BusinessAdministrator5?.Code)
                .Add("GR5", pdf.Form.BusinessAdministrator5?.Group)
                .AddMoney("PAY5", pdf.Form.BusinessAdministrator5?.TotalPayroll, OptionalMoney)
                .Add("BTYPE1", pdf.Form.SaleOrTransferOfProperty1?.TypeOfBusiness)
                .Add("BD1", pdf.Form.SaleOrTransferOfProperty1?.SaleOrTransferDate?.ToString("MM/dd/yyyy"))
                .Add("BO1", pdf.Form.SaleOrTransferOfProperty1?.PresentOwner)
                .Add("BTYPE2", pdf.Form.SaleOrTransferOfProperty2?.TypeOfBusiness)
                .Add("BD2", pdf.Form.SaleOrTransferOfProperty2?.SaleOrTransferDate?.ToString("MM/dd/yyyy"))
                .Add("BO2", pdf.Form.SaleOrTransferOfProperty2?.PresentOwner)
                .Add("BTYPE3", pdf.Form.SaleOrTransferOfProperty3?.TypeOfBusiness)
                .Add("BD3", pdf.Form.SaleOrTransferOfProperty3?.SaleOrTransferDate?.ToString("MM/dd/yyyy"))
                .Add("BO3", pdf.Form.SaleOrTransferOfProperty3?.PresentOwner)
                .Add("BTYPE4", pdf.Form.SaleOrTransferOfProperty4?.TypeOfBusiness)
                .Add("BD4", pdf.Form.SaleOrTransferOfProperty4?.SaleOrTransferDate?.ToString("MM/dd/yyyy"))
                .Add("BO4", pdf.Form.SaleOrTransferOfProperty4?.PresentOwner)
                .Add("BTYPE5", pdf.Form.SaleOrTransferOfProperty5?.TypeOfBusiness)
                .Add("BD5", pdf.Form.SaleOrTransferOfProperty5?.SaleOrTransferDate?.ToString("MM/dd/yyyy"))
                .Add("BO5", pdf.Form.SaleOrTransferOfProperty5?.PresentOwner)

                .AddBoolean("RECORDS_Y", pdf.Form.KeepAccountingRecords, true)
                .AddBoolean("RECORDS_N", !pdf.Form.KeepAccountingRecords, true);

            // Agent fields are added only when an agent or firm is present; phone and fax are
            // formatted only when set.
            if (pdf.Form.AgentOrFirm != null)
            {
                mapDefinitions.Add("KNAME", pdf.Form.AgentOrFirm.CompleteName)
                .Add("KPHONE", pdf.Form.AgentOrFirm.Phone?.PhoneFormat())
                .Add("KFAX", pdf.Form.AgentOrFirm.Fax?.PhoneFormat());

                // KADD and KCSZ need an address; a null Zip leaves the zip position empty after
                // the comma.
                if (pdf.Form.AgentOrFirm.Address != null)
                {
                    mapDefinitions.Add("KADD", $"{pdf.Form.AgentOrFirm.Address.Street} {pdf.Form.AgentOrFirm.Address.Urbanization}")
                        .Add("KCSZ", $"{pdf.Form.AgentOrFirm.Address.City} {pdf.Form.AgentOrFirm.Address.State}, {pdf.Form.AgentOrFirm.Address.Zip?.ToZipCode()}");
                }
            }

            // Employer contact fields are added only when EmployersInfo exists, and its address
            // lines only when it has an address.
            if (pdf.Form.EmployersInfo != null)
            {
                if (pdf.Form.EmployersInfo.Address != null)
                {
                    mapDefinitions.Add("RADD", $"{pdf.Form.EmployersInfo.Address.Street} {pdf.Form.EmployersInfo.Address.Urbanization}")
                        .Add("RCSZ", $"{pdf.Form.EmployersInfo.Address.City} {pdf.Form.EmployersInfo.Address.State}, {pdf.Form.EmployersInfo.Address.Zip.ToZipCode()}");
                }

                mapDefinitions.Add("RPHONE", pdf.Form.EmployersInfo.Phone?.PhoneFormat())
                .Add("RFAX", pdf.Form.EmployersInfo.Fax.PhoneFormat());
            }

            // Form and end-of-operation dates use MM/dd/yyyy, or are null when not set.
            mapDefinitions.Add("DATE_", pdf.Form.FormDate?.ToString("MM/dd/yyyy"))
                .Add("END_OP", pdf.Form.OperationEndedDate?.ToString("MM/dd/yyyy"));

            return mapDefinitions;
        }
    }
}
