/*
 * Answers IProjectProvider queries for one MSBuild project, mostly by reading evaluated properties
 * and items from the Project loaded in the constructor. getOutput drives SABuildManager: .NET Core
 * projects are published into a folder named after the project under PrecompileDir, and other
 * projects are built and, if they are web apps, precompiled there. getReferences resolves
 * references on a separate project instance and asks a new provider for the output of each project
 * reference, so referenced projects are built too.
 */
using IBM.StaticAnalyzer.DotNetDiscovery.Loaders;
using IBM.StaticAnalyzer.DotNetDiscovery.Managers;
using Microsoft.Build.Evaluation;
using System.Collections.Generic;
using System.IO;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetDiscoveryConstants;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetUtils;
using IBM.StaticAnalyzer.DiscoveryBase;
using System;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Providers {

  /// <summary>
  /// Implementation of IProjectProvider using MSBuild APIs
  /// </summary>
  internal class MSBuildProjectProvider : IProjectProvider {
    private Project m_project;

    #region Public Methods

    public MSBuildProjectProvider(string project) {
      m_project = new ProjectLoader(project).getProject();
    }

    string IProjectProvider.getName() {
      return getName_();
    }

    string IProjectProvider.getOutput() {
      string output = string.Empty;

      if (isDotNetCore()) {
        string publish_dir = Path.Combine(SABuildManager.Instance.PrecompileDir, getName_());
        SABuildManager.Instance.publishCoreApp(m_project, publish_dir);

        // A wwwroot folder or a web.config file marks web output, and the first *.deps.json file
        // found is returned instead of an assembly. If there is none, output stays empty.
        if (Directory.Exists(Path.Combine(publish_dir, "wwwroot")) || File.Exists(Path.Combine(publish_dir, "web.config"))) {
          var deps_json_list = Directory.GetFiles(publish_dir, "*.deps.json");
          if (deps_json_list != null && deps_json_list.Length > 0) {
            output = deps_json_list[0];
          }
        } else {
          // For example, a PrecompileDir of C:\Temp\, a project named App and a TargetFileName of
          // App.dll give C:\Temp\App\App.dll, later returned as C:/Temp/App/App.dll.
          output = Path.Combine(publish_dir, getProperty(TARGET_FILE_NAME));
        }
      } else {        
        // The reevaluation makes the full debug-type setting visible to the build that follows.
        m_project.SetProperty(DEBUG_TYPE, "full");
        m_project.ReevaluateIfNecessary();
        SABuildManager.Instance.buildProject(m_project);
        // The results of buildProject and precompileWebSite are not checked, so the bin path under
        // PrecompileDir/<name> is returned either way.
        if (isWebApp() && SABuildManager.Instance.ShouldPrecompile) {          
          string src_dir = getProperty(PROJECT_DIR);
          output = Path.Combine(SABuildManager.Instance.PrecompileDir, getName_());
          SABuildManager.Instance.precompileWebSite(src_dir, output, m_project);          
          output = Path.Combine(output, BIN);
        } else {
          output = getProperty(TARGET_PATH);          
        }
      }

      return output.Replace(BACKSLASH, FWDSLASH);
    }

    string IProjectProvider.getProjectFile() {
      return getProperty(PROJECT_PATH);
    }

    string IProjectProvider.getFrameworkVersion() {
      return getProperty(TARGET_FRAMEWORK_VERSION);
    }

    List<string> IProjectProvider.getReferences() {
      List<string> reference_list = new List<string>();
      var project_instance = m_project.CreateProjectInstance();
      // These properties are set on the copy made by CreateProjectInstance, not on m_project.
      // BuildProjectReferences follows ShouldBuild, written as "True" or "False".
      project_instance.SetProperty(CONTINUE_ON_ERROR, "true");
      project_instance.SetProperty("BuildProjectReferences", SABuildManager.Instance.ShouldBuild.ToString());
      // With an empty logger set, messages from this resolution build never reach the discovery
      // log.
      project_instance.Build(RESOLVE_REFERENCES, new HashSet<Microsoft.Build.Framework.ILogger>());

      foreach (var item in project_instance.GetItems(REFERENCE_PATH)) {
        reference_list.Add(item.EvaluatedInclude.Replace(BACKSLASH, FWDSLASH));
      }

      string project_dir = getProperty(PROJECT_PATH);
      project_dir = Directory.GetParent(project_dir).FullName;
      foreach (var item in project_instance.GetItems(PROJECT_REFERENCE)) {
        string project_path = item.EvaluatedInclude;
        // Relative reference paths are resolved against the directory that holds this project
        // file.
        if (!Path.IsPathRooted(project_path)) {
          project_path = Path.Combine(project_dir, project_path);
        }
        // The getOutput call of the referenced provider may build, publish or precompile that
        // project.
        IProjectProvider project_provider = new MSBuildProjectProvider(project_path);
        reference_list.Add(project_provider.getOutput());
      }

      return reference_list;
    }

    string IProjectProvider.getSources() {
      return getItems(COMPILE);
    }

    string IProjectProvider.getPlatform() {
      return getProperty(PLATFORM);
    }

    string IProjectProvider.getConfiguration() {
      return getProperty(CONFIGURATION);
    }

    bool IProjectProvider.isValidProject() {
      return m_project != null;
    }

    string IProjectProvider.getOutputAssembly() {
      return getProperty(TARGET_PATH);
    }

    string IProjectProvider.getAllPlatforms() {
      string platforms = string.Empty;

      // ConditionedProperties lists the values that Platform is compared against in project
      // conditions, which yields every declared platform without evaluating each one.
      if (m_project.ConditionedProperties.ContainsKey(PLATFORM)) {
        platforms = convertToString(m_project.ConditionedProperties[PLATFORM]);
      }

      // A trailing SPLITTER left by the join is cut off. Substring removes exactly one character.
      if (platforms.Length > 0 && platforms.EndsWith(SPLITTER)) {
        platforms = platforms.Substring(0, platforms.Length - 1);
      }
      return platforms;
    }

    string IProjectProvider.getAllConfigurations() {
      string configs = string.Empty;

      if (m_project.ConditionedProperties.ContainsKey(CONFIGURATION)) {
        configs = convertToString(m_project.ConditionedProperties[CONFIGURATION]);
      }

      if (configs.Length > 0 && configs.EndsWith(SPLITTER)) {
        configs = configs.Substring(0, configs.Length - 1);
      }
      return configs;
    }

    #endregion Public Methods

    #region Protected Methods

    protected Project getProject() {
      return m_project;
    }

    protected string getProperty(string property) {
      return m_project.GetPropertyValue(property);
    }

    protected string getItems(string type) {
      List<string> item_list = new List<string>();

      foreach (var item in m_project.GetItems(type)) {
        item_list.Add(item.EvaluatedInclude.Replace(BACKSLASH, FWDSLASH));
      }

      return convertToString(item_list);
    }

    #endregion Protected Methods

    #region Private Methods

    private string getName_() {
      return getProperty(PROJECT_NAME);
    }

    /// <summary>
    /// A Core project counts as a web app when any ProjectCapability item contains the ASP_NET_CORE
    /// or WEB text. Other projects count as web apps when their project type GUIDs include
    /// WEB_APP_GUID.
    /// </summary>
    private bool isWebApp() {
      if (isDotNetCore()) {
        foreach (var item in m_project.GetItems(PROJECT_CAPABILITY)) {
          if (item.EvaluatedInclude.Contains(ASP_NET_CORE) || item.EvaluatedInclude.Contains(WEB)) {
            return true;
          }
        }
        return false;
      } else {
        return getProperty(PROJECT_TYPE_GUIDS).Contains(WEB_APP_GUID);
      }
    }

    /// <summary>
    /// The comparison is exact and case-sensitive. A missing identifier evaluates to an empty
    /// string, so that project counts as not Core.
    /// </summary>
    private bool isDotNetCore() {
      return getProperty(TARGET_FRAMEWORK_IDENTIFIER).Equals(DOTNET_CORE_APP);
    }

    #endregion Private Methods
  }
}
