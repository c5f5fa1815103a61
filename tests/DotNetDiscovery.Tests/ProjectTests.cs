/*
 * Runs the program on C# projects copied into temporary folders, checking what is built, which
 * configuration is chosen, where web and SDK-style projects end up, and how a broken project
 * fails.
 */
using System.IO;
using Xunit;

namespace DotNetDiscovery.Tests {

  public class ProjectTests {

    [Fact]
    public void projectIsBuiltWithItsReferences() {
      string dir = Run.data() + "/classic";
      string exe = dir + "/App/bin/Debug/App.exe";
      // Two projects give two records in the order given, each closed by EOF; App's references are
      // expected to include Lib's Debug output.
      string output = Run.main(0, dir + "/App/App.csproj", dir + "/Lib/Lib.csproj");
      Assert.StartsWith("target=App\noutput=" + exe + "\nframework_version=v4.5\nreferences=", output);
      Assert.Contains("/usr/lib/mono/4.5-api/System.dll;", output);
      Assert.Contains(";" + dir + "/Lib/bin/Debug/Lib.dll;\n", output);
      Assert.Contains("\nsources=Program.cs;\noutput_assembly=" + exe + "\nconfiguration=Debug\nplatform=AnyCPU\n"
        + "configurations=Debug;Release\nplatforms=AnyCPU\nproject_file=" + dir + "/App/App.csproj\nEOF\ntarget=Lib\n", output);
      Assert.EndsWith("\nproject_file=" + dir + "/Lib/Lib.csproj\nEOF\n", output);
      Assert.True(File.Exists(exe));
    }

    [Fact]
    public void configurationIsChosenOrFallsBackWithAWarning() {
      string lib = Run.data() + "/classic/Lib/Lib.csproj";
      // The -config value has a caret before the bar, as in the usage line, and still selects
      // Release.
      Assert.Contains("/Lib/bin/Release/Lib.dll\n", Run.main(0, "-config", "Release^|AnyCPU", lib));
      // A configuration the project lacks is no error: exit code 0, the Debug output, and a
      // warning on standard error.
      string output = Run.main(0, out string errors, "-config", "Staging^|AnyCPU", lib);
      Assert.Contains("/Lib/bin/Debug/Lib.dll\n", output);
      Assert.Contains("WARNING: The configuration Staging is not in the project Lib; using Debug instead.", errors);
    }

    [Fact]
    public void nothingIsBuiltWhenAsked() {
      string dir = Run.data() + "/classic";
      Assert.Contains("output=" + dir + "/App/bin/Debug/App.exe\n", Run.main(0, "-nobuild", dir + "/App/App.csproj"));
      // With -nobuild the copied folder keeps only project and .cs files.
      Assert.DoesNotContain(Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories), file => !file.EndsWith("proj") && !file.EndsWith(".cs"));
    }

    [Fact]
    public void webApplicationIsBuiltThenPrecompiledIntoItsBinFolder() {
      string dir = Run.data();
      // The precompiled web application goes to DIR/WebApp/bin, which becomes output, while
      // output_assembly stays the built dll; with -noprecompile output is that dll.
      string output = Run.main(0, "-precompiledir", dir + "/pre", dir + "/web/WebApp.csproj");
      Assert.StartsWith("target=WebApp\noutput=" + dir + "/pre/WebApp/bin\n", output);
      Assert.Contains("\nsources=Default.aspx.cs;\noutput_assembly=" + dir + "/web/bin/WebApp.dll\n", output);
      Assert.True(File.Exists(dir + "/web/bin/WebApp.dll"));
      Assert.StartsWith("target=WebApp\noutput=" + dir + "/web/bin/WebApp.dll\n", Run.main(0, "-noprecompile", dir + "/web/WebApp.csproj"));
    }

    [Fact]
    public void sdkStyleProjectIsEvaluatedAndPublishedToTheOutput() {
      string dir = Run.folder("Core/Core.csproj", "<Project Sdk='Microsoft.NET.Sdk'><PropertyGroup><OutputType>Exe</OutputType>"
        + "<TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>", "Core/Program.cs", "System.Console.WriteLine(1);");
      // The SDK-style project is published under DIR/Core, and net10.0 is reported as v10.0.
      string output = Run.main(0, "-precompiledir", dir + "/pub", dir + "/Core/Core.csproj");
      Assert.StartsWith("target=Core\noutput=" + dir + "/pub/Core/Core.dll\nframework_version=v10.0\n", output);
      Assert.Contains("\nsources=Program.cs;\n", output);
      Assert.True(File.Exists(dir + "/pub/Core/Core.dll"));
    }

    [Fact]
    public void projectThatCannotLoadEndsInAnError() {
      string bad = Run.folder("Bad.csproj", "<Project") + "/Bad.csproj";
      // An unparsable project ends the run with exit code 1 and two errors on standard error.
      Run.main(1, out string errors, bad);
      Assert.Contains("ERROR: Error loading the project " + bad, errors);
      Assert.Contains("ERROR: The project could not be loaded.", errors);
    }
  }
}
