/*
 * Parses the command line and runs the discovery: leading options set the shared SABuildManager
 * settings or swap in a VSChecker, the remaining arguments go to the runner, and its result
 * becomes the exit code, with a StaticAnalyzerException giving 1.
 */
using DiscoveryBase;
using DiscoveryBase.Interfaces;
using IBM.StaticAnalyzer.DiscoveryBase;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using IBM.StaticAnalyzer.DotNetDiscovery.Managers;
using System.Linq;

namespace IBM.StaticAnalyzer.DotNetDiscovery {

  /// <summary>
  /// Starts the discovery:
  /// DotNetDiscovery.exe [-config "Config^|Platform"] [-nobuild] [-noprecompile] [-precompiledir DIR] [-vscheck] ITEM...
  /// </summary>
  public class Program {

    public static int Main(string[] args) {
      LogManager.Instance.registerLogger(new StderrLogger());
      IRunner runner = new DiscoveryRunner(new ConsoleWriter(), new ReaderFactory());
      int index = 0;
      // Options end at the first argument that does not start with a dash, so every item must
      // follow them; a dash argument matching no case is skipped.
      for (; index < args.Length && args[index].StartsWith("-"); index++) {
        switch (args[index]) {
          case "-config":
            // The value is taken by advancing index, so the loop resumes after it.
            SABuildManager.Instance.setBuildConfig(args[++index]);
            break;
          case "-nobuild":
            SABuildManager.Instance.ShouldBuild = false;
            break;
          case "-noprecompile":
            SABuildManager.Instance.ShouldPrecompile = false;
            break;
          case "-precompiledir":
            SABuildManager.Instance.PrecompileDir = args[++index];
            break;
          case "-vscheck":
            runner = new VSChecker();
            break;
        }
      }
      runner.setArgs(args.Skip(index).ToArray());
      try {
        return runner.run();
      } catch (StaticAnalyzerException) {
        // the runner has logged it and ended the log session
        return 1;
      }
    }
  }
}
