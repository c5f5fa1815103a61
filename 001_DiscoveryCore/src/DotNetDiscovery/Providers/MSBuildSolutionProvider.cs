/*
 * Answers ISolutionProvider queries for one solution file. The constructor deletes any
 * <solution>.cache file, then initializes the shared SolutionManager singleton and keeps its
 * solution Project for the later queries. getProjects collects paths from the solution project
 * items and then scans solution targets to admit C++ projects that their tasks name. getWebSites
 * derives identifiers from property names.
 */
using IBM.StaticAnalyzer.DotNetDiscovery.Managers;
using Microsoft.Build.Evaluation;
using System.Collections.Generic;
using System.IO;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetDiscoveryConstants;
using System;
using IBM.StaticAnalyzer.DiscoveryBase;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Providers {

  /// <summary>
  /// Implementation of ISolutionProvider using MSBuild APIs
  /// </summary>
  internal class MSBuildSolutionProvider : ISolutionProvider {
    private string m_solution_file;
    private Project m_solution;

    #region Public Methods

    public MSBuildSolutionProvider(string solution) {
      m_solution_file = solution;
      // The cache is removed before SolutionManager loads the solution. If the delete fails, an
      // INFO message is logged and construction continues.
      removeCacheFile();
      SolutionManager.Instance.initialize(solution);
      m_solution = SolutionManager.Instance.Solution;
    }

    List<string> ISolutionProvider.getProjects() {
      List<string> project_list = new List<string>();
      List<string> lower_case = new List<string>();
      List<string> all_projects = new List<string>();

      foreach (var item in m_solution.GetItems(SOLUTION_PROJECTS)) {
        string path = getProjectPath(item.EvaluatedInclude);
        project_list.Add(path);
        lower_case.Add(path.ToLower());

        // Projects ending in either C++ extension are held back here, and they are only added
        // below if a target task names them.
        if (!path.EndsWith(CPP_PROJ_EXT) && !path.EndsWith(CPP_PROJ_EXT2)) {
          all_projects.Add(path);
        }
      }

      foreach (var item in m_solution.Targets) {
        // Scanning stops once every listed project has been accepted.
        if (all_projects.Count == project_list.Count)
          break;

        if (!item.Key.Contains(":")) {
          foreach (var task in item.Value.Tasks) {
            if (task.Parameters.ContainsKey(PROJECTS_PARAMETER)) {
              string path = getProjectPath(task.Parameters[PROJECTS_PARAMETER]);
              string project = path.ToLower();
              // Matching ignores case, and the original-case path is added once.
              if (lower_case.Contains(project) && !all_projects.Contains(path))
                all_projects.Add(path);

              // A lowercase path containing .tmp_ is cut back to the text before it, and each C++
              // extension is appended. The first solution item containing either result that is
              // not yet accepted is then added.
              var index = project.LastIndexOf(".tmp_");
              if (index != -1) {
                project = project.Substring(0, index);
                var ipath1 = project + CPP_PROJ_EXT2;
                var ipath2 = project + CPP_PROJ_EXT;
                for (int i = 0; i < lower_case.Count; i++) {
                  if (lower_case[i].IndexOf(ipath1) != -1 || lower_case[i].IndexOf(ipath2) != -1) {
                    if (!all_projects.Contains(project_list[i])) {
                      all_projects.Add(project_list[i]);
                      break;
                    }
                  }
                }
              }
            }
          }
        }
      }      
      return all_projects;
    }

    List<string> ISolutionProvider.getWebSites() {
      List<string> web_sites = new List<string>();
      foreach (var item in m_solution.Properties) {
        // A property whose name ends in ASP_NET_TARGET_PATH marks a web site, and getGuid takes
        // the text between the first two underscores of that name.
        if (item.Name.EndsWith(ASP_NET_TARGET_PATH)) {
          web_sites.Add(getGuid(item.Name));
        }
      }
      return web_sites;
    }

    string ISolutionProvider.getVersion() {
      return m_solution.GetPropertyValue(VS_VERSION);
    }

    #endregion Public Methods

    #region Private Methods

    private string getProjectPath(string path) {
      if (!Path.IsPathRooted(path)) {
        path = Path.Combine(Path.GetDirectoryName(m_solution_file), path);
      }
      return path.Replace(BACKSLASH, FWDSLASH);
    }

    private string getGuid(string project_string) {
      // For "x_abc_y", start_index is 2 and end_index is 5, giving "abc". Without a first
      // underscore start_index becomes 0. Without a later underscore end_index is -1, and the
      // whole name is returned.
      var start_index = project_string.IndexOf('_', 0) + 1;
      var end_index = project_string.IndexOf('_', start_index + 1);
      if (start_index >= 0 && end_index >= 0) {
        project_string = project_string.Substring(start_index, end_index - start_index);
      }
      return project_string;
    }

    private void removeCacheFile() {
      string cache = m_solution_file + ".cache";
      if (File.Exists(cache)) {
        try {
          File.Delete(cache);
        } catch (Exception exception) {
          LogManager.Instance.log(new Message(MessageType.INFO, Messages.GetString("error.deleting.cache", cache, exception.Message)));
        }
      }
    }

    #endregion Private Methods
  }
}
