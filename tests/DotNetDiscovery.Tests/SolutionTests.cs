/*
 * Runs the program on All.sln in the copied data folder, which holds the classic C# projects, the
 * native C++ project and a web site, and checks that each kind gives its record.
 */
using System.IO;
using Xunit;

namespace DotNetDiscovery.Tests {

  public class SolutionTests {

    [Fact]
    public void solutionGivesItsCSharpAndCppProjects() {
      string dir = Run.data();
      string output = Run.main(0, "-noprecompile", dir + "/All.sln");
      Assert.Contains("target=App\noutput=" + dir + "/classic/App/bin/Debug/App.exe\n", output);
      Assert.Contains("target=Lib\noutput=" + dir + "/classic/Lib/bin/Debug/Lib.dll\n", output);
      Assert.Contains("target=Native\nproject_file=" + dir + "/cpp/Native.vcxproj\ncompiler_opts=/Zp4 /TP", output);
      Assert.True(File.Exists(dir + "/classic/App/bin/Debug/App.exe"));
    }

    [Fact]
    public void webSiteOfTheSolutionIsRead() {
      string dir = Run.data();
      Directory.CreateDirectory(dir + "/site/Bin");
      // The dll in the site's Bin folder becomes its only reference; even with -nobuild,
      // -precompiledir sets output to DIR/site/bin.
      File.Copy(Run.m_bin + "/DiscoveryBase.dll", dir + "/site/Bin/DiscoveryBase.dll");
      string output = Run.main(0, "-nobuild", "-precompiledir", dir + "/pre", dir + "/All.sln");
      Assert.Contains("target=site\noutput=" + dir + "/pre/site/bin\nreferences=" + dir + "/site/Bin/DiscoveryBase.dll;\nconfiguration=Debug\n", output);
      Assert.Contains("\nplatform=Any CPU\nconfigurations=Debug;Release\nplatforms=Any CPU\nproject_file=" + dir + "/site\nEOF\n", output);
      Assert.Contains("App_Code/Util.cs;", output);
      Assert.Contains("Default.aspx.cs;", output);
    }

    [Fact]
    public void projectThatFailsToLoadIsLoggedAndTheOthersStillCome() {
      string dir = Run.data();
      File.WriteAllText(dir + "/classic/Lib/Lib.csproj", "<Project");
      // A project file that cannot be parsed is logged as an error, yet the run exits with 0 and
      // the other projects still come.
      string output = Run.main(0, out string errors, "-nobuild", "-noprecompile", dir + "/All.sln");
      Assert.Contains("ERROR: Error loading the project " + dir + "/classic/Lib/Lib.csproj", errors);
      Assert.DoesNotContain("target=Lib", output);
      Assert.Contains("target=Native\n", output);
      Assert.Contains("target=site\n", output);
    }
  }
}
