/*
 * Builds the field-name-to-value map that fills an IRS Form 943 PDF from an `IRS943Pdf` holding a
 * tax return, an optional preparer and display flags. `GetMaps` works in three steps. First it
 * makes one long fluent chain of `Add`, `AddSplitString`, `AddSplitMoney`, `AddMoney` and
 * `AddCheckbox` calls on a new `MapDefinitions`. These cover company identity, the tax lines,
 * deposit schedule, designee and signer fields. It then appends bank fields and preparer fields
 * only when that data exists, and returns the single map.
 */
namespace RalmeVia.Module.PRPay26.PdfMappings
{
  using System;

  using PdfEngine;

  using Data.Enums;
  using Entities;

  using Utils.Extensions;

  /// <summary>
  /// Holds no state, so each `GetMaps` call builds an independent map and concurrent calls share
  /// nothing.
  /// </summary>
  internal static class IRS943PdfMapping
  {
    /// <summary>
    /// `TaxReturn`, `CompanyInformation`, `PostalAddress` and `Form` are dereferenced without null
    /// checks and must be present. `Contact` and `QuarterIRSDepartment` use `?.`, so when absent
    /// their fields receive null. `ThirdPartyInformation` is only read once `PermitThirdParty` is
    /// true.
    /// </summary>
    public static MapDefinitions GetMaps(IRS943Pdf pdf)
    {
      // Under .NET custom formatting, "#,##0.00" renders 1234.5 as "1,234.50" and 0 as "0.00".
      var maps = new MapDefinitions
      {
        DefaultMoneyFormat = "#,##0.00"
      };

      // `_SAMPLE` carries repeated watermark text when `HasWatermark` is set, otherwise the e-file
      // message. `ADDRESS` joins street and urbanization with a space, so an empty urbanization
      // leaves a trailing space. The credit/refund boxes match exact strings, so any other value
      // leaves both unchecked. `BALANCEC` and `943BALANCE` get Line15 without `SplitByCommas`. A
      // monthly amount prints only for monthly depositors and when it is above zero, so -50 maps
      // as 0. A null depositor department leaves both schedule boxes unchecked. `DISPIN1` is
      // filled only for a five-character PIN.
      maps
        .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : pdf.eFileMessage)
        .AddSplitString("EID", pdf.TaxReturn.CompanyInformation.EIN, 1)
        .Add("YEAR", pdf.TaxReturn.Year.ToString())
        .Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
        .Add("SIGN_NAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
        .Add("SIGN_TITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
        .Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact?.MainPhone.PhoneFormat())
        .Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
        .Add("ADDRESS", string.Format("{0} {1}", pdf.TaxReturn.CompanyInformation.PostalAddress.Street, pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization))
        .Add("ADDRESS_CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
        .Add("ADDRESS_STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
        .Add("ADDRESS_ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode())

        .AddCheckbox("SECTION3504AGENT_Y", pdf.TaxReturn.CompanyInformation.IsSection3504Agent)
        .AddCheckbox("CPEO_Y", pdf.TaxReturn.CompanyInformation.IsCPEO)
        .AddCheckbox("OTHERTHIRDPARTY_Y", pdf.TaxReturn.CompanyInformation.IsOtherThirdParty)
        .AddCheckbox("CBADDCHANGE_Y", pdf.TaxReturn.CompanyInformation.AddressChange)
        .AddCheckbox("CBFINALREPORT_Y", pdf.TaxReturn.IsFinalReturn)
        .Add("ADDRESS_F_COUNTRY", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country ?? string.Empty : string.Empty)
        .Add("FINALDEPOSITDATE", pdf.TaxReturn.CompanyInformation.FinalDateYouPaidWages?.ToString("MM-dd-yyyy"))
        .Add("943NOEMPS", pdf.TaxReturn.Form.NumberOfEmployeesInThePaidPeriod.ToString())

        .AddSplitMoney("943SSWAGES", pdf.TaxReturn.Form.TaxableSocialSecurityWages, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943SSTAX", pdf.TaxReturn.Form.Line3, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943MEDWAGES", pdf.TaxReturn.Form.TaxableMedicareWages, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943MEDTAX", pdf.TaxReturn.Form.Line5, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943ADDEDMEDWAGES", pdf.TaxReturn.Form.TaxableAdditionalMedicareWages, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943ADDEDMEDWAGESTAX", pdf.TaxReturn.Form.Line7, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943TAX", pdf.TaxReturn.Form.Line9, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943ADJUST", pdf.TaxReturn.Form.Line10, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943TOTALTAX", pdf.TaxReturn.Form.Line11, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Form.Line12, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Form.Line13, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("943DEPOSITS", pdf.TaxReturn.Form.Line14, MoneyMapOptions.SplitByCommas)
        .AddSplitMoney("BALANCEC", pdf.TaxReturn.Form.Line15)
        .AddSplitMoney("943BALANCE", pdf.TaxReturn.Form.Line15)
        .AddSplitMoney("OVERPAID", pdf.TaxReturn.Form.Line16, MoneyMapOptions.SplitByCommas)
        .AddMoney("OVERPAIDFULL", pdf.TaxReturn.Form.Line16, MoneyMapOptions.SplitByCommas)
        .AddCheckbox("CBCREDIT_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
        .AddCheckbox("CBREFUND_Y", pdf.TaxReturn.Form.ApplyToNextReturnOrReimburse == "Reimburse")

        .AddCheckbox("CBSEMIWEEKLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == (int)ScheduleType.SemiWeekly)
        .AddCheckbox("CBMONTHLY_Y", pdf.TaxReturn.CompanyInformation.QuarterIRSDepartment?.TypeOfDepositorId == (int)ScheduleType.Monthly)
        .AddSplitMoney("943MONTH1", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.January > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.January : decimal.Zero)
        .AddSplitMoney("943MONTH2", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.February > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.February : decimal.Zero)
        .AddSplitMoney("943MONTH3", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.March > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.March : decimal.Zero)
        .AddSplitMoney("943MONTH4", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.April > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.April : decimal.Zero)
        .AddSplitMoney("943MONTH5", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.May > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.May : decimal.Zero)
        .AddSplitMoney("943MONTH6", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.June > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.June : decimal.Zero)
        .AddSplitMoney("943MONTH7", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.July > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.July : decimal.Zero)
        .AddSplitMoney("943MONTH8", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.August > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.August : decimal.Zero)
        .AddSplitMoney("943MONTH9", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.September > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.September : decimal.Zero)
        .AddSplitMoney("943MONTH10", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.October > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.October : decimal.Zero)
        .AddSplitMoney("943MONTH11", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.November > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.November : decimal.Zero)
        .AddSplitMoney("943MONTH12", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.December > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.December : decimal.Zero)
        .AddSplitMoney("943TOTALMONTHS", pdf.IsMonthlyScheduleDepositors && pdf.TaxReturn.Form.MonthlyTaxLiability.Total > decimal.Zero ? pdf.TaxReturn.Form.MonthlyTaxLiability.Total : decimal.Zero)
        .AddCheckbox("DISCUSS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
        .AddCheckbox("DISCUSS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty)
        .Add("DISNAME", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name : string.Empty)
        .Add("DISPHONE", pdf.TaxReturn.CompanyInformation.PermitThirdParty ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat() : string.Empty)
        .Add("DISPIN1", pdf.TaxReturn.CompanyInformation.PermitThirdParty && pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN?.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty)
        .Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
        .Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
        .Add("PRINTDATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
        .Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
        .Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
        .Add("CSZC", $"{pdf.TaxReturn.CompanyInformation.PostalAddress.City} {pdf.TaxReturn.CompanyInformation.PostalAddress.State} {pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode()}")
        .Add("EID_", pdf.TaxReturn.CompanyInformation.EIN.ToEIN());
      // Without processing information, none of these four keys is added at all, rather than being
      // added empty. An `AccountType` other than `Checking` or `Savings` leaves both boxes
      // unchecked.
      if (pdf.TaxReturn.CompanyInformation.ProcessingInformation != null)
      {
        maps
          .Add("ROUTING_NUMBER", pdf.TaxReturn.CompanyInformation.ProcessingInformation.BankRoutingNumber)
          .Add("ACCOUNT_NUMBER", pdf.TaxReturn.CompanyInformation.ProcessingInformation.BankAccountNumber)
          .AddCheckbox("CHECKING", pdf.TaxReturn.CompanyInformation.ProcessingInformation.AccountType == Data.Enums.AccountType.Checking)
          .AddCheckbox("SAVINGS", pdf.TaxReturn.CompanyInformation.ProcessingInformation.AccountType == Data.Enums.AccountType.Savings);
      }

      // The preparer block is skipped entirely when no preparer is attached, so none of its keys
      // appear in the map. Inside it, the preparer's `Address`, `Phone` and `CompleteName` are
      // dereferenced without checks. `PREPARERSS` keeps a PTIN that already contains "P" anywhere
      // and otherwise prefixes one, so "01234567" becomes "P01234567". A missing `PINS` or PTIN
      // yields an empty string. `PREP_DATE` uses unpadded month/day/year from the local clock, so
      // March 7 gives "3/7/" plus the year. This differs from the zero-padded "MM/dd/yyyy" used
      // for `PRINTDATE`. `EMPLOYERID` uses EIN formatting for company preparers and SSN formatting
      // for the others.
      if (pdf.Preparer != null)
      {
        maps
          .AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
          .Add("PREPARER", pdf.Preparer.CompleteName)
          .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ?  pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : string.Format("P{0}",pdf.Preparer.PINS.PTIN) : string.Empty)
          .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == PreparerType.Individual ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
          .Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? string.Format("{0}/{1}/{2}", DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Year): string.Empty)
          .Add("EMPLOYERID", pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
          .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
          .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
          .Add("PREP_CITY", pdf.Preparer.Address.City)
          .Add("PREP_STATE", pdf.Preparer.Address.State)
          .Add("PREP_ZIP", pdf.Preparer.Address.Zip.ToZipCode())
          .Add("EIDC1", pdf.TaxReturn.CompanyInformation.EIN.ToEIN());
      }

      // The same instance built at the start is returned whether or not the optional blocks ran.
      // Callers therefore get one map holding every key added above.
      return maps;
    }


  }
}
