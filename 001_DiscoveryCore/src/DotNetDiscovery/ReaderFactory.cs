using IBM.StaticAnalyzer.DiscoveryBase;
using IBM.StaticAnalyzer.DotNetDiscovery.Providers;
using System.IO;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetDiscoveryConstants;

namespace IBM.StaticAnalyzer.DotNetDiscovery {

  /// <summary>
  /// Gives the reader for an item: a solution, a project, an assembly or a web site of the loaded solution.
  /// </summary>
  internal class ReaderFactory : IReaderFactory {

    public IReader getReader(string item) {
      switch (Path.GetExtension(item).ToLower()) {
        case SLN_EXT:
          return new SolutionReader(new MSBuildSolutionProvider(item), this);
        case CS_PROJ_EXT:
        case VB_PROJ_EXT:
          return new ProjectReader(new MSBuildProjectProvider(item));
        case CPP_PROJ_EXT:
        case CPP_PROJ_EXT2:
          return new CppProjectReader(new MSBuildCppProjectProvider(item));
        case DLL_EXT:
        case EXE_EXT:
          return new AssemblyReader(item);
      }
      return MSBuildWebSiteProvider.isWebSite(item) ? new WebSiteReader(new MSBuildWebSiteProvider(item)) : null;
    }
  }
}
