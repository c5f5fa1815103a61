/*
 * Describes an ASP.NET web site of the loaded solution, which has no project file of its own. The
 * constructor reads the site's virtual and physical paths from the solution project held by
 * SolutionManager, so the solution must be loaded first; isWebSite checks that state before a
 * provider is built. Sources and references are found by scanning the site directory on disk. The
 * output comes from precompiling the site through SABuildManager on every getOutput call.
 */
using IBM.StaticAnalyzer.DiscoveryBase;
using IBM.StaticAnalyzer.DotNetDiscovery.Managers;
using Microsoft.Build.Evaluation;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetDiscoveryConstants;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Providers {

  /// <summary>
  /// Implementation of IProjectProvider for a web site of the loaded solution,
  /// read from the solution's Project_{GUID}_AspNet* properties
  /// </summary>
  internal class MSBuildWebSiteProvider : IProjectProvider {
    private Project m_solution;
    private string m_name;
    private string m_site_dir;

    #region Public Methods

    public MSBuildWebSiteProvider(string guid) {
      m_solution = SolutionManager.Instance.Solution;
      // The virtual path loses its leading and trailing slashes, so "/Site/" becomes "Site". This
      // name also names the precompile output folder.
      m_name = getSiteProperty(m_solution, guid, UNDER_ASPNET_VIRTUAL).Trim('/');
      string solution_dir = Path.GetDirectoryName(Path.GetFullPath(SolutionManager.Instance.SolutionFile));
      // The physical path is taken relative to the solution directory, unless it is rooted, in
      // which case Path.Combine keeps it as is. The trailing slash is trimmed so that getSources
      // can cut exactly one separator after the site directory.
      m_site_dir = Path.Combine(solution_dir, getSiteProperty(m_solution, guid, UNDER_ASPNET_PHYSICAL).Replace(BACKSLASH, FWDSLASH)).TrimEnd('/');
    }

    /// <summary>
    /// Whether the item is a web site of the loaded solution
    /// </summary>
    public static bool isWebSite(string item) {
      // The && short-circuits, so the solution is only read once SolutionManager is initialized.
      // An item counts as a site when the physical path property for that GUID is not empty.
      return SolutionManager.Instance.Initialized && SolutionManager.Instance.Solution != null
        && getSiteProperty(SolutionManager.Instance.Solution, item, UNDER_ASPNET_PHYSICAL).Length > 0;
    }

    string IProjectProvider.getName() {
      return m_name;
    }

    string IProjectProvider.getOutput() {
      // The precompile runs again on every call.
      string output = Path.Combine(SABuildManager.Instance.PrecompileDir, m_name);
      SABuildManager.Instance.precompileWebSite(m_site_dir, output);
      return Path.Combine(output, BIN).Replace(BACKSLASH, FWDSLASH);
    }

    string IProjectProvider.getProjectFile() {
      return m_site_dir;
    }

    /// <summary>
    /// Not read for a web site
    /// </summary>
    string IProjectProvider.getFrameworkVersion() {
      return string.Empty;
    }

    List<string> IProjectProvider.getReferences() {
      // Only top-level folders named bin are searched, in any case. A site without one has no
      // references.
      var bin = Directory.GetDirectories(m_site_dir).Where(dir => Path.GetFileName(dir).Equals(BIN, System.StringComparison.OrdinalIgnoreCase));
      return bin.SelectMany(dir => Directory.GetFiles(dir, "*" + DLL_EXT)).ToList();
    }

    string IProjectProvider.getSources() {
      // The extension test is case-sensitive, so a file ending in ".CS" is skipped.
      var sources = Directory.GetFiles(m_site_dir, "*.*", SearchOption.AllDirectories).Where(file => file.EndsWith(".cs") || file.EndsWith(".vb"));
      // Paths are made relative to the site directory. For example, the site ".../site" and the
      // file ".../site/App_Code/a.cs" give "App_Code/a.cs".
      return DotNetUtils.convertToString(sources.Select(file => file.Substring(m_site_dir.Length + 1)).ToList());
    }

    bool IProjectProvider.isValidProject() {
      return Directory.Exists(m_site_dir);
    }

    /// <summary>
    /// Not read for a web site
    /// </summary>
    string IProjectProvider.getOutputAssembly() {
      return string.Empty;
    }

    string IProjectProvider.getPlatform() {
      return m_solution.GetPropertyValue(PLATFORM);
    }

    string IProjectProvider.getConfiguration() {
      return m_solution.GetPropertyValue(CONFIGURATION);
    }

    string IProjectProvider.getAllPlatforms() {
      return getConditionedValues(PLATFORM);
    }

    string IProjectProvider.getAllConfigurations() {
      return getConditionedValues(CONFIGURATION);
    }

    #endregion Public Methods

    #region Private Methods

    private static string getSiteProperty(Project solution, string guid, string name) {
      // The key is built by plain concatenation, so the constants must carry any separators around
      // the GUID.
      return solution.GetPropertyValue(PROJECT_UNDER + guid + name);
    }

    private string getConditionedValues(string property) {
      List<string> values;
      // A property with no conditioned values gives an empty string.
      return m_solution.ConditionedProperties.TryGetValue(property, out values) ? string.Join(SPLITTER, values) : string.Empty;
    }

    #endregion Private Methods
  }
}
