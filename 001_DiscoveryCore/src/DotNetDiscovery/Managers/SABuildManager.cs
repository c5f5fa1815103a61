using IBM.StaticAnalyzer.DotNetDiscovery.Logging;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Exceptions;
using Microsoft.Build.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Compilation;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetDiscoveryConstants;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetUtils;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Managers {

  /// <summary>
  /// This is a singleton class which manages the build of C#/VB projects.
  /// Assembly only provider will invoke this class to precompile the relevant
  /// web projects and/or build a particular project during discovery.
  /// </summary>
  public class SABuildManager {

    /// <summary>
    /// Starting point of the VisualStudioVersion search in findValidVSVersion. It must also be a
    /// case in getFallBackVersion, or the search stops after one try.
    /// </summary>
    private const string LATEST_VERSION = "18.0";
    private string m_precompile_dir;

    #region Constructor

    private SABuildManager() {
      ShouldPrecompile = true;
      ShouldBuild = true;
    }

    #endregion Constructor

    #region Public

    /// <summary>
    /// Singleton instance
    /// </summary>
    /// <returns></returns>
    public static SABuildManager Instance {
      // Double-checked locking. m_instance is volatile so that a thread reading it outside the
      // lock cannot see a partly built instance.
      get {
        if (m_instance == null) {
          lock (m_lock) {
            if (m_instance == null) {
              m_instance = new SABuildManager();
            }
          }
        }
        return m_instance;
      }
    }

    /// <summary>
    /// Directory where temporary output will be loaded.
    /// Defaults to system temp dir
    /// </summary>
    public string PrecompileDir {
      get {
        // A null directory falls back to the system temp path each time it is read.
        return m_precompile_dir != null ? m_precompile_dir : Path.GetTempPath();
      }
      set {
        m_precompile_dir = value;
      }
    }

    /// <summary>
    /// Flag to check if a website should be precompiled
    /// </summary>
    public bool ShouldPrecompile {
      get; set;
    }

    /// <summary>
    /// Flag to check if a project should be built
    /// </summary>
    public bool ShouldBuild {
      get; set;
    }

    /// <summary>
    /// Expects "Config|Platform" and splits at the first pipe only, dropping empty parts and
    /// removing every caret from the configuration. "Release^|x64" gives Release and x64; "A|B|C"
    /// gives A and B|C. A value without two parts, such as "|x64", leaves both unset.
    /// </summary>
    public void setBuildConfig(string configuration) {
      if (configuration != null) {
        string[] bc = { PIPE };
        string[] bclist = configuration.Split(bc, 2, StringSplitOptions.RemoveEmptyEntries);
        if (bclist.Length == 2) {
          m_config = bclist[0].Contains("^") ? bclist[0].Replace("^",string.Empty)  : bclist[0];
          m_platform = bclist[1];
        }
      }
    }

    /// <summary>
    /// Config selected to be build during discover.
    /// Returns null when not specified.
    /// </summary>
    public string Config {
      get {
        return m_config;
      }
    }

    /// <summary>
    /// Platform selected to be build during discover.
    /// Returns null when not specified.
    /// </summary>
    public string Platform {
      get {
        return m_platform;
      }
    }


    /// <summary>
    /// Build a project
    /// </summary>
    /// <returns>true if the project can be built false otherwise</returns>
    public bool buildProject(Project project) {
      // With building turned off, this reports success without touching the project.
      return ShouldBuild ? buildProject(project, null) : true;
    }

    /// <summary>
    /// Build a project to a target
    /// </summary>
    /// <returns>true if the project can be built false otherwise</returns>
    public bool buildProject(Project project, string target) {
      //not a global property but needed to correctly compile razors
      project.SetProperty("AlwaysCompileMarkupFilesInSeparateDomain", "false");
      // The markup property set above stays on the project even when ShouldBuild is false and no
      // build runs.
      List<ILogger> loggers = new List<ILogger>();
      loggers.Add(new BuildLogger());
      return ShouldBuild ? project.Build(target, loggers) : true;
    }

    /// <summary>
    /// Precompile an ASP .NET web app.
    /// </summary>
    /// <param name="sourceDir">pointing to the directory where this http application resides</param>
    /// <param name="targetDir">to which the application should be precompiled (can be null to write assemblies to bin directory)</param>
    /// <returns>True if the build worked false otherwise</returns>
    public bool precompileWebSite(string sourceDir, string targetDir, Project project = null) {
      if (!ShouldPrecompile) {
        //If we don't want to precompile then just return true
        return true;
      }

      //delete the target directory
      if (Directory.Exists(targetDir)) {
        // targetDir is deleted recursively first, so its contents are lost even if publishing or
        // precompiling then fails.
        Directory.Delete(targetDir, true);
      }

      // The publish folder is a sibling of targetDir; for example, C:\tmp\site\out publishes to
      // C:\tmp\site\pub.
      string publish_dir = Directory.GetParent(targetDir).FullName;
      publish_dir = Path.Combine(publish_dir, PUBLISH_DIR);
      // When publishing succeeds, the published output is precompiled instead of the original
      // source.
      if (project != null && publishSite(project, publish_dir)) {
        sourceDir = publish_dir;
      }

      ClientBuildManagerParameter client_build_parameter = new ClientBuildManagerParameter();
      client_build_parameter.PrecompilationFlags = PrecompilationFlags.OverwriteTarget |
                                               PrecompilationFlags.ForceDebug | PrecompilationFlags.Clean |
                                               PrecompilationFlags.IgnoreBadImageFormatException;

      // Created outside the try, so an exception from the constructor is not caught here. Once
      // created, the manager is always unloaded by the finally block.
      ClientBuildManager build_manager_precompile = new ClientBuildManager("/precompile", sourceDir, targetDir, client_build_parameter);
      try {
        LogManager.Instance.log(new Message(MessageType.INFO, Messages.GetString("precompile.website", sourceDir)));
        build_manager_precompile.PrecompileApplication(new PrecompileCallBack(), true);
      } catch (Exception exception) {
        LogManager.Instance.log(new Message(MessageType.ERROR, Messages.GetString("precompile.failed")), exception);
        return false;
      } finally {
        build_manager_precompile.Unload();
      }

      LogManager.Instance.log(new Message(MessageType.INFO, Messages.GetString("precompile.success", targetDir)));
      return true;
    }

    /// <summary>
    /// Publish a .NET Core app
    /// </summary>
    /// <param name="project">for this app</param>
    /// <param name="dir">Where the app will be published</param>
    /// <returns>True if the build worked false otherwise</returns>
    public bool publishCoreApp(Project project, string dir) {
      if (!ShouldBuild) {
        return true;
      }

      // dir is emptied first; DeleteExistingFiles below asks the same of the publish.
      if (Directory.Exists(dir)) {        
        Directory.Delete(dir, true);
      }

      project.SetProperty(TARGET_LATEST_RUNTIME, "true");
      project.SetProperty("AlwaysCompileMarkupFilesInSeparateDomain", "false");
      project.SetProperty(DELETE_EXISTING_FILES, "true");
      project.SetProperty(DEBUG_TYPE, "full");
      project.SetProperty(RAZOR_COMPILE_ON_PUBLISH, "true");
      project.SetProperty(PUBLISH_Dir, dir);
      project.SetProperty(RESTORE_NO_CACHE, "true");
      project.SetProperty(RESTORE_RECURSIVE, "true");
      project.SetProperty(COPY_LOCAL_ASSEMBLIES, "true");
      // Only a PlatformTarget of exactly x86 gets win-x86. AnyCPU, x64 or an empty value all
      // publish for win-x64.
      if ("x86".Equals(project.GetPropertyValue("PlatformTarget"))) {
        project.SetProperty(RUNTIME_IDENTIFIER, "win-x86");
      } else {
        project.SetProperty(RUNTIME_IDENTIFIER, WIN_X64);
      }
      project.SetProperty("ValidateExecutableReferencesMatchSelfContained", "false");
      project.SetProperty(CONTINUE_ON_ERROR, "true");
      // Reevaluate so that Restore and Publish see the properties set above.
      project.ReevaluateIfNecessary();
      // Restore runs first so that Publish sees the restored packages. Its result is not returned;
      // only Publish's result is.
      buildProject(project, RESTORE);

      return buildProject(project, PUBLISH);
    }

    #endregion Public

    #region private

    /// <summary>
    /// Publish the site
    /// </summary>
    /// <param name="project">which needs to be published</param>
    /// <param name="dir">Where the project will be published</param>
    /// <returns></returns>
    private bool publishSite(Project project, string dir) {
      if (!ShouldPrecompile) {
        // if we should not precompile then just return true
        return true;
      }
      project.SetProperty(DELETE_EXISTING_FILES, "True");
      project.SetProperty(EXCLUDE_APP_DATA, "False");
      project.SetProperty(WEB_PUBLISH_METHOD, "FileSystem");
      project.SetProperty(PUBLISH_URL, dir);
      project.ReevaluateIfNecessary();

      // A VisualStudioVersion that brings in WebPublish is searched for only when the current
      // evaluation lacks the target. Publishing is attempted even if none is found, and the last
      // version tried stays set.
      if (!project.Targets.Keys.Contains(WEB_PUBLISH)) {
        findValidVSVersion(project, LATEST_VERSION);
      }

      return buildProject(project, WEB_PUBLISH);
    }

    /// <summary>
    /// Tries 18.0, 17.0, 16.0, 15.0, 14.0, 12.0 and 4.0 in turn until WebPublish appears; a null
    /// version ends the search.
    /// </summary>
    private void findValidVSVersion(Project project, string version) {
      if (version == null) {
        //No more falling back after Visual 2010
        return;
      }
      project.SetProperty(VS_VERSION, version);
      try {
        project.ReevaluateIfNecessary();
      } catch (InvalidProjectFileException) {
        //Ignore for now. We will fallback and try again below
      }
      if (!project.Targets.Keys.Contains(WEB_PUBLISH)) {
        //Try the fallback
        findValidVSVersion(project, getFallBackVersion(version));
      }
    }

    /// <summary>
    /// Steps down one version. 4.0 and any unlisted value return null, which ends
    /// findValidVSVersion.
    /// </summary>
    private string getFallBackVersion(string current_version) {
      string version = null;
      switch (current_version) {
        case LATEST_VERSION:
          version = "17.0";
          break;
        case "17.0":
          version = "16.0";
          break;
        case "16.0":
          version = "15.0";
          break;
        case "15.0":
          version = "14.0";
          break;
        case "14.0":
          version = "12.0";
          break;
        case "12.0":
          version = "4.0";
          break;
        case "4.0":
          break;
      }
      return version;
    }

    #endregion private

    #region Variables

    private static readonly string PUBLISH_DIR = "pub";
    private static volatile SABuildManager m_instance = null;
    private static object m_lock = new object();
    private static string m_config = null;
    private static string m_platform = null;
    #endregion Variables
  }
}
