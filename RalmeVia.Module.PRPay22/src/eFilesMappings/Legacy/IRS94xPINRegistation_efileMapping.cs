/*
 * Registers, in AutoMapper's static configuration, how a PinRegistrationModel becomes a
 * RegisterPINType, so Config must run before any Mapper.Map call between these types. The nested
 * PINRegistration is built from the model's company, address, contact and signature fields.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Utils.Extensions;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.eFilesMappings.Legacy
{
    public class IRS94xPINRegistation_efileMapping
    {
        public static void Config()
        {
            // Free-text fields pass through ReplaceSpecialCharacters then
            // ReplaceSpecialSymbols(true), while EIN, state, ZIP, phone and email are copied
            // unchanged. SignatureDate reads the local clock each time a mapping runs, not when
            // Config runs.
            Mapper.CreateMap<PinRegistrationModel, RegisterPINType>()
                .ForMember(t => t.ContentLocation, o => o.UseValue("ContentLocation"))
                .ForMember(t => t.PINRegistration, o => o.MapFrom(s => new PINRegistrationType()
                {
                    EIN = s.Ein,
                    EmployerName1 = s.Company.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true),
                    EmployerAddress1 = s.Address.Street.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true),
                    City = s.Address.City.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true),
                    State = s.Address.State,
                    ZIPCode = s.Address.Zip,
                    ContactName = s.Contact.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true),
                    ContactTitle = s.Title.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true),
                    ContactPhoneNumber = s.Phone,
                    SignatureName = s.SignatureName.ReplaceSpecialCharacters().ReplaceSpecialSymbols(true),
                    SignatureDate = DateTime.Now,
                    EmailAddress1 = s.EmailMain
                }));

        }
    }
}
