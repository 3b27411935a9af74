/*
 * Turns one I480_7DPdf entity into the MapDefinitions that fill the I480.7D PDF, building the
 * whole map in one chained statement and returning it. The payee fills the company block, and the
 * payer fills the SS, type, name and address block. Both addresses are dereferenced directly, so
 * they must be non-null. Below them sit ten fixed detail rows, Detail1 through Detail10, each
 * giving an account number, a payment total and an interest amount.
 */
using PdfEngine;

using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_7DPdfMapping
    {
        /// <summary>
        /// A detail slot may be null. Its account number then becomes an empty string, and through
        /// ?. its two amounts become null before AddMoney receives them. Both amounts are passed
        /// with MoneyMapOptions.ZeroIsBlank. Rows are mapped independently, so a later slot can
        /// print while an earlier one is empty.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7DPdf pdf)
        {
            MapDefinitions maps = new MapDefinitions();
            // The SS field takes PayerEinOrSsn through ToEIN when PayerIsCompany is true and
            // through ToSSN otherwise, so the same stored value prints in the layout that matches
            // the payer kind. Each of the four payer-type boxes is ticked from its own flag, so
            // their combination depends entirely on the entity. The amended date parts,
            // ORIG_SERIALNUMBER and Reason are filled only when Amended is true, and the date
            // parts also need a date: day 7 and month 3 print as "07" and "03". Both
            // city-state-zip lines use "City, State Zip" with a trailing space, and the zip is
            // formatted by ToZipCode.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? @"SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2015")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended ? pdf.ControlNumberOriginal : string.Empty)
                .Add("Reason", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.PayeeEin)
                .Add("COMPANY", pdf.PayeeName)
                .Add("ADDRESS", pdf.PayeeAddress.Street)
                .Add("ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip.ToZipCode()))
                .Add("SS", pdf.PayerIsCompany ? pdf.PayerEinOrSsn.ToEIN() : pdf.PayerEinOrSsn.ToSSN())
                .AddCheckbox("D_PAYERTYPEI", pdf.PayerTypeIndividual)
                .AddCheckbox("D_PAYERTYPEC", pdf.PayerTypeCorporation)
                .AddCheckbox("D_PAYERTYPEP", pdf.PayerTypePartnership)
                .AddCheckbox("D_PAYERTYPEO", pdf.PayerTypeOther)
                .Add("NAME", pdf.PayerName)
                .Add("CUSTOMERNO", pdf.CustomerNumber)
                .Add("C_ADDRESS", pdf.PayerAddress.Street)
                .Add("C_ADDRESS2", pdf.PayerAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayerAddress.City, pdf.PayerAddress.State, pdf.PayerAddress.Zip.ToZipCode()))
                .Add("D_ACCTNO1", pdf.Detail1 != null ? pdf.Detail1.AccountNumber : string.Empty)
                .AddMoney("D_PAID1", pdf.Detail1?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST1", pdf.Detail1?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO2", pdf.Detail2 != null ? pdf.Detail2.AccountNumber : string.Empty)
                .AddMoney("D_PAID2", pdf.Detail2?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST2", pdf.Detail2?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO3", pdf.Detail3 != null ? pdf.Detail3.AccountNumber : string.Empty)
                .AddMoney("D_PAID3", pdf.Detail3?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST3", pdf.Detail3?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO4", pdf.Detail4 != null ? pdf.Detail4.AccountNumber : string.Empty)
                .AddMoney("D_PAID4", pdf.Detail4?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST4", pdf.Detail4?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO5", pdf.Detail5 != null ? pdf.Detail5.AccountNumber : string.Empty)
                .AddMoney("D_PAID5", pdf.Detail5?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST5", pdf.Detail5?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO6", pdf.Detail6 != null ? pdf.Detail6.AccountNumber : string.Empty)
                .AddMoney("D_PAID6", pdf.Detail6?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST6", pdf.Detail6?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO7", pdf.Detail7 != null ? pdf.Detail7.AccountNumber : string.Empty)
                .AddMoney("D_PAID7", pdf.Detail7?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST7", pdf.Detail7?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO8", pdf.Detail8 != null ? pdf.Detail8.AccountNumber : string.Empty)
                .AddMoney("D_PAID8", pdf.Detail8?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST8", pdf.Detail8?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO9", pdf.Detail9 != null ? pdf.Detail9.AccountNumber : string.Empty)
                .AddMoney("D_PAID9", pdf.Detail9?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST9", pdf.Detail9?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank)
                .Add("D_ACCTNO10", pdf.Detail10 != null ? pdf.Detail10.AccountNumber : string.Empty)
                .AddMoney("D_PAID10", pdf.Detail10?.TotalPaymentReceived, MoneyMapOptions.ZeroIsBlank)
                .AddMoney("D_INTEREST10", pdf.Detail10?.AmountConstituteInterest, MoneyMapOptions.ZeroIsBlank);


            return maps;
        }
    }
}
