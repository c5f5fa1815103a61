/*
 * Loads one MSBuild project file into an evaluation Project and then settles its Configuration and
 * Platform properties. load_ uses the project collection of SolutionManager's solution when one is
 * present, and the global collection otherwise. When loading throws InvalidProjectFileException
 * with code MSB4019 or MSB4132, load_ calls itself with the next tools version from
 * fallbackToolsVersion until that chain yields FAIL. After a load, setConfig applies
 * SABuildManager's requested values and verifyConfig corrects them against the project's
 * conditioned values.
 */
using Microsoft.Build.Evaluation;
using IBM.StaticAnalyzer.DiscoveryBase;
using IBM.StaticAnalyzer.DotNetDiscovery.Managers;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using Microsoft.Build.Exceptions;
using System.IO;
using System.Linq;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Loaders
{
    /// <summary>
    /// Load single project 
    /// </summary>
    class ProjectLoader : ILoader
    {
        /// <summary>
        /// Sentinel returned by fallbackToolsVersion when no tools versions remain; load_ stops
        /// recursing when it receives it.
        /// </summary>
        private const string FAIL = "fail";
        private string m_project_file;
        private Project m_project;

        public ProjectLoader(string project)
        {
            m_project_file = project;
        }

        /// <summary>
        /// load project without tools version
        /// </summary>
        public void load()
        {
            // Starting with null lets MSBuild choose the tools version; load_ only logs its
            // errors, so this null check is the only failure signal the caller gets.
            load_(null);
            if (m_project == null)
            {
                throw new StaticAnalyzerException(Messages.GetString("project.load.failed"));
            }
        }

        /// <summary>
        /// return the loaded project
        /// </summary>
        /// <returns>the loaded project</returns>
        public Project getProject()
        {
            if (m_project == null)
            {
                // load throws StaticAnalyzerException if the project is still missing, so callers
                // either get a non-null project or an exception.
                load();
            }
            return m_project;
        }

        /// <summary>
        /// apply the requested configuration and platform to the project
        /// </summary>
        private void setConfig()
        {
            if (SABuildManager.Instance.Config != null && SABuildManager.Instance.Platform != null)
            {
                m_project.SetProperty(DotNetDiscoveryConstants.CONFIGURATION, SABuildManager.Instance.Config);

                // The platform is set only when it exactly matches one of the comma-separated
                // available-platforms entries and is not AnyCPU; e.g. with "x86,x64", x64 is
                // applied but AnyCPU leaves the project's own platform.
                if (m_project.GetPropertyValue(DotNetDiscoveryConstants.AVAILABLEPLATFORMS).Split(',').Contains(SABuildManager.Instance.Platform)
                    && !SABuildManager.Instance.Platform.Equals(DotNetDiscoveryConstants.ANYCPU))
                {
                    m_project.SetProperty(DotNetDiscoveryConstants.PLATFORM, SABuildManager.Instance.Platform);
                }

                // Re-evaluates so that values depending on the new configuration and platform are
                // current before verifyConfig reads them.
                m_project.ReevaluateIfNecessary();
            }

            verifyConfig(m_project.GetPropertyValue(DotNetDiscoveryConstants.CONFIGURATION), m_project.GetPropertyValue(DotNetDiscoveryConstants.PLATFORM));
        }

        /// <summary>
        /// Verify conditioned configuration and platform list
        /// if the assigned configruation and platform is not in the provided list, an assumption will be 
        /// made by choosing the first element in the list.
        /// </summary>
        private void verifyConfig(string currentConfig,string currentPlatform)
        {
            // ConditionedProperties maps each property name to the values it is compared against
            // in the project's conditions.
            var items = m_project.ConditionedProperties;
            if (m_project.ConditionedProperties.ContainsKey(DotNetDiscoveryConstants.CONFIGURATION))
            {
                var configurations = items[DotNetDiscoveryConstants.CONFIGURATION];
                // An empty list means no condition tests the property, so the current value is
                // kept; e.g. with Debug and Release listed, a current Staging becomes Debug and a
                // warning names both.
                if (configurations.Count > 0 && !configurations.Contains(currentConfig))
                {
                    m_project.SetProperty(DotNetDiscoveryConstants.CONFIGURATION,configurations[0]);
                    LogManager.Instance.log(new Message(MessageType.WARNING, Messages.GetString("project.configuration.changed", currentConfig,m_project.GetPropertyValue(DotNetDiscoveryConstants.PROJECT_NAME),m_project.GetPropertyValue(DotNetDiscoveryConstants.CONFIGURATION))));
                }
            }

            if (m_project.ConditionedProperties.ContainsKey(DotNetDiscoveryConstants.PLATFORM))
            {
                var platforms = items[DotNetDiscoveryConstants.PLATFORM];
                 // Same rule as for configuration: an unlisted current platform is replaced by the
                 // first conditioned one.
                 if (platforms.Count > 0 && !platforms.Contains(currentPlatform))
                 {
                    m_project.SetProperty(DotNetDiscoveryConstants.PLATFORM, platforms[0]);
                    LogManager.Instance.log(new Message(MessageType.WARNING, Messages.GetString("project.platform.changed",currentPlatform ,m_project.GetPropertyValue(DotNetDiscoveryConstants.PROJECT_NAME), m_project.GetPropertyValue(DotNetDiscoveryConstants.PLATFORM))));
                 }
            }
        }

        /// <summary>
        /// Load project with given toolsversion.
        /// some project dont have toolsversion, 
        /// all case the toolsVersoin is null then. tools version will be loaded from project.
        /// If loading some project fail, it will try to use other tools version.
        /// </summary>
        private void load_(string toolsVersion)
        {
            // Ends the recursive retry chain and leaves m_project unchanged.
            if (toolsVersion != null && toolsVersion.Equals(FAIL))
            {
                return;
            }
            try
            {
                SolutionManager manager = SolutionManager.Instance;
                Project solution = manager.Solution;

                //load project
                if (solution != null)
                {
                    try
                    {
                        m_project = solution.ProjectCollection.LoadProject(m_project_file, toolsVersion);
                    }
                    catch (InvalidProjectFileException e)
                    {
                        // With an explicit tools version the load is tried again with VSToolsPath
                        // and the solution tools and cache versions set to that version; e.g. 14.0
                        // gives the solution's extensions path plus \Microsoft\VisualStudio\v14.0.
                        // If this second load fails, the outer catch handles it.
                        if (toolsVersion != null)
                        {
                            var globalProperties = new System.Collections.Generic.Dictionary<string, string>();
                            var vsToolsPath = solution.GetPropertyValue(DotNetDiscoveryConstants.MSBUILD_EXTENSIONS_PATH) + "\\Microsoft\\VisualStudio\\v" + toolsVersion;
                            globalProperties.Add(DotNetDiscoveryConstants.VS_TOOLS_PATH, vsToolsPath);
                            globalProperties.Add(DotNetDiscoveryConstants.SOLUTION_PROJECT_TOOLS_VERSION, toolsVersion);
                            globalProperties.Add(DotNetDiscoveryConstants.SOLUTION_PROJECT_CACHE_VERSION, toolsVersion);
                            m_project = solution.ProjectCollection.LoadProject(m_project_file, globalProperties, toolsVersion);
                        }
                        else
                        {
                            // With no explicit version the error goes to the outer catch, which
                            // may start the fallback chain.
                            throw e;
                        }
                    }
                }
                else
                {
                    // With no solution loaded, the project goes into the global collection
                    // instead, and that choice is logged.
                    LogManager.Instance.log(new Message(MessageType.INFO, Messages.GetString("solution.project.load.failed", m_project_file)));
                    m_project = ProjectCollection.GlobalProjectCollection.LoadProject(m_project_file, toolsVersion);
                }

                // Runs after both load paths, so the configuration and platform logged below are
                // the final ones.
                setConfig();

                var configuration = m_project.GetPropertyValue(DotNetDiscoveryConstants.CONFIGURATION);
                var platform = m_project.GetPropertyValue(DotNetDiscoveryConstants.PLATFORM);

                LogManager.Instance.log(new Message(MessageType.INFO, Messages.GetString("configuration.platform.used", configuration, platform)));
                LogManager.Instance.log(new Message(MessageType.INFO, Messages.GetString("project.load.success", m_project_file)));
            }
            catch (InvalidProjectFileException e)
            {
                // Only these two error codes cause a retry with the next tools version; any other
                // invalid-project error is logged and loading stops.
                if (e.ErrorCode.Equals("MSB4019") || e.ErrorCode.Equals("MSB4132"))
                {
                    LogManager.Instance.log(new Message(MessageType.INFO, Messages.GetString("project.load.retry", m_project_file, e.Message)));
                    // Each retry moves one step along the fallback chain, so the recursion depth
                    // is bounded.
                    load_(fallbackToolsVersion(toolsVersion));
                }
                else
                {
                    LogManager.Instance.log(new Message(MessageType.ERROR, Messages.GetString("project.load.error", m_project_file)), e);
                }
            }
            catch (IOException e)
            {
                // File access errors are logged without a retry.
                LogManager.Instance.log(new Message(MessageType.ERROR, Messages.GetString("project.load.error", m_project_file)), e);
            }
        }

        /// <summary>
        /// assume a toolsversion if the projcet is loaded with an unrecognized version
        /// </summary>
        /// <param name="current_version">current version</param>
        /// <returns>new version picked</returns>
        private string fallbackToolsVersion(string current_version)
        {
            // Steps through a fixed order; e.g. null gives Current, Current gives 4.0, and 17.0
            // gives 18.0.
            switch (current_version)
            {
                case null:
                    return "Current";
                case "Current":
                    return "4.0";
                case "4.0":
                    return "12.0";
                case "12.0":
                    return "14.0";
                case "14.0":
                    return "15.0";
                case "15.0":
                    return "16.0";
                case "16.0":
                    return "17.0";
                case "17.0":
                    return "18.0";
            }
            // 18.0 and any version not listed map to FAIL, which stops load_.
            return FAIL;
        }

    }
}
