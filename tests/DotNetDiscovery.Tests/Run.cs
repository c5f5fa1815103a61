using System;
using System.IO;
using IBM.StaticAnalyzer.DotNetDiscovery;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DotNetDiscovery.Tests {

  /// <summary>Runs the program as a user does and keeps what it prints.</summary>
  static class Run {

    public static string main(int expected, params string[] args) {
      TextWriter stdout = Console.Out;
      StringWriter output = new StringWriter();
      Console.SetOut(output);
      try {
        Assert.Equal(expected, Program.Main(args));
      } finally {
        Console.SetOut(stdout);
      }
      return output.ToString().Replace("\r", string.Empty);
    }

    public static string folder(params string[] files) {
      string dir = Path.Combine(Path.GetTempPath(), "dnd-" + Guid.NewGuid().ToString("N").Substring(0, 8));
      for (int i = 0; i < files.Length; i += 2) {
        string path = Path.Combine(dir, files[i]);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, files[i + 1]);
      }
      return dir;
    }
  }
}
