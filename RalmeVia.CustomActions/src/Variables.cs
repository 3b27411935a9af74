/*
 * Sets or clears three machine-level environment variables holding an API key, a client id and a
 * client secret; Add writes fixed values and Remove clears the same three names.
 */
using System;

namespace RalmeVia.CustomActions
{
    public static class Variables
    {
        public static void Add()
        {
            // The Machine target stores system-wide variables that later processes see; this
            // process's own environment is not changed.
            Environment.SetEnvironmentVariable("GOOGLE_API_KEY", "YOUR_GOOGLE_API_KEY", EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable("GOOGLE_DEFAULT_CLIENT_ID", "YOUR_GOOGLE_CLIENT_ID", EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable("GOOGLE_DEFAULT_CLIENT_SECRET", "YOUR_GOOGLE_CLIENT_SECRET", EnvironmentVariableTarget.Machine);
        }

        public static void Remove()
        {
            Environment.SetEnvironmentVariable("GOOGLE_API_KEY", "", EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable("GOOGLE_DEFAULT_CLIENT_ID", "", EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable("GOOGLE_DEFAULT_CLIENT_SECRET", "", EnvironmentVariableTarget.Machine);
        }
    }
}
