/*
 * Registers AutoMapper type maps on the static Mapper for W2 and W2C (corrected W2) records, their
 * search-index results and the company record. Everything happens in one static Configure method,
 * so it must run before any Mapper.Map call that uses these type pairs. Most maps convert values
 * into text: nullable dates become "yyyy-MM-dd" strings or null, booleans become "1" or "0", and
 * prepared dates written with slashes are reparsed into the dashed form. One map passes the birth
 * date through only when the exempt salary code contains "E". The search-result maps copy flat
 * fields and also pull the status time from a nested object.
 */
using System;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.W2;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// Adds every mapping in this part of the partial class to the global AutoMapper
        /// configuration. Each CreateMap call configures one type pair, and ForMember replaces the
        /// default same-name copy for one destination member. Other destination members keep
        /// AutoMapper's default matching by name. The maps are read each time Mapper.Map runs for
        /// their type pair, so this method has to run first.
        /// </summary>
        public static void Configure()
        {
            // Builds the W2 entity from the data model. The birth date is kept only for records
            // whose exempt salary code marks them with "E"; every other record gets null instead.
            Mapper.CreateMap<W2DataModel, W2>().ForMember(d => d.EmployeeBirthDate, m =>
            {
                // String.Contains compares ordinally, so the match is case-sensitive. For example,
                // "E" or "XE" keeps the source birth date, while "e" or "X" yields null.
                m.MapFrom(s => s.ExemptSalaryCode.Contains("E") ? s.EmployeeBirthDate : null);
            });

            // Maps W2Data onto itself and rewrites the birth date as text in year-month-day form.
            Mapper.CreateMap<W2Data, W2Data>().ForMember(d => d.EmployeeBirthDate, m =>
            {
                // The custom format string uses fixed digits, so a value of March 5, 1980 becomes
                // "1980-03-05" in any culture. A missing value maps to null rather than to an
                // empty string.
                m.MapFrom(s => s.EmployeeBirthDate.HasValue ? s.EmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null);
            });
            // Applies the same nullable-date-to-text rule to the original birth date when W2CData
            // is mapped onto itself.
            Mapper.CreateMap<W2CData, W2CData>().ForMember(d => d.OriginalEmployeeBirthDate, m =>
            {
                m.MapFrom(s => s.OriginalEmployeeBirthDate.HasValue
                    ? s.OriginalEmployeeBirthDate.Value.ToString("yyyy-MM-dd")
                    : null);
            });

            // Copies the original and corrected birth dates from the W2C data model into the W2C
            // entity without converting them. Each member is configured by its own CreateMap call
            // on the same type pair.
            Mapper.CreateMap<W2CDataModel, W2C>().ForMember(d => d.OriginalEmployeeBirthDate, m =>
            {
                m.MapFrom(s => s.OriginalEmployeeBirthDate);
            });
            Mapper.CreateMap<W2CDataModel, W2C>().ForMember(d => d.CorrectedEmployeeBirthDate, m =>
            {
                m.MapFrom(s => s.CorrectedEmployeeBirthDate);
            });

            // Turns a W2C search-index result into W2CData, one member per call. The created and
            // prepared dates, the state and local indicators, the state codes and ID numbers, and
            // the original and corrected values are all copied straight across by name.
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.CreatedDate, m =>
            {
                m.MapFrom(s => s.CreatedDate);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.PreparedDate, m =>
            {
                m.MapFrom(s => s.PreparedDate);
            });
            // StatusDateTime is the only member here not read from a top-level field of the
            // result. It is flattened from the nested Status object, so its value depends on
            // Status being populated in the index result.
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.StatusDateTime, m =>
            {
                m.MapFrom(s => s.Status.StatusDateTime);
            });
            // Original and corrected birth dates are copied from the index result without the text
            // formatting the W2 and W2C self-maps apply.
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.OriginalEmployeeBirthDate, m =>
            {
                m.MapFrom(s => s.OriginalEmployeeBirthDate);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.CorrectedEmployeeBirthDate, m =>
            {
                m.MapFrom(s => s.CorrectedEmployeeBirthDate);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.PreparedDate, m =>
            {
                m.MapFrom(s => s.PreparedDate);
            });
            // The indicator, state code and state ID members that follow are plain by-name copies.
            // Both the original and the corrected variants come from the matching result fields.
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.LocalWagesAndTipsIndicator, m =>
            {
                m.MapFrom(s => s.LocalWagesAndTipsIndicator);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.StateWagesIndicator, m =>
            {
                m.MapFrom(s => s.StateWagesIndicator);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.StateCode, m =>
            {
                m.MapFrom(s => s.StateCode);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.StateIdNumber, m =>
            {
                m.MapFrom(s => s.StateIdNumber);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.OriginalStateCode, m =>
            {
                m.MapFrom(s => s.OriginalStateCode);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.CorrectedStateCode, m =>
            {
                m.MapFrom(s => s.CorrectedStateCode);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.OriginalStateIdNumber, m =>
            {
                m.MapFrom(s => s.OriginalStateIdNumber);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.CorrectedStateIdNumber, m =>
            {
                m.MapFrom(s => s.CorrectedStateIdNumber);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.OriginalLocalWagesAndTipsIndicator, m =>
            {
                m.MapFrom(s => s.OriginalLocalWagesAndTipsIndicator);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.CorrectedLocalWagesAndTipsIndicator, m =>
            {
                m.MapFrom(s => s.CorrectedLocalWagesAndTipsIndicator);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.OriginalStateIndicators, m =>
            {
                m.MapFrom(s => s.OriginalStateIndicators);
            });
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>().ForMember(d => d.CorrectedStateIndicators, m =>
            {
                m.MapFrom(s => s.CorrectedStateIndicators);
            });

            // Converts a W2 entity into W2Data, with the birth date rendered as "yyyy-MM-dd" text,
            // or null when no date is set.
            Mapper.CreateMap<W2, W2Data>().ForMember(d => d.EmployeeBirthDate, m =>
            {
                m.MapFrom(s => s.EmployeeBirthDate
                    .HasValue ? s.EmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null);
            });
            // The W2-to-W2 maps that follow prepare a copy of the record with text values. Dates
            // are written as "yyyy-MM-dd" strings and each boolean flag becomes "1" or "0".
            Mapper.CreateMap<W2, W2>().ForMember(d => d.EmployeeBirthDate, m =>
            {
                m.MapFrom(s => s.EmployeeBirthDate
                    .HasValue ? s.EmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null);
            });
            // Each flag follows the same rule: true gives "1" and false gives "0". For example, a
            // record with IsPrePrinted true and IsMailed false carries "1" and "0" after mapping.
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsPrePrinted, m =>
            {
                m.MapFrom(s => s.IsPrePrinted ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsCorrectedEmployeeAddress, m =>
            {
                m.MapFrom(s => s.IsCorrectedEmployeeAddress ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsCorrectedEmployeeName, m =>
            {
                m.MapFrom(s => s.IsCorrectedEmployeeName ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsCorrectedEmployerAddressInformation, m =>
            {
                m.MapFrom(s => s.IsCorrectedEmployerAddressInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsCorrectedEmployerInformation, m =>
            {
                m.MapFrom(s => s.IsCorrectedEmployerInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsCorrectedFederalInformation, m =>
            {
                m.MapFrom(s => s.IsCorrectedFederalInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsFirstW2, m =>
            {
                m.MapFrom(s => s.IsFirstW2 ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsFuturaUsed, m =>
            {
                m.MapFrom(s => s.IsFuturaUsed ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsMailed, m =>
            {
                m.MapFrom(s => s.IsMailed ? "1" : "0");
            });
            // IsPreprinted is mapped separately from IsPrePrinted above, because the two names
            // differ in case and so are distinct members.
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsPreprinted, m =>
            {
                m.MapFrom(s => s.IsPreprinted ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsStateAndEINused, m =>
            {
                m.MapFrom(s => s.IsStateAndEINused ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsUseContinuationForm, m =>
            {
                m.MapFrom(s => s.IsUseContinuationForm ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsUseStateInfo, m =>
            {
                m.MapFrom(s => s.IsUseStateInfo ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsUSETwoForOne, m =>
            {
                m.MapFrom(s => s.IsUSETwoForOne ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsNullifyPreviousEmployerNames, m =>
            {
                m.MapFrom(s => s.IsNullifyPreviousEmployerNames ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsNullifyPreviousLocal, m =>
            {
                m.MapFrom(s => s.IsNullifyPreviousLocal ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsNullifyPreviousState, m =>
            {
                m.MapFrom(s => s.IsNullifyPreviousState ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsPreviousEmployer, m =>
            {
                m.MapFrom(s => s.IsPreviousEmployer ? "1" : "0");
            });
            // The termination, third-party sick pay and previous-employer flags use the same "1"
            // and "0" text form as the other W2 flags.
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsTerminated, m =>
            {
                m.MapFrom(s => s.IsTerminated ? "1" : "0");
            });
            Mapper.CreateMap<W2, W2>().ForMember(d => d.IsThirdPartySickPay, m =>
            {
                m.MapFrom(s => s.IsThirdPartySickPay ? "1" : "0");
            });
            // Normalizes the prepared date into dashed year-month-day form when it holds a slash.
            Mapper.CreateMap<W2, W2>().ForMember(d => d.DatePrepared, m =>
            {
                // A value with a slash is parsed with DateTime.Parse, which reads it using the
                // current culture, and then reformatted. For example, "03/15/2022" under a US
                // English culture becomes "2022-03-15". A value with no slash, such as
                // "2022-03-15", passes through unchanged. A slashed value that cannot be parsed
                // throws FormatException from the parse call.
                m.MapFrom(s => s.DatePrepared.Contains("/") ? DateTime.Parse(s.DatePrepared).ToString("yyyy-MM-dd") : s.DatePrepared);
            });
            // The W2C self-maps that follow handle both halves of a correction. The original and
            // corrected birth dates each become "yyyy-MM-dd" text, or null when unset.
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalEmployeeBirthDate, m =>
            {
                m.MapFrom(s =>
                    s.OriginalEmployeeBirthDate.HasValue
                        ? s.OriginalEmployeeBirthDate.Value.ToString("yyyy-MM-dd")
                        : null);
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedEmployeeBirthDate, m =>
            {
                m.MapFrom(s =>
                    s.CorrectedEmployeeBirthDate.HasValue
                        ? s.CorrectedEmployeeBirthDate.Value.ToString("yyyy-MM-dd")
                        : null);
            });
            // Each Original flag is converted to "1" or "0" in the same way as the matching W2
            // flag, so the original side of a correction uses the same text form as an uncorrected
            // W2.
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsCorrectedEmployeeAddress, m =>
            {
                m.MapFrom(s => s.OriginalIsCorrectedEmployeeAddress ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsCorrectedEmployeeName, m =>
            {
                m.MapFrom(s => s.OriginalIsCorrectedEmployeeName ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsCorrectedEmployerAddressInformation, m =>
            {
                m.MapFrom(s => s.OriginalIsCorrectedEmployerAddressInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsCorrectedEmployerInformation, m =>
            {
                m.MapFrom(s => s.OriginalIsCorrectedEmployerInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsCorrectedFederalInformation, m =>
            {
                m.MapFrom(s => s.OriginalIsCorrectedFederalInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsFirstW2, m =>
            {
                m.MapFrom(s => s.OriginalIsFirstW2 ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsFuturaUsed, m =>
            {
                m.MapFrom(s => s.OriginalIsFuturaUsed ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsMailed, m =>
            {
                m.MapFrom(s => s.OriginalIsMailed ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsPreprinted, m =>
            {
                m.MapFrom(s => s.OriginalIsPreprinted ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsStateAndEINused, m =>
            {
                m.MapFrom(s => s.OriginalIsStateAndEINused ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsUseContinuationForm, m =>
            {
                m.MapFrom(s => s.OriginalIsUseContinuationForm ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsUseStateInfo, m =>
            {
                m.MapFrom(s => s.OriginalIsUseStateInfo ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsUSETwoForOne, m =>
            {
                m.MapFrom(s => s.OriginalIsUSETwoForOne ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsNullifyPreviousEmployerNames, m =>
            {
                m.MapFrom(s => s.OriginalIsNullifyPreviousEmployerNames ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsNullifyPreviousLocal, m =>
            {
                m.MapFrom(s => s.OriginalIsNullifyPreviousLocal ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsNullifyPreviousState, m =>
            {
                m.MapFrom(s => s.OriginalIsNullifyPreviousState ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsPreviousEmployer, m =>
            {
                m.MapFrom(s => s.OriginalIsPreviousEmployer ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsTerminated, m =>
            {
                m.MapFrom(s => s.OriginalIsTerminated ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.OriginalIsThirdPartySickPay, m =>
            {
                m.MapFrom(s => s.OriginalIsThirdPartySickPay ? "1" : "0");
            });
            // The Corrected flags repeat the same true-to-"1", false-to-"0" rule for the corrected
            // side of the form.
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsCorrectedEmployeeAddress, m =>
            {
                m.MapFrom(s => s.CorrectedIsCorrectedEmployeeAddress ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsCorrectedEmployeeName, m =>
            {
                m.MapFrom(s => s.CorrectedIsCorrectedEmployeeName ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsCorrectedEmployerAddressInformation, m =>
            {
                m.MapFrom(s => s.CorrectedIsCorrectedEmployerAddressInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsCorrectedEmployerInformation, m =>
            {
                m.MapFrom(s => s.CorrectedIsCorrectedEmployerInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsCorrectedFederalInformation, m =>
            {
                m.MapFrom(s => s.CorrectedIsCorrectedFederalInformation ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsFirstW2, m =>
            {
                m.MapFrom(s => s.CorrectedIsFirstW2 ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsFuturaUsed, m =>
            {
                m.MapFrom(s => s.CorrectedIsFuturaUsed ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsMailed, m =>
            {
                m.MapFrom(s => s.CorrectedIsMailed ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsPreprinted, m =>
            {
                m.MapFrom(s => s.CorrectedIsPreprinted ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsStateAndEINused, m =>
            {
                m.MapFrom(s => s.CorrectedIsStateAndEINused ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsUseContinuationForm, m =>
            {
                m.MapFrom(s => s.CorrectedIsUseContinuationForm ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsUseStateInfo, m =>
            {
                m.MapFrom(s => s.CorrectedIsUseStateInfo ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsUSETwoForOne, m =>
            {
                m.MapFrom(s => s.CorrectedIsUSETwoForOne ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsNullifyPreviousEmployerNames, m =>
            {
                m.MapFrom(s => s.CorrectedIsNullifyPreviousEmployerNames ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsNullifyPreviousLocal, m =>
            {
                m.MapFrom(s => s.CorrectedIsNullifyPreviousLocal ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsNullifyPreviousState, m =>
            {
                m.MapFrom(s => s.CorrectedIsNullifyPreviousState ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsPreviousEmployer, m =>
            {
                m.MapFrom(s => s.CorrectedIsPreviousEmployer ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsTerminated, m =>
            {
                m.MapFrom(s => s.CorrectedIsTerminated ? "1" : "0");
            });
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.CorrectedIsThirdPartySickPay, m =>
            {
                m.MapFrom(s => s.CorrectedIsThirdPartySickPay ? "1" : "0");
            });
            // Prepared dates on W2C records go through the same slash check and culture-based
            // reparse as on W2. For example, "12/31/2021" becomes "2021-12-31" under a US English
            // culture, and dashed values are left as they are.
            Mapper.CreateMap<W2C, W2C>().ForMember(d => d.DatePrepared, m =>
            {
                m.MapFrom(s => s.DatePrepared.Contains("/") ? DateTime.Parse(s.DatePrepared).ToString("yyyy-MM-dd") : s.DatePrepared);
            });

            // Maps Company onto itself and writes each company flag as "1" or "0". These cover the
            // alternate account and jurisdiction settings and the federal, state, local and
            // alternate AMS filer flags.
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsUseAlternateAccount, m =>
            {
                m.MapFrom(s => s.IsUseAlternateAccount ? "1" : "0");
            });
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsUseAlternateJurisdiction, m =>
            {
                m.MapFrom(s => s.IsUseAlternateJurisdiction ? "1" : "0");
            });
            // The 2015 AMS zero flags for federal, state and local follow the same rule: true maps
            // to "1" and false maps to "0".
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsFile2015AMSzero, m =>
            {
                m.MapFrom(s => s.IsFile2015AMSzero ? "1" : "0");
            });
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsAMSnilFiler, m =>
            {
                m.MapFrom(s => s.IsAMSnilFiler ? "1" : "0");
            });
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsState2015AMSzero, m =>
            {
                m.MapFrom(s => s.IsState2015AMSzero ? "1" : "0");
            });
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsSTAMSnilFiler, m =>
            {
                m.MapFrom(s => s.IsSTAMSnilFiler ? "1" : "0");
            });
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsLocal2015AMSzero, m =>
            {
                m.MapFrom(s => s.IsLocal2015AMSzero ? "1" : "0");
            });
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsLocAMSnilFiler, m =>
            {
                m.MapFrom(s => s.IsLocAMSnilFiler ? "1" : "0");
            });
            // This is the last flag mapped in Configure. Once this call returns, the Company
            // self-map is complete.
            Mapper.CreateMap<Company, Company>().ForMember(d => d.IsALTAMSnilFiler, m =>
            {
                m.MapFrom(s => s.IsALTAMSnilFiler ? "1" : "0");
            });
        }
    }
}
