/*
 * Closes every running process named prpaybrowser so a patch can be applied. CloseAllPRPayBrowsers
 * walks the matching processes and passes each one to KillProcess, which makes up to five
 * attempts. If a process still cannot be killed, the loop stops there and the exception message
 * becomes a failed outcome; any remaining processes are not touched.
 */
using Ether.Outcomes;
using NLog;
using System;
using System.Diagnostics;

namespace RalmeVia.Updater.Processes
{
    public class AppUtilityProcesses
    {
        private readonly ILogger _logger;

        public AppUtilityProcesses(ILogger logger)
        {
            _logger = logger;
        }

        public IOutcome CloseAllPRPayBrowsers()
        {
            var processes = Process.GetProcessesByName("prpaybrowser");

            foreach (var process in processes)
            {
                try
                {
                    KillProcess(process);
                }
                catch (Exception ex)
                {
                    return Outcomes.Failure().WithMessage(ex.Message);
                }
            }

            return Outcomes.Success();
        }

        private void KillProcess(Process process)
        {
            Exception lastException = null;

            // Up to five attempts, and each one waits up to 15 seconds for the process to exit.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(15000);
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    // A Win32Exception is logged and then treated as success: control falls
                    // through to the return below.
                    _logger.Warn($"Killng Process {process.ProcessName} threw `{ex.Message}` exception. It was probably closing. Assuming killed.");
                }
                catch (Exception ex)
                {
                    _logger.Warn($"Unable to Kill Process {process.ProcessName}. Reason: {ex.Message} - Will retry.");
                    lastException = ex;
                    // continue skips the return, so another attempt is made. After the fifth
                    // failure, the last exception is rethrown to CloseAllPRPayBrowsers.
                    continue;
                }

                return; // We are successful, get out of here.
            }

            _logger.Error(lastException, $"Unable to Kill Process {process.ProcessName}, even after several retries. ¯\\_(-_-)_/¯");
            throw lastException;
        }
    }
}
