using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DotNetDiscovery.Tests {

  /// <summary>Runs the program as a user does, and makes the folders it is run on.</summary>
  static class Run {

    /// <summary>
    /// The test assembly's output folder, which also holds the copied data folder.
    /// </summary>
    public static readonly string m_bin = AppDomain.CurrentDomain.BaseDirectory;
    // the program as the README runs it, from DotNetDiscovery's own output folder
    static readonly string m_program = m_bin.Replace("tests/DotNetDiscovery.Tests", "001_DiscoveryCore");

    public static string main(int expected, params string[] args) {
      return main(expected, out string errors, args);
    }

    public static string main(int expected, out string errors, params string[] args) {
      // Each argument is wrapped in double quotes so spaces and pipes stay within one argument.
      // Arguments must not contain double quotes themselves.
      ProcessStartInfo info = new ProcessStartInfo("mono", "DotNetDiscovery.exe " + string.Join(" ", args.Select(arg => "\"" + arg + "\""))) {
        UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = m_program
      };
      // dotnet test hands its own MSBuild settings down; a user's shell has none of them
      foreach (string key in info.Environment.Keys.Where(key => key.ToUpper().Contains("MSBUILD")).ToList()) {
        info.Environment.Remove(key);
      }
      using (Process process = Process.Start(info)) {
        // stderr is read asynchronously while stdout is read to the end, so neither pipe can fill
        // up and stall the child.
        Task<string> stderr = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        errors = stderr.Result;
        // The message carries both outputs so a failing exit code shows its cause.
        Assert.True(expected == process.ExitCode, "exit code " + process.ExitCode + "\n" + output + errors);
        return output;
      }
    }

    /// <summary>A new temporary folder holding a copy of the tests' data folder.</summary>
    public static string data() {
      string source = Path.Combine(m_bin, "data");
      // Paths are made relative by cutting the source prefix and its separator. Files are copied
      // as text, so data files must be text.
      return folder(Directory.GetFiles(source, "*", SearchOption.AllDirectories).SelectMany(file => new[] { file.Substring(source.Length + 1), File.ReadAllText(file) }).ToArray());
    }

    /// <summary>A new temporary folder holding the files given as path, text pairs.</summary>
    public static string folder(params string[] files) {
      // Eight hex digits of a new GUID. The folder is never deleted.
      string dir = Path.Combine(Path.GetTempPath(), "dnd-" + Guid.NewGuid().ToString("N").Substring(0, 8));
      // Arguments come in path, text pairs, and an odd count throws. With no arguments the folder
      // is not created, so callers create it.
      for (int i = 0; i < files.Length; i += 2) {
        string path = Path.Combine(dir, files[i]);
        // Creates parent folders for nested paths such as "Core/Core.csproj".
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, files[i + 1]);
      }
      return dir;
    }
  }
}
