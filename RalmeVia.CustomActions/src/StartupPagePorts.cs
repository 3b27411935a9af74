/*
 * Rewrites a file in place, replacing every $$SERVERPORT$$ token with the given port text; a file
 * without the token is written back unchanged.
 */
using System.IO;

namespace RalmeVia.CustomActions
{
    public static class StartupPagePorts
    {
        public static void Set(string pathToStartupPage, string serverPort)
        {
            var content = File.ReadAllText(pathToStartupPage);

            content = content.Replace("$$SERVERPORT$$", serverPort);

            File.WriteAllText(pathToStartupPage, content);
        }
    }
}
