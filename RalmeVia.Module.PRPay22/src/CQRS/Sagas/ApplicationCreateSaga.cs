/*
 * Ensures the application record exists and carries the current suite year's values. If no
 * application is stored, one is built with first-use defaults. Then, on every run, the version,
 * payroll values, payment settings and rounding decimals are overwritten. Finally, an update
 * command saves the record. Values set in those overwritten sections do not survive a later run.
 */
using System;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class ApplicationCreateSagaHandler : SagaHandler<ApplicationCreateSaga, Application>
    {
        public override Application Handle(ApplicationCreateSaga saga)
        {
            var moduleConfig = ModuleConfig.GetModuleConfigCurrent();

            var application = Bus.Query<Application>(new ApplicationQuery());
            // Only the very first run sets the product names, calendar year bounds, preferences
            // and first-time-use flag. An existing record keeps its own values for these.
            if (application == null)
            {
                application = new Application
                                  {
                                      Product = "PRPay",
                                      ComputerId = Environment.MachineName,
                                      Year = moduleConfig.SuiteYear.ToString(),
                                      CalendarYearStart = new DateTime(moduleConfig.SuiteYear,1,1) ,
                                      CalendarYearEnd =new DateTime(moduleConfig.SuiteYear,12,31)                ,
                                      ProductNameShort = string.Format("PRPay {0}", Convert.ToString(moduleConfig.SuiteYear).Substring(2)),
                                      ProductNameLong = string.Format("PRPay {0}", moduleConfig.SuiteYear),
                                      SystemSetup = new SystemSetup
                                                        {
                                                            IsFirstTimeUse = true,
                                                            Preferences = new SystemPreferences
                                                                              {
                                                                                  LanguageId = 2,
                                                                                  UpdateFrequencyId = 3,
                                                                                  LastUpdateDate = null
                                                                              },
                                                            PrintDateOnForms = false,
                                                            NumberRoundDecimals = 2,
                                                            MaskSSN = true
                                                        },
                                      Payroll = new AppPayroll
                                                    {
                                                        Preferences = new AppPayrollPreferences
                                                                          {
                                                                              IncludeTipsLine2APRUnemployment = false,
                                                                              IncludeTipsLine2BPRDisability = true,
                                                                              IncludeCafeteriaW2PR = false,
                                                                              DoNotIncludeTipsCFSE = false
                                                                          }
                                                    }
                                  };
            }

            // The version is refreshed from the module config even for an existing application.
            application.Version = moduleConfig.Version;
            
            // The whole values object is replaced on every call, so any stored changes to these
            // rates and wage bases are discarded and reset to the figures below.
            application.Payroll.Values = new AppPayrollValues
                                             {
                                                 CalendarYear = moduleConfig.SuiteYear,

                                                 SSMaximumBaseWage = 127200,
                                                 CODAPlansMaximumAmount = 24000,

                                                 EmployerSSPercentage = (decimal)6.2,
                                                 EmployeeSSPercentage = (decimal)6.2,
                                                 MedicarePercentage = (decimal)1.45,

                                                 LocalUnemploymentMaximumWageBase = 7000,
                                                 LocalDisabilityMaximumWageBase = 9000,
                                                 FUTAPercentage = (decimal)0.6,
                                                 N480_6BWithholdingDefaultPercentage = (decimal)7.0,

                                                 MedicarePlusMinimumWageBase = 200000,
                                                 MedicarePlusPerc = (decimal)0.9,
                                             };
            
            // Payment settings are replaced on every call as well, with a 7.0 withholding
            // percentage and a 1500.00 base.
            application.Payment = new AppPayment
                                      {
                                          WithholdingPercentage = (decimal)7.0,
                                          WithholdingBase = (decimal)1500.00 
                                      };

            // Forces two decimals even on an existing record, overriding the value set at creation
            // or any stored one.
            application.SystemSetup.NumberRoundDecimals = 2;

            // A single update command persists the record, whether it was newly built or loaded.
            Bus.Send(new ApplicationUpdateCommand { Application = application });

            return application;
        }
    }

    /// <summary>
    /// Carries no input. Everything comes from the module config and the stored application.
    /// </summary>
    public class ApplicationCreateSaga : ISaga
    {
    }
}
