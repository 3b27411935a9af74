/*
 * Carries one informative record between steps: company and contractor identity, pay date,
 * business unit, a type tag with an untyped payload, and a 480.6SP form.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class IntermediateInformativeModel
    {
        /// <summary>
        /// Starts with a bare object payload and the None tag. Because Informative is dynamic,
        /// reading any member of that bare object fails at run time with a binder error, so callers
        /// should set the payload and the type together.
        /// </summary>
        public IntermediateInformativeModel()
        {
            Informative = new object();
            InformativeTypeId = InformativeType.None;
        }

        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public string AlternateId { get; set; }
        public DateTime PayDate { get; set; }
        public string BusinessUnit { get; set; }
        public InformativeType InformativeTypeId { get; set; }
        /// <summary>
        /// Member access on this property is resolved at run time. A wrong member name therefore
        /// compiles, and fails only when that line runs.
        /// </summary>
        public dynamic Informative { get; set; }
        /// <summary>
        /// The 480.6SP form the I480_6ViewModel map reads (AutoMapperConfig.DefineMappings).
        /// </summary>
        public I480_6SPViewModel I480_6SPViewModel { get; set; }
        public string ReferenceNo { get; set; }
        public bool IsLocked { get; set; }
    }
}
