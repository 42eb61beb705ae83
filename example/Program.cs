/*
 * Chooses where to read printing settings from the command line and prints each property that
 * carries PolicySettingAttribute as "name = value". With no argument it uses the shared Settings
 * instance, an integer names a session by id, and a GUID names it by key. Any other input prints
 * usage and exits with 1.
 */
using System;
using System.Reflection;
using Obrotro.GroupPolicy.Accessors;

namespace Obrotro.ICA.Example
{
    /// <summary>
    /// Prints the printing settings of this machine, or of the session that the argument names
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            PrintingSettingsAccessors settings;
            int sessionId;
            Guid sessionKey;
            // An argument that parses as an integer is taken as a session id before the GUID parse
            // is tried.
            if (args.Length == 0)
            {
                PrintingSettingsAccessors.Initialize();
                settings = PrintingSettingsAccessors.Settings;
            }
            else if (args.Length == 1 && int.TryParse(args[0], out sessionId))
                settings = new PrintingSettingsAccessors(sessionId);
            else if (args.Length == 1 && Guid.TryParse(args[0], out sessionKey))
                settings = new PrintingSettingsAccessors(sessionKey);
            else
            {
                Console.Error.WriteLine("usage: Example.exe [sessionId|sessionKey]");
                return 1;
            }
            foreach (PropertyInfo property in typeof(PrintingSettingsAccessors).GetProperties())
            {
                // Properties without the attribute are skipped, so only declared policy settings
                // are printed.
                if (property.GetCustomAttribute<PolicySettingAttribute>() != null)
                    Console.WriteLine(property.Name + " = " + property.GetValue(settings));
            }
            return 0;
        }
    }
}
