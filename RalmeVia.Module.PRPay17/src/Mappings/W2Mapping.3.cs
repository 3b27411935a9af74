/*
 * Holds reusable AutoMapper member options for birth-date fields: those reading from the model
 * types keep the birth date only when an exempt salary code contains "E", and those reading from
 * the data types turn a nullable date into a yyyy-MM-dd string.
 */
using System;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.Mappings;

public partial class W2Mapping
{
    #region W2Data: W2DataModel, W2Data, W2CData, W2CDataModel

    /// <summary>
    /// Any other code, such as "N", maps the birth date to null.
    /// </summary>
    private static readonly Action<IMemberConfigurationExpression<W2DataModel>> EmployeeBirthDateFromW2DataModel =
        m => m.MapFrom(s => s.ExemptSalaryCode.Contains("E") ? s.EmployeeBirthDate : null);

    /// <summary>
    /// The invariant format keeps the text sortable, so 5 March 1980 becomes "1980-03-05"; a
    /// missing date stays null.
    /// </summary>
    private static readonly Action<IMemberConfigurationExpression<W2Data>> EmployeeBirthDateFromW2Data =
        m => m.MapFrom(s => s.EmployeeBirthDate.HasValue ? s.EmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null);

    private static readonly Action<IMemberConfigurationExpression<W2CData>> OriginalEmployeeBirthDateFromW2CData =
        m => m.MapFrom(s => s.OriginalEmployeeBirthDate.HasValue ? s.OriginalEmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null);

    private static readonly Action<IMemberConfigurationExpression<W2CData>> CorrectEmployeeBirthDateFromW2CData =
        m => m.MapFrom(s => s.CorrectEmployeeBirthDate.HasValue ? s.CorrectEmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null);

    /// <summary>
    /// A blank or whitespace-only date maps to null before the code check runs.
    /// </summary>
    private static readonly Action<IMemberConfigurationExpression<W2CDataModel>> OriginalEmployeeBirthDateFromW2CDataModel =
        m => m.MapFrom(s => !string.IsNullOrWhiteSpace(s.OriginalEmployeeBirthDate) && s.OriginalExemptSalaryCode.Contains("E") ? s.OriginalEmployeeBirthDate : null);
    #endregion
}
