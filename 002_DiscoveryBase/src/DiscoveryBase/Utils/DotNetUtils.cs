/*
 * Static helpers. They join the lists the readers produce into delimited strings. They also look
 * up the install, logs and source-data directories and the debug options from environment
 * variables, falling back to paths derived from the entry assembly. Unset variables become empty
 * strings rather than null. One more helper checks this assembly's company attribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public class DotNetUtils
    {
        public static string convertToString(List<string> list)
        {
            return convertToDelimitedString(list, DotNetDiscoveryConstants.SPLITTER);
        }

        public static string convertToSpaceDelimitedString(List<string> list)
        {
            return convertToDelimitedString(list, SPACE);
        }

        /// <summary>
        /// Each non-empty item is followed by the delimiter, so ["a", "", null, "b"] gives "a;b;",
        /// and an empty or all-empty list gives an empty string.
        /// </summary>
        public static string convertToDelimitedString(List<string> list, string delimiter)
        {
            string str = string.Empty;

            foreach (string item in list)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    str += item + delimiter;
                }
            }

            return str;
        }

        public static string getInstallDir()
        {
            //Get install directory from VAR
            string installdir = Environment.GetEnvironmentVariable(ELNOLIN_INSTALL_DIR);
            if(installdir == null)
            {
                //Go two levels up from the entry assembly
                try
                {
                    // The first GetParent gives the directory holding the entry assembly, and the
                    // second gives that directory's parent: C:\app\bin\tool.exe becomes C:\app. A
                    // null entry assembly or a root path makes this throw, and the catch leaves an
                    // empty string.
                    installdir = Directory.GetParent(Assembly.GetEntryAssembly().Location).FullName;
                    installdir = Directory.GetParent(installdir).FullName;
                }
                catch (Exception)
                {
                    installdir = string.Empty;
                }
            }
            return installdir;
        }

        public static string getLogsDir()
        {
            string path = getSourceDataDir();
            // The source-data directory is used only when it is set and exists; otherwise logs go
            // under the install directory, and an empty install directory gives the relative path
            // logs.
            if (path == string.Empty || !Directory.Exists(path))
            {
                return Path.Combine(getInstallDir(), LOGS);
            }
            else
            {
                return Path.Combine(path, LOGS);
            }
        }

        public static bool isDebug()
        {
            // A substring test, so the debug flag is found anywhere in the options string.
            return getElnoLinOpts().Contains(DEBUG_OPT);
        }

        public static string getElnoLinOpts()
        {
            string opts = Environment.GetEnvironmentVariable(ELNOLIN_OPTS);
            if (opts != null)
            {
                return opts;
            }
            return string.Empty;
        }

        public static string getSourceDataDir()
        {
            string path = Environment.GetEnvironmentVariable(SOURCE_DATA_DIR);
            if (path != null)
            {
                return path;
            }

            return string.Empty;
        }

        public static bool isALDADEX()
        {
            try
            {
                // With no company attribute the as-cast yields null and the dereference throws,
                // which the catch turns into false; the comparison itself is exact and
                // case-sensitive.
                AssemblyCompanyAttribute company = typeof(DotNetUtils).Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false).FirstOrDefault() as AssemblyCompanyAttribute;
                return company.Company.Equals("ALDADEX");
            }
            catch (NullReferenceException e)
            {
                return false;
            }
        }

        private static string ELNOLIN_INSTALL_DIR = "ELNOLIN_INSTALL_DIR";
        private static string ELNOLIN_OPTS = "ELNOLIN_OPTS";
        private static string SOURCE_DATA_DIR = "SOURCE_DATA_DIR";
        private static string DEBUG_OPT = "-DDEBUG";
        private static string LOGS = "logs";
        private static string SPACE = " ";
    }
}
