using AutoMapper;
using RalmeVia.Models.Patch;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Module.PRPay22.Data.ValueObjects;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.Employee;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Comparers;
using RalmeVia.Module.PRPay22.Models.Departments;
using RalmeVia.Module.PRPay22.Models.ItemMonthlyAmountLimit;
using RalmeVia.Module.PRPay22.Models.MedicalInsuranceRisk;
using RalmeVia.Module.PRPay22.Services.Contracts.Query;
using RalmeVia.Module.PRPay22.Models.EmployeeTemp;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
    }
}
