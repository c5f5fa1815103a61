// Stand-in for Microsoft.Build.BuildEngine.SolutionWrapperProject of the .NET Framework's Microsoft.Build.Engine,
// which no registry serves and Mono's Microsoft.Build.Engine lacks. It holds only Generate, which
// DotNetDiscovery's SolutionLoader calls, and writes what MSBuildSolutionProvider and ProjectLoader read.
using Microsoft.Build.Construction;
using Microsoft.Build.Framework;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Build.BuildEngine {

  public class SolutionWrapperProject {

    private static readonly XNamespace MSBUILD = "http://schemas.microsoft.com/developer/msbuild/2003";
    private const string WEB_SITE = @"^Project\(""\{E24C65DC-7377-472B-9ABA-BC803B73C61A\}""\)[^\n]*""\{([^}]+)\}""\s*$(.*?)^EndProject";
    private const string ASP_NET_PROPERTY = @"^\s*([^.\s]+)\.AspNetCompiler\.(PhysicalPath|TargetPath|VirtualPath)\s*=\s*""([^""]*)""";

    /// <summary>
    /// Turns a solution into MSBuild project text: an item _SolutionProjectProjects and a target for each project,
    /// the Project_{GUID}_AspNet* properties of each web site, and the solution's configurations and VisualStudioVersion.
    /// </summary>
    public static string Generate(string solutionPath, string toolsVersionOverride, BuildEventContext projectBuildEventContext) {
      // projectBuildEventContext is never read here, while the Microsoft.Build.Engine generator
      // uses it to log.
      solutionPath = Path.GetFullPath(solutionPath);
      SolutionFile solution = SolutionFile.Parse(solutionPath);
      string text = File.ReadAllText(solutionPath);
      XElement project = new XElement(MSBUILD + "Project", new XAttribute("ToolsVersion", toolsVersionOverride ?? "Current"),
        new XElement(MSBUILD + "PropertyGroup",
          property("Configuration", solution.GetDefaultConfigurationName(), "'$(Configuration)' == ''"),
          property("Platform", solution.GetDefaultPlatformName(), "'$(Platform)' == ''"),
          property("VisualStudioVersion", Regex.Match(text, @"^VisualStudioVersion\s*=\s*(\d+\.\d+)", RegexOptions.Multiline).Groups[1].Value, null)));

      foreach (SolutionConfigurationInSolution configuration in solution.SolutionConfigurations) {
        project.Add(new XElement(MSBUILD + "PropertyGroup",
          new XAttribute("Condition", "'$(Configuration)|$(Platform)' == '" + configuration.FullName + "'")));
      }

      foreach (Match site in Regex.Matches(text, WEB_SITE, RegexOptions.Multiline | RegexOptions.Singleline)) {
        foreach (Match setting in Regex.Matches(site.Groups[2].Value, ASP_NET_PROPERTY, RegexOptions.Multiline)) {
          project.Add(new XElement(MSBUILD + "PropertyGroup", new XAttribute("Condition", "'$(Configuration)' == '" + setting.Groups[1].Value + "'"),
            property("Project_" + site.Groups[1].Value + "_AspNet" + setting.Groups[2].Value, setting.Groups[3].Value, null)));
        }
      }

      var projects = solution.ProjectsInOrder.Where(p => p.ProjectType != SolutionProjectType.SolutionFolder && p.ProjectType != SolutionProjectType.WebProject);
      project.Add(new XElement(MSBUILD + "ItemGroup", projects.Select(p => new XElement(MSBUILD + "_SolutionProjectProjects", new XAttribute("Include", path(p))))));
      // Only a per-project target is emitted here, with none of the solution-wide Build, Clean,
      // Rebuild or Publish targets that the library generator writes.
      foreach (ProjectInSolution p in projects) {
        project.Add(new XElement(MSBUILD + "Target", new XAttribute("Name", Regex.Replace(p.ProjectName, @"[^\w]", "_")),
          new XElement(MSBUILD + "MSBuild", new XAttribute("Projects", path(p)))));
      }
      return project.ToString();
    }

    private static XElement property(string name, string value, string condition) {
      XElement element = new XElement(MSBUILD + name, value);
      if (condition != null) {
        element.Add(new XAttribute("Condition", condition));
      }
      return element;
    }

    private static string path(ProjectInSolution project) {
      return project.RelativePath.Replace('\\', '/');
    }
  }
}
