/*
 * Turns a CFSE form into `MapDefinitions`, pairs of PDF field names and text values, for the
 * `PdfEngine` library to fill. `GetMaps` fills the main page: regional office, company and
 * changed-address blocks, payroll codes, work locations, up to five business administrators, agent
 * and employer contacts, and dates. When the form has more than ten locations, the main page shows
 * only the first one plus a pointer to an attached list. `GetLocationsMap` then fills that list
 * from a chosen start index, numbering its fields again from 1. Optional sections are guarded with
 * null checks or `?.`, so a missing section leaves its fields empty or null.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class CfsePdfMapping
    {
        public static MapDefinitions GetMaps(CFSEPdf pdf)
        {
            var maps = new MapDefinitions();

            // Sets whole-number formatting with thousands separators, such as 12,345, for every
            // `AddMoney` call below that does not pass its own options.
            maps.DefaultMoneyFormat = "#,##0";
            
            // The watermark field is always added, with an empty string when `HasWatermark` is
            // false, so a template value is overwritten rather than left in place.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                .Add("RO_NAME", pdf.Form.CompanyInformation.RegionalOffice.Name)
                .Add("RO_ADD1", pdf.Form.CompanyInformation.RegionalOffice.Address)
                .Add("RO_ADD2", $"{pdf.Form.CompanyInformation.RegionalOffice.City} {pdf.Form.CompanyInformation.RegionalOffice.State}, {pdf.Form.CompanyInformation.RegionalOffice.Zip.ToZipCode()}")
                .Add("DATES_S", $"{new System.DateTime(pdf.Form.Year - 1, 7, 1).ToString("MMMM d, yyyy", Config.SpanishCulture)} A {new System.DateTime(pdf.Form.Year, 6, 30).ToString("MMMM d, yyyy", Config.SpanishCulture)}".ToUpper())
                .Add("DATES_E", $"{new System.DateTime(pdf.Form.Year - 1, 7, 1).ToString("MMMM d, yyyy", Config.EnglishCulture)} TO {new System.DateTime(pdf.Form.Year, 6, 30).ToString("MMMM d, yyyy", Config.EnglishCulture)}".ToUpper())
                .Add("DATE7_20", pdf.Form.CompanyInformation.DueDate?.ToString("MM/dd/yyyy"))
                .Add("POLICY", pdf.Form.CompanyInformation.PolicyNumber)
                .Add("EID", pdf.Form.CompanyInformation.EIN.ToEIN())
                .Add("TYPE", pdf.Form.CompanyInformation.EmployerType)
                .Add("DATE_MAIL", pdf.Form.CompanyInformation.MailingDate?.ToString("MM/dd/yyyy"))
                .Add("COMPNAME", pdf.Form.CompanyInformation.CompanyName)
                .Add("COMPADD1", pdf.Form.CompanyInformation.PostalAddress.Street)
                .Add("COMPADD2", pdf.Form.CompanyInformation.PostalAddress.Urbanization)
                .Add("COMPPCSZ", $"{pdf.Form.CompanyInformation.PostalAddress.City} {pdf.Form.CompanyInformation.PostalAddress.State}, {pdf.Form.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
                .Add("EMAIL", pdf.Form.CompanyInformation.Email )
                .AddMoney("TOPAY", pdf.Form.AmountToBePaid)
                .AddMoney("REMIT", pdf.Form.AmountRemitted)
                .Add("CNAME", pdf.Form.CompanyInformation.CompanyNameChange ? pdf.Form.CompanyInformation.CompanyName : string.Empty)
                .Add("CADD1", pdf.Form.CompanyInformation.PostalAddressChange ? pdf.Form.CompanyInformation.PostalAddress.Street : string.Empty)
                .Add("CADD2", pdf.Form.CompanyInformation.PostalAddressChange ? pdf.Form.CompanyInformation.PostalAddress.Urbanization : string.Empty ) 
                .Add("CCSZ", pdf.Form.CompanyInformation.PostalAddressChange ? $"{pdf.Form.CompanyInformation.PostalAddress.City} {pdf.Form.CompanyInformation.PostalAddress.State}, {pdf.Form.CompanyInformation.PostalAddress.Zip.ToZipCode()}" : string.Empty)
                .Add("EXPLAIN", pdf.Form.ReductionInBusinessPayrollExplanation)
                .Add("NUM_EMP", pdf.TotalNumberOfEmployees == 0? string.Empty : pdf.TotalNumberOfEmployees.ToString())
                .AddMoney("GETFONDO_888_4", pdf.TotalFinalPayroll)
                .AddMoney("GETFONDO_777_5", pdf.TotalPreliminaryPayroll)
                .Add("BUSNATURE", pdf.Form.NatureOfBusiness);

            // The vehicle block is written only when the section exists. Counts of zero or less
            // print blank, and the payroll amount uses the default money format.
            if(pdf.Form.VehiclesUsedInYourBusiness != null)
                maps.Add("VU1", pdf.Form.VehiclesUsedInYourBusiness.VehiclesUsed > 0 ? pdf.Form.VehiclesUsedInYourBusiness.VehiclesUsed.ToString() : string.Empty)
                    .Add("VN1", pdf.Form.VehiclesUsedInYourBusiness.NumberOfVehicles > 0 ? pdf.Form.VehiclesUsedInYourBusiness.NumberOfVehicles.ToString() : string.Empty)
                    .Add("VD1", pdf.Form.VehiclesUsedInYourBusiness.NumberOfDrivers > 0 ? pdf.Form.VehiclesUsedInYourBusiness.NumberOfDrivers.ToString() : string.Empty)
                    .AddMoney("PAID1", pdf.Form.VehiclesUsedInYourBusiness.PayrollPaid);
            // Each payroll line goes to row i+1 in five columns; index 0 fills GETFONDO_1_1 to
            // GETFONDO_1_5. Rows are added for every entry, with no upper limit applied here.
            for(var i = 0; i < pdf.Form.PayrollsSubjectToAssessment.Count; i++)
            {
                maps.Add($"GETFONDO_{i + 1}_1", pdf.Form.PayrollsSubjectToAssessment[i].Code)
                    .Add($"GETFONDO_{i + 1}_2", pdf.Form.PayrollsSubjectToAssessment[i].Group)
                    .Add($"GETFONDO_{i + 1}_3", pdf.Form.PayrollsSubjectToAssessment[i].Risks)
                    .AddMoney($"GETFONDO_{i + 1}_4", pdf.Form.PayrollsSubjectToAssessment[i].FinalPayroll)
                    .AddMoney($"GETFONDO_{i + 1}_5", pdf.Form.PayrollsSubjectToAssessment[i].PreliminaryPayroll);
            }
            for(var i = 0; i < pdf.Form.LocationsActivitiesCarriedOut.Count; i++)
            {                
                // With eleven or more locations, i=0 writes row 1 in full. At i=1, only row 2's
                // city line is set to the "see attached list" note, and the loop stops. With ten
                // or fewer, every location gets its own row.
                if(pdf.Form.LocationsActivitiesCarriedOut.Count > 10 && i >= 1)
                {
                    maps.Add($"GETFONDODET_{i + 1}_2", "Ver Lista Adjunta / See attached list");
                    break;
                }
                else
                    maps.Add($"GETFONDODET_{i + 1}_21", $"{pdf.Form.LocationsActivitiesCarriedOut[i].Address.Street} {pdf.Form.LocationsActivitiesCarriedOut[i].Address.Urbanization}")
                        .Add($"GETFONDODET_{i + 1}_2", !string.IsNullOrEmpty(pdf.Form.LocationsActivitiesCarriedOut[i].Address.City)? $"{pdf.Form.LocationsActivitiesCarriedOut[i].Address.City} {pdf.Form.LocationsActivitiesCarriedOut[i].Address.State}, {pdf.Form.LocationsActivitiesCarriedOut[i].Address.Zip.ToZipCode()}": string.Empty)
                        .Add($"GETFONDODET_{i + 1}_3", pdf.Form.LocationsActivitiesCarriedOut[i].Phone?.PhoneFormat());
            }
            // Administrators 1 to 5 go to fixed slots; a null administrator leaves its five fields
            // null through `?.`. Payroll amounts are forced to whole numbers. The two
            // record-keeping checkboxes always get opposite values.
            maps.Add("NAME1", pdf.Form.BusinessAdministrator1?.Name)
                .Add("POS1", pdf.Form.BusinessAdministrator1?.PositionHeld)
                .Add("CO1", pdf.Form.BusinessAdministrator1?.Code)
                .Add("GR1", pdf.Form.BusinessAdministrator1?.Group)
                .AddMoney("PAY1", pdf.Form.BusinessAdministrator1?.TotalPayroll, MoneyMapOptions.Default | MoneyMapOptions.WholeNumbers)
                .Add("NAME2", pdf.Form.BusinessAdministrator2?.Name)
                .Add("POS2", pdf.Form.BusinessAdministrator2?.PositionHeld)
                .Add("CO2", pdf.Form.BusinessAdministrator2?.Code)
                .Add("GR2", pdf.Form.BusinessAdministrator2?.Group)
                .AddMoney("PAY2", pdf.Form.BusinessAdministrator2?.TotalPayroll, MoneyMapOptions.Default | MoneyMapOptions.WholeNumbers)
                .Add("NAME3", pdf.Form.BusinessAdministrator3?.Name)
                .Add("POS3", pdf.Form.BusinessAdministrator3?.PositionHeld)
                .Add("CO3", pdf.Form.BusinessAdministrator3?.Code)
                .Add("GR3", pdf.Form.BusinessAdministrator3?.Group)
                .AddMoney("PAY3", pdf.Form.BusinessAdministrator3?.TotalPayroll, MoneyMapOptions.Default | MoneyMapOptions.WholeNumbers)
                .Add("NAME4", pdf.Form.BusinessAdministrator4?.Name)
                .Add("POS4", pdf.Form.BusinessAdministrator4?.PositionHeld)
                .Add("CO4", pdf.Form.BusinessAdministrator4?.Code)
                .Add("GR4", pdf.Form.BusinessAdministrator4?.Group)
                .AddMoney("PAY4", pdf.Form.BusinessAdministrator4?.TotalPayroll, MoneyMapOptions.Default | MoneyMapOptions.WholeNumbers)
                .Add("NAME5", pdf.Form.BusinessAdministrator5?.Name)
                .Add("POS5", pdf.Form.BusinessAdministrator5?.PositionHeld)
                .Add("CO5", pdf.Form.BusinessAdministrator5?.Code)
                .Add("GR5", pdf.Form.BusinessAdministrator5?.Group)
                .AddMoney("PAY5", pdf.Form.BusinessAdministrator5?.TotalPayroll, MoneyMapOptions.Default | MoneyMapOptions.WholeNumbers)
                .AddBoolean("RECORDS_Y", pdf.Form.KeepAccountingRecords)
                .AddBoolean("RECORDS_N", !pdf.Form.KeepAccountingRecords);
            // Name, phone and fax of the agent are written only when an agent is present. The
            // agent address is checked on its own below, so an agent without an address leaves
            // KADD and KCSZ unset.
            if(pdf.Form.AgentOrFirm != null)
                maps.Add("KNAME", pdf.Form.AgentOrFirm.CompleteName )
                    .Add("KPHONE", pdf.Form.AgentOrFirm.Phone?.PhoneFormat() )
                    .Add("KFAX", pdf.Form.AgentOrFirm.Fax?.PhoneFormat()) ;
            if(pdf.Form.AgentOrFirm?.Address != null)
                    maps.Add("KADD", $"{pdf.Form.AgentOrFirm.Address.Street} { pdf.Form.AgentOrFirm.Address.Urbanization }") 
                    .Add("KCSZ", $"{ pdf.Form.AgentOrFirm.Address.City} { pdf.Form.AgentOrFirm.Address.State}, {pdf.Form.AgentOrFirm.Address.Zip?.ToZipCode()}") ;
            // The employer's address lines depend on `Address` being present, while the phone and
            // fax lines are added whenever `EmployersInfo` exists.
            if(pdf.Form.EmployersInfo != null)
            {
                if(pdf.Form.EmployersInfo.Address != null)
                    maps.Add("RADD", $"{pdf.Form.EmployersInfo.Address.Street} {pdf.Form.EmployersInfo.Address.Urbanization}")
                        .Add("RCSZ", $"{pdf.Form.EmployersInfo.Address.City} {pdf.Form.EmployersInfo.Address.State}, {pdf.Form.EmployersInfo.Address.Zip.ToZipCode()}");
                maps.Add("RPHONE", pdf.Form.EmployersInfo.Phone?.PhoneFormat())
                    .Add("RFAX", pdf.Form.EmployersInfo.Fax.PhoneFormat());
            }
            // A null date gives a null value through `?.`; otherwise it is formatted as
            // MM/dd/yyyy.
            maps.Add("DATE_", pdf.Form.FormDate?.ToString("MM/dd/yyyy"))
                .Add("END_OP", pdf.Form.OperationEndedDate?.ToString("MM/dd/yyyy"));
            return maps;
        }

        /// <summary>
        /// Fills the attached location list. The output row starts at 1 whatever `startPosition`
        /// is. `count` is compared with the absolute index i, not with rows written, so
        /// startPosition 1 and count 10 write indexes 1 through 10 into rows 1 to 10.
        /// </summary>
        public static MapDefinitions GetLocationsMap(RalmeVia.Module.PRPay22.Data.Entities.CFSE cfseForm, int startPosition, int count)
        {
            var maps = new MapDefinitions();
            var positions = 1;

            for(var i = startPosition; i < cfseForm.LocationsActivitiesCarriedOut.Count; i++)
            {
                if(i > count)
                   break;
                  
                maps.Add($"GETFONDODET_{positions}_21", $"{cfseForm.LocationsActivitiesCarriedOut[i].Address.Street} {cfseForm.LocationsActivitiesCarriedOut[i].Address.Urbanization}")
                    .Add($"GETFONDODET_{positions}_2", !string.IsNullOrEmpty(cfseForm.LocationsActivitiesCarriedOut[i].Address.City)? $"{cfseForm.LocationsActivitiesCarriedOut[i].Address.City} {cfseForm.LocationsActivitiesCarriedOut[i].Address.State}, {cfseForm.LocationsActivitiesCarriedOut[i].Address.Zip.ToZipCode()}": string.Empty)
                    .Add($"GETFONDODET_{positions}_3", cfseForm.LocationsActivitiesCarriedOut[i].Phone?.PhoneFormat());
                positions++;
            }
            return maps;
        }
    }
}
