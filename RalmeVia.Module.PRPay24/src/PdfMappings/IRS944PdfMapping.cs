/*
 * Builds the table of field values for an IRS Form 944 PDF from an IRS944Pdf. The values come from
 * the tax return's company information, its optional Part1 and Part2 figures, its third-party
 * designee settings and an optional preparer. A single static method adds the entries in fixed
 * sections through chained calls on one MapDefinitions and returns it. Each section that depends
 * on an optional object is skipped when that object is null.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay24.PdfMappings.Entities;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Utils.Extensions;
namespace RalmeVia.Module.PRPay24.PdfMappings{
    /// <summary>
    /// Holds no state: each call to GetMaps builds and returns a new MapDefinitions.
    /// </summary>
    static class IRS944PdfMapping
    {
          /// <summary>
          /// pdf, TaxReturn, CompanyInformation and PostalAddress are dereferenced without null
          /// checks, so they must be set; Part1, Part2, Preparer and Contact may be null.
          /// </summary>
          public static MapDefinitions GetMaps(IRS944Pdf pdf)
            {

                // Under .NET custom numeric format rules this pattern turns 1234.5 into
                // "1,234.50"; it is the fallback for money entries that pass no format of their
                // own.
                var _mapDefinitions = new MapDefinitions() { DefaultMoneyFormat = "#,##0.00" };
				// The watermark field gets the repeated text only when HasWatermark is true,
				// otherwise an empty string. Contact?. short-circuits the whole chain, including
				// PhoneFormat, to null when Contact is null. ADDRESS joins Street and Urbanization
				// with a space, and a null Urbanization formats as empty. COUNTRY is filled only
				// for foreign addresses, with a null Country turned into an empty string.
				_mapDefinitions.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
								.AddSplitString("EID", pdf.TaxReturn.CompanyInformation.EIN,1)
								.Add("COMPANY", pdf.TaxReturn.CompanyInformation.CompanyName)
								.Add("PRINTNAME", pdf.TaxReturn.CompanyInformation.Contact?.CompleteName)
								.Add("PRINTTITLE", pdf.TaxReturn.CompanyInformation.Contact?.Title)
								.Add("PHONE", pdf.TaxReturn.CompanyInformation.Contact?.MainPhone.PhoneFormat())
								.Add("COMMERCIALNAME", pdf.TaxReturn.CompanyInformation.CommercialName)
								.Add("ADDRESS", string.Format("{0} {1}",pdf.TaxReturn.CompanyInformation.PostalAddress.Street,pdf.TaxReturn.CompanyInformation.PostalAddress.Urbanization))
								.Add("CITY", pdf.TaxReturn.CompanyInformation.PostalAddress.City)
								.Add("COUNTRY", pdf.TaxReturn.CompanyInformation.PostalAddress.IsForeign ? pdf.TaxReturn.CompanyInformation.PostalAddress.Country ?? string.Empty : string.Empty)
								.Add("STATE", pdf.TaxReturn.CompanyInformation.PostalAddress.State)
								.Add("ZIP", pdf.TaxReturn.CompanyInformation.PostalAddress.Zip.ToZipCode());

                        // All Part1 fields, including both overpayment checkboxes, are added only
                        // when Part1 exists.
                        if (pdf.TaxReturn.Part1 != null)
                                {
                                    // These money entries pass MoneyMapOptions.NoDecimals together
                                    // with a "DEC" field and 2. BALANCEDUEC maps the same Line11
                                    // value without the NoDecimals option.
                                    _mapDefinitions.AddCheckbox("NOWAGES_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                                                                .AddCheckbox("WAGESNOTTAXABLE_Y", pdf.TaxReturn.Part1.NoWagesTipsOrOtherPayments)
                                                                .AddSplitMoney("944SSWAGES", pdf.TaxReturn.Part1.TaxableSocialSecurityWages, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("944SSWAGESTAX", pdf.TaxReturn.Part1.Line4ACol2, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("944SSTIPS", pdf.TaxReturn.Part1.TaxableSocialSecurityTips, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("944SSTIPSTAX", pdf.TaxReturn.Part1.Line4BCol2, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("944MEDICARE", pdf.TaxReturn.Part1.TaxableMedicareWagesTips, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("944MEDICARETAX", pdf.TaxReturn.Part1.Line4CCol2, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("944ADDEDMEDWAGES", pdf.TaxReturn.Part1.TaxableAdditionalMedicareWagesTips, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("944ADDEDMEDWAGESTAX", pdf.TaxReturn.Part1.Line4DCol2, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("TOTALWAGES", pdf.TaxReturn.Part1.TotalTaxesBeforeAdjustments, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("ADJCURRENT", pdf.TaxReturn.Part1.CurrentYearsAdjustments, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("TOTALTAXESAFTER", pdf.TaxReturn.Part1.Line7, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("QUALTAXCREDIT", pdf.TaxReturn.Part1.Line8, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("ADJUSTANDCREDITS", pdf.TaxReturn.Part1.Line9, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("TOTALDEPOSITS", pdf.TaxReturn.Part1.Line10, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("BALANCEDUE", pdf.TaxReturn.Part1.Line11, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddSplitMoney("BALANCEDUEC", pdf.TaxReturn.Part1.Line11, "DEC",2)
                                                                .AddSplitMoney("OVERPAYMENT", pdf.TaxReturn.Part1.Line12, MoneyMapOptions.NoDecimals,"DEC",2)
                                                                .AddCheckbox("944OVER_APPLY_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "ApplyToNextReturn")
                                                                .AddCheckbox("944OVER_REFUND_Y", pdf.TaxReturn.Part1.ApplyToNextReturnOrReimburse == "Reimburse");
                                }
                     
                                    
                       // The monthly breakdown is filled only when Line9 is at least 2500 and both
                       // parts exist. For example, Line9 of 2499.99 leaves all thirteen month and
                       // total fields unset. The Part1 null check has to come first so that
                       // reading Line9 cannot throw.
                       if (pdf.TaxReturn.Part1 != null && pdf.TaxReturn.Part2 != null && pdf.TaxReturn.Part1.Line9>=2500)
                         {

                             // Unlike the Part1 amounts, these entries pass no NoDecimals option.
                             _mapDefinitions.AddSplitMoney("944M1", pdf.TaxReturn.Part2.January, "DEC", 2)
                                            .AddSplitMoney("944M2", pdf.TaxReturn.Part2.February, "DEC", 2)
                                            .AddSplitMoney("944M3", pdf.TaxReturn.Part2.March, "DEC", 2)
                                            .AddSplitMoney("944M4", pdf.TaxReturn.Part2.April, "DEC", 2)
                                            .AddSplitMoney("944M5", pdf.TaxReturn.Part2.May, "DEC", 2)
                                            .AddSplitMoney("944M6", pdf.TaxReturn.Part2.June, "DEC", 2)
                                            .AddSplitMoney("944M7", pdf.TaxReturn.Part2.July, "DEC", 2)
                                            .AddSplitMoney("944M8", pdf.TaxReturn.Part2.August, "DEC", 2)
                                            .AddSplitMoney("944M9", pdf.TaxReturn.Part2.September, "DEC", 2)
                                            .AddSplitMoney("944M10", pdf.TaxReturn.Part2.October, "DEC", 2)
                                            .AddSplitMoney("944M11", pdf.TaxReturn.Part2.November, "DEC", 2)
                                            .AddSplitMoney("944M12", pdf.TaxReturn.Part2.December, "DEC", 2)
                                            .AddSplitMoney("TOTALFORYEAR", pdf.TaxReturn.Part2.Total, "DEC", 2);
                                   
                         }

                         // When Part2 is null, the ?? false fallbacks leave both threshold boxes
                         // unchecked instead of throwing. EID_ adds the EIN a second time,
                         // formatted with ToEIN, alongside the split EID entry.
                         _mapDefinitions.AddCheckbox("LESS2500_Y",pdf.TaxReturn.Part2?.IsLessThan2500??false)
                                                                .AddCheckbox("MORE2500_Y", pdf.TaxReturn.Part2?.Is2500OrMore??false)
                                                                .Add("EID_",pdf.TaxReturn.CompanyInformation.EIN.ToEIN())
                                                                .AddCheckbox("CLOSED_Y", pdf.TaxReturn.IsFinalReturn);
                     

                        // Only one of ALLOWIRS_Y and ALLOWIRS_N is ever added.
                        // ThirdPartyInformation is dereferenced without a check, so it must be set
                        // whenever PermitThirdParty is true.
                        if (pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                        {
                            _mapDefinitions.AddCheckbox("ALLOWIRS_Y", pdf.TaxReturn.CompanyInformation.PermitThirdParty)
                                            .Add("DIS_NAME", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Name)
                                            .Add("DIS_PHONE", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.Phone.PhoneFormat())
                                            .AddSplitString("DIS_PIN", pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN != null &&
                                                                       pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN.Length == 5 ? pdf.TaxReturn.CompanyInformation.ThirdPartyInformation.PIN : string.Empty,1);
                        }
                        else
                        {
                            _mapDefinitions.AddCheckbox("ALLOWIRS_N", !pdf.TaxReturn.CompanyInformation.PermitThirdParty);
                        }
                       
                        

                        // Without a preparer, the whole paid-preparer section is left out of the
                        // map.
                        if (pdf.Preparer != null)
                        {
                         // A PTIN that contains "P" anywhere is used as is; otherwise "P" is
                         // prepended, so "1234567" becomes "P1234567". When PreparerType has its
                         // default enum value, PREPARERCOMPANY takes the person's CompleteName
                         // instead of CompanyName. PREP_DATE needs PrintDateOnForms and a
                         // non-empty CompleteName; a null CompleteName would throw at the Length
                         // check. Company preparers have their SSN field formatted with ToEIN, all
                         // others with ToSSN.
                         _mapDefinitions.AddCheckbox("SELFEMPLOYED_Y", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                                        .Add("PREPARER", pdf.Preparer.CompleteName)
                                        .Add("PREPARERSS", pdf.Preparer.PINS?.PTIN != null ? pdf.Preparer.PINS.PTIN.Contains("P") ? pdf.Preparer.PINS.PTIN : string.Format("P{0}", pdf.Preparer.PINS.PTIN) : string.Empty)
                                        .Add("PREPARERCOMPANY", pdf.Preparer.PreparerType == default(PreparerType) ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                                        .Add("PREP_DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms && pdf.Preparer.CompleteName.Length > 0 ? string.Format("{0}       {1}     {2}", DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Year) : string.Empty)
                                        .Add("EMPLOYERID", pdf.Preparer.PreparerType == PreparerType.Company ? pdf.Preparer.SSN.ToEIN() : pdf.Preparer.SSN.ToSSN())
                                        .Add("PREP_ADDRESS", pdf.Preparer.Address.Street)
                                        .Add("TELEPHONE", pdf.Preparer.Phone.PhoneFormat())
                                        .Add("PREP_CITY", pdf.Preparer.Address.City)
                                        .Add("PREP_STATE", pdf.Preparer.Address.State)
                                        .Add("PREP_ZIP", pdf.Preparer.Address.Zip);
                        }

                        // DATE is added on every call but is filled only when PrintDateOnForms is
                        // true. It uses local DateTime.Now, with unpadded month and day separated
                        // by runs of spaces; the first gap is one space wider than in PREP_DATE.
                        // CSZC uses the raw Zip, not ToZipCode, so it can differ from the ZIP
                        // field.
                        _mapDefinitions.Add("DATE", pdf.TaxReturn.CompanyInformation.PrintDateOnForms ? string.Format("{0}        {1}     {2}", DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Year) : string.Empty)
                                        .Add("COMPANYC", pdf.TaxReturn.CompanyInformation.CommercialName)
                                        .Add("ADDRESSC", pdf.TaxReturn.CompanyInformation.PostalAddress.Street)
                                        .Add("CSZC", string.Format("{0} {1} {2}", pdf.TaxReturn.CompanyInformation.PostalAddress.City, pdf.TaxReturn.CompanyInformation.PostalAddress.State, pdf.TaxReturn.CompanyInformation.PostalAddress.Zip));
                // Callers receive the populated definitions; fields that were never added are
                // simply absent from the map.
                return _mapDefinitions;
            }
    }
}
