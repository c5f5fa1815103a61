/*
 * Reads the C++ build facts of an MSBuild project for the discovery readers. Most values come from
 * the metadata of the project's ClCompile item definition through getSetting, and the rest from
 * project properties through the inherited getProperty. List values are split on SPLITTER and then
 * joined back with convertToString. The item definition is looked up again on every call, and a
 * project without a ClCompile definition yields empty settings rather than failing.
 */
using IBM.StaticAnalyzer.DiscoveryBase;
using Microsoft.Build.Evaluation;
using System;
using System.Collections.Generic;
using System.Linq;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetDiscoveryConstants;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetUtils;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Providers {

  /// <summary>
  /// Implementation of ICppProjectProvider using MSBuild APIs
  /// </summary>
  internal class MSBuildCppProjectProvider : MSBuildProjectProvider, ICppProjectProvider {

    #region Public Methods

    public MSBuildCppProjectProvider(string project) : base(project) {
    }

    string ICppProjectProvider.getCompilerOptions() {
      Dictionary<string, string> settings = new Dictionary<string, string>();
      ProjectItemDefinition definition = getClCompileDefinition();
      if (definition != null) {
        foreach (ProjectMetadata metadata in definition.Metadata) {
          // The indexer is used instead of Add, so a repeated metadata name overwrites the earlier
          // value instead of throwing.
          settings[metadata.Name] = metadata.EvaluatedValue;
        }
      }
      return convertToSpaceDelimitedString(VSCompilerOptionsMapping.getOptionsString(settings));
    }

    string ICppProjectProvider.getMacros() {
      List<string> macros = split(getSetting(PREPROC_DEFS));
      string runtime_library = getSetting(RUNTIME_LIBRARY);
      // Both runtime library checks run independently, so one value can add both macros. The
      // prefix check is case-sensitive, while the suffix check ignores case.
      if (runtime_library.StartsWith(RUNTIME_LIBRARY_MULTITHREADED)) {
        macros.Add(RUNTIME_LIBRARY_MULTITHREADED_MACRO);
      }
      if (runtime_library.EndsWith(RUNTIME_LIBRARY_DLL, StringComparison.OrdinalIgnoreCase)) {
        macros.Add(RUNTIME_LIBRARY_DLL_MACRO);
      }
      string character_set = getProperty(CHARACTER_SET);
      // An ordinal, case-sensitive match is used here. Any other character set, including an empty
      // one, adds no macro.
      if (character_set.Equals(CHARACTER_SET_UNICODE)) {
        macros.Add(UNICODE);
        macros.Add(_UNICODE);
      } else if (character_set.Equals(CHARACTER_SET_MULTIBYTE)) {
        macros.Add(MULTIBYTE_CHARSET);
      }
      return convertToString(macros);
    }

    string ICppProjectProvider.getIncludePaths() {
      // Additional include directories come first, followed by the INCLUDE_PATH entries.
      // Duplicates are kept.
      return convertToString(split(getSetting(ADDITIONAL_INCLUDES)).Concat(split(getProperty(INCLUDE_PATH))).ToList());
    }

    string IProjectProvider.getSources() {
      return getItems(CLCOMPILE);
    }

    string ICppProjectProvider.getHeaders() {
      return getItems(CLINCLUDE);
    }

    string ICppProjectProvider.getVisualStudioVersion() {
      return CPPUtils.getVersionFromPlatformToolset(getProperty(PLATFORM_TOOLSET));
    }

    string ICppProjectProvider.getPlatformArchitecture() {
      return getProperty(PLATFORM_ARCHITECTURE);
    }

    string ICppProjectProvider.getIntermediateOutputPath() {
      return getProperty(INTERMEDIATE_OUTPUT_PATH).Replace(BACKSLASH, FWDSLASH);
    }

    bool ICppProjectProvider.isManaged() {
      // The project counts as managed if either the project-level CLR property or the ClCompile
      // setting is set to anything but false.
      return isTrue(getProperty(CLR_SUPPORT)) || isTrue(getSetting(COMPILE_AS_MANAGED));
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// The ClCompile settings of the project's item definitions, null when it has none
    /// </summary>
    private ProjectItemDefinition getClCompileDefinition() {
      ProjectItemDefinition definition;
      // This returns null instead of throwing when the project defines no ClCompile items.
      return getProject().ItemDefinitions.TryGetValue(CLCOMPILE, out definition) ? definition : null;
    }

    private string getSetting(string name) {
      ProjectItemDefinition definition = getClCompileDefinition();
      // An empty string rather than null lets split, StartsWith and EndsWith run without null
      // checks.
      return definition != null ? definition.GetMetadataValue(name) : string.Empty;
    }

    private static List<string> split(string list) {
      // Each character of SPLITTER acts as a separator, and empty pieces are dropped. Adjacent or
      // trailing separators add nothing, and an empty string gives an empty list.
      return list.Split(SPLITTER.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    /// <summary>
    /// CLRSupport and CompileAsManaged are managed when set to anything but false (true, Pure, Safe, NetCore...)
    /// </summary>
    private static bool isTrue(string value) {
      // For example, null, an empty string, "false" and "FALSE" give false, while "true" or "Safe"
      // give true.
      return !string.IsNullOrEmpty(value) && !value.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase);
    }

    #endregion Private Methods
  }
}
