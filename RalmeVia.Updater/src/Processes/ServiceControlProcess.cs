/*
 * Static helpers that stop or start a Windows service by name, waiting up to three minutes for the
 * target state. They report the result as an outcome instead of throwing, and PatchProcess uses
 * StopService before staging files.
 */
using System;
using System.ServiceProcess;
using Ether.Outcomes;
using Ether.Outcomes.Builder;

namespace RalmeVia.Updater.Processes
{
    public class ServiceControlProcess
    {
        public static IOutcome StopService(string serviceName)
        {
            var service = new ServiceController(serviceName);

            try
            {
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    return Outcomes.Success();
                }

                // A timeout in WaitForStatus throws and is reported as a failure like any other
                // error.
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(3));

                return Outcomes.Success();
            }
            catch (Exception e)
            {
                return Outcomes.Failure().WithMessage("Unable to stop service {0}.", serviceName).WithMessage(e.Message);
            }
        }

        /// <summary>
        /// A service already running or still starting counts as success without waiting. So does
        /// an error whose inner message says an instance is already running.
        /// </summary>
        public static IOutcome StartService(string serviceName)
        {
            var service = new ServiceController(serviceName);

            try
            {
                service.Refresh();

                if (service.Status == ServiceControllerStatus.StartPending || service.Status == ServiceControllerStatus.Running)
                {
                    return Outcomes.Success();
                }
                
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(3));

                return Outcomes.Success();
            }
            catch (Exception e)
            {
                if (e.InnerException?.Message != null && e.InnerException.Message.Contains("An instance of the service is already running"))
                {
                    return Outcomes.Success();
                }

                return Outcomes.Failure().WithMessage("Unable to start service {0}.", serviceName).WithMessage(e.Message);
            }
        }
    }
}
