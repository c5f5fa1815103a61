/*
 * Runs the program on single items and on -vscheck, checking the records for assemblies,
 * non-assemblies and unknown files, the log written on failure, and the registry check.
 */
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace DotNetDiscovery.Tests {

  public class ProgramTests {

    [Fact]
    public void assemblyGivesItsRecord() {
      string dll = Path.Combine(Run.m_bin, "DiscoveryBase.dll");
      string output = Run.main(0, dll);
      Assert.StartsWith("target=" + dll + "\nassembly=true\nframework_version=v4.0.30319\nmissing_references=\n", output);
      Assert.Contains("IBM.StaticAnalyzer.DiscoveryBase.Logging;", output);
      Assert.EndsWith("\nEOF\n", output);
    }

    [Fact]
    public void fileThatIsNoAssemblyGivesFalse() {
      // A text file named .dll still goes to the assembly reader, which reports assembly=false.
      string file = Path.Combine(Run.folder("a.dll", "text"), "a.dll");
      Assert.Equal("target=" + file + "\nassembly=false\nEOF\n", Run.main(0, file));
    }

    [Fact]
    public void unknownItemGivesNothing() {
      // notes.txt has no known extension and is no web site, so no reader is found and not even
      // EOF is printed.
      Assert.Equal(string.Empty, Run.main(0, "notes.txt"));
    }

    [Fact]
    public void failingItemStillEndsTheLogSession() {
      string dir = Directory.CreateDirectory(Run.folder()).FullName;
      // The log goes under SOURCE_DATA_DIR, where the failing run must still close the session in
      // logs/vs.log.
      System.Environment.SetEnvironmentVariable("SOURCE_DATA_DIR", dir);
      try {
        Run.main(1, Path.Combine(dir, "missing.sln"));
      } finally {
        System.Environment.SetEnvironmentVariable("SOURCE_DATA_DIR", null);
      }
      Assert.EndsWith("**********END LOG SESSION**********\n", File.ReadAllText(Path.Combine(dir, "logs", "vs.log")));
    }

    [Fact]
    public void vsCheckerAnswersFromTheRegistry() {
      const string key = "SOFTWARE\\Microsoft\\DevDiv\\VS\\Servicing\\16.0";
      // Without the servicing key -vscheck must exit with 255, and with it with 0.
      Registry.LocalMachine.DeleteSubKeyTree(key, false);
      Run.main(255, "-vscheck");
      Registry.LocalMachine.CreateSubKey(key).Close();
      try {
        Run.main(0, "-vscheck");
      } finally {
        Registry.LocalMachine.DeleteSubKeyTree(key, false);
      }
    }
  }
}
