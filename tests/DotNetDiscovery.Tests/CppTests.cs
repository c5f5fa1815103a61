/*
 * Checks the C++ path by running the program on vcxproj files, and calls two helpers directly: the
 * mapping of compiler settings to options and the toolset-to-version lookup. The end-to-end cases
 * compare key=value text, so the order of properties is pinned down too.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IBM.StaticAnalyzer.DiscoveryBase;
using Xunit;

namespace DotNetDiscovery.Tests {

  public class CppTests {

    [Fact]
    public void nativeProjectGivesTheSettingsOfItsConfiguration() {
      string project = Run.data() + "/cpp/Native.vcxproj";
      // With no -config the expected record is that of Debug|Win32; macros, include paths, sources
      // and headers each end with a semicolon, and compiler_opts ends with a space.
      Assert.Equal("target=Native\nproject_file=" + project + "\ncompiler_opts=/Zp4 /TP /J /std:c++17 /FI pch.h /FI config.h /bigobj \n"
        + "macros=WIN32;_DEBUG;_MT;_DLL;UNICODE;_UNICODE;\ninclude_paths=include;..\\common;C:\\sdk\\include;\n"
        + "sources=src/main.cpp;src/util.c;\nheaders=include/util.h;\nvs_version=14.3\nconfiguration=Debug\nplatform=Win32\n"
        + "configurations=Debug;Release\nplatforms=Win32;x64\nplatform_architecture=32\nintermediate_output_path=Debug/\nEOF\n", Run.main(0, project));

      // Release|x64 changes every per-configuration value, and the include path third\zlib is
      // expected prefixed with the project folder while inc stays relative.
      string output = Run.main(0, "-config", "Release|x64", project);
      Assert.Contains("\ncompiler_opts=/TC /std:c++20 \nmacros=NDEBUG;_MT;_MBCS;\ninclude_paths=inc;" + Path.GetDirectoryName(project) + "/third\\zlib;\n", output);
      Assert.Contains("\nvs_version=14.2\nconfiguration=Release\nplatform=x64\n", output);
      Assert.Contains("\nplatform_architecture=64\nintermediate_output_path=x64/Release/\n", output);
    }

    [Fact]
    public void managedProjectTakesTheDotNetPath() {
      // CLRSupport true sends the project down the managed path: the expected record has output,
      // framework_version and references like a C# project, and no compiler_opts.
      string project = Run.folder("Managed.vcxproj", "<Project xmlns='http://schemas.microsoft.com/developer/msbuild/2003'>"
        + "<PropertyGroup><CLRSupport>true</CLRSupport><TargetFrameworkVersion>v4.8</TargetFrameworkVersion>"
        + "<ConfigurationType>DynamicLibrary</ConfigurationType></PropertyGroup><Import Project='$(VCTargetsPath)Microsoft.Cpp.Default.props' />"
        + "<ItemGroup><ClCompile Include='a.cpp' /><Reference Include='System.Xml' /></ItemGroup>"
        + "<Import Project='$(VCTargetsPath)Microsoft.Cpp.targets' /></Project>") + "/Managed.vcxproj";
      string output = Run.main(0, project);
      Assert.StartsWith("target=Managed\noutput=" + Path.GetDirectoryName(project) + "/Debug/Managed.dll\nframework_version=v4.8\nreferences=", output);
      // The System.Xml reference is expected from the Mono 4.8 reference assemblies, matching
      // TargetFrameworkVersion v4.8.
      Assert.Contains("/usr/lib/mono/4.8-api/System.Xml.dll;\nsources=a.cpp;\n", output);
      Assert.DoesNotContain("compiler_opts", output);
    }

    [Theory]
    [InlineData("StructMemberAlignment", "alignSingleByte", "/Zp1")]
    [InlineData("StructMemberAlignment", "Default", "")]
    [InlineData("CompileAs", "compileAsC", "/TC")]
    [InlineData("CompileAs", "compileAsCPlusPlus", "/TP")]
    [InlineData("CompileAs", "Default", "")]
    [InlineData("ForceConformanceInForLoopScope", "False", "/Zc:forScope-")]
    [InlineData("ForceConformanceInForLoopScope", "true", "")]
    [InlineData("DefaultCharIsUnsigned", "false", "")]
    [InlineData("LanguageStandard", "stdcpplatest", "/std:c++latest")]
    [InlineData("LanguageStandard", "stdcpp14", "/std:c++14")]
    [InlineData("AdditionalOptions", "/W4 $(NOINHERIT) /EHsc", "/W4 /EHsc")]
    [InlineData("ForcedIncludeFiles", "a.h;;b.h", "/FI a.h /FI b.h")]
    [InlineData("WarningLevel", "Level4", "")]
    public void compilerOptionRules(string setting, string value, string option) {
      // Each case maps one setting alone; values such as Default, a conformant true or Level4 give
      // no option or an empty one, which the Length filter drops, so the expected text is empty.
      List<string> options = VSCompilerOptionsMapping.getOptionsString(new Dictionary<string, string> { { setting, value } });
      Assert.Equal(option, string.Join(" ", options.Where(opt => opt.Length > 0)));
    }

    [Theory]
    [InlineData("V142", "14.2")]
    [InlineData("v140_xp", "14.0")]
    [InlineData("ClangCL", null)]
    [InlineData("", null)]
    public void platformToolsetGivesTheVisualStudioVersion(string toolset, string version) {
      // An unknown toolset or an empty one is expected to give null.
      Assert.Equal(version, CPPUtils.getVersionFromPlatformToolset(toolset));
    }
  }
}
