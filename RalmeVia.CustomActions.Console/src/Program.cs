/*
 * Runs one action chosen by the first argument, passes the remaining arguments to it as strings,
 * and uses the result as the process exit code. Only FreePort and GetAppSettings return their
 * helper's value; every other path ends with 0.
 */
using System;
using System.Windows.Forms;

namespace RalmeVia.CustomActions.Console
{
    class Program
    {
        static int Main(string[] args)
        {
            try
            {
                switch (args[0])
                {
                    case "FreePort":
                        // A non-numeric second argument makes Convert.ToInt32 throw a
                        // FormatException, which is caught below and reported in the error dialog.
                        return FreePort.Get(Convert.ToInt32(args[1]));
                    case "EditAppSettings":
                        EditAppSettings.Set(args[1], args[2], args[3]);
                        break;
                    case "GetAppSettings":
                        return GetAppSettings.Get(args[1], args[2]);
                    case "ConnectionString":
                        ConnectionString.Set(args[1], args[2], args[3]);
                        break;
                    case "UninstallLicense":
                        UninstallLicense.Do(args[1]);
                        break;
                    case "Variables":
                        // Any second argument other than "Add", such as "Remove" or "x", takes the
                        // Remove branch.
                        if (args[1] == "Add") Variables.Add();
                        else Variables.Remove();
                        break;
                    case "StartupPagePorts":
                        StartupPagePorts.Set(args[1], args[2]);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the uninstall action can silence its error dialog, and only when a third
                // argument equal to "Silent" is given, as in "UninstallLicense a Silent".
                if (args[0] == "UninstallLicense" && args.Length == 3 && args[2] == "Silent")
                    return 0;
                MessageBox.Show(string.Format("An error has ocurred while performing action: {0}\r\nThe error was: {1}", args[0], ex.Message), "An error has ocurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Void actions, unrecognised action names and reported errors all exit with 0.
            return 0;
        }
    }
}
