/*
 * Holds the shared string constants for discovery: file extensions, project-type GUIDs, MSBuild
 * item, metadata and property names, TargetData property keys, and the separators used when
 * joining values. The const members are copied into calling assemblies at compile time, while the
 * static string fields are read at run time. A change to a const therefore needs those callers
 * rebuilt.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public class DotNetDiscoveryConstants
    {
        /// <summary>
        /// Appended to a reference's simple name both when listing missing references and when
        /// probing the target's directory.
        /// </summary>
        public const string DLL_EXT = ".dll";
        public const string EXE_EXT = ".exe";
        /// <summary>
        /// Two C++ project extensions are kept, one for the newer project format and one for the
        /// older.
        /// </summary>
        public const string CPP_PROJ_EXT = ".vcxproj";
        public const string CPP_PROJ_EXT2 = ".vcproj";
        public const string CS_PROJ_EXT = ".csproj";
        public const string VB_PROJ_EXT = ".vbproj";
        public const string SLN_EXT = ".sln";
        public const string VCXITEMS_PROJ_EXT = ".vcxitems";
        public const string EXE = "exe";
        public const string WIN_EXE = "WinExe";
        /// <summary>
        /// Key for the output assembly in TargetData, set by ProjectReader; unlike the other keys
        /// further down, it is a const.
        /// </summary>
        public const string OUTPUT_ASSEMBLY_PROP = "output_assembly";

        /// <summary>
        /// Project-type GUIDs kept without braces; WEB_APP_GUID is written in lowercase and the
        /// others in uppercase.
        /// </summary>
        public const string CPP_GUID = "8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942";
        public const string CSHARP_GUID = "FAE04EC0-301F-11D3-BF4B-00C04F79EFBC";
        public const string VB_GUID = "F184B08F-C81C-45F6-A57F-5ABD9991F28F";
        public const string WEB_GUID = "E24C65DC-7377-472B-9ABA-BC803B73C61A";
        public const string WEB_APP_GUID = "349c5851-65df-11da-9384-00065b846f21";
        public const string SOLUTION_GUID = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// MSBuild item and metadata names read from C++ projects.
        /// </summary>
        public const string CLINCLUDE = "ClInclude";
        public const string CLCOMPILE = "ClCompile";
        public const string ADDITIONAL_INCLUDES = "AdditionalIncludeDirectories";
        public const string ADDITIONAL_OPTIONS = "AdditionalOptions";
        /// <summary>
        /// The same Default value also appears in VSCompilerConstants.
        /// </summary>
        public const string DEFAULT = "Default";
        public const string PREPROC_DEFS = "PreprocessorDefinitions";
        /// <summary>
        /// Written with a capital S; MSBuild property names are case-insensitive, so this still
        /// matches PlatformToolset.
        /// </summary>
        public const string PLATFORM_TOOLSET = "PlatformToolSet";
        public const string PLATFORM_ARCHITECTURE = "PlatformArchitecture";
        public const string RUNTIME_IDENTIFIER = "RuntimeIdentifier";
        /// <summary>
        /// RuntimeLibrary values are paired with the macros the compiler defines for them: a
        /// multithreaded runtime defines _MT, and a DLL runtime also defines _DLL.
        /// </summary>
        public const string RUNTIME_LIBRARY = "RuntimeLibrary";
        public const string RUNTIME_LIBRARY_MULTITHREADED = "MultiThreaded";
        public const string RUNTIME_LIBRARY_MULTITHREADED_MACRO = "_MT";
        public const string RUNTIME_LIBRARY_DLL = "Dll";
        public const string RUNTIME_LIBRARY_DLL_MACRO = "_DLL";
        public const string SCAN_LOG_DIR = ".staticanalyzerlogs";
        public const string COMPILE_AS_MANAGED = "CompileAsManaged";

        public const string ORG = "IBM";
        public const string COPYRIGHT_YEAR = "2015";

        /// <summary>
        /// MSBuild property names, whose spelling, including the leading underscores, must match
        /// the build engine's.
        /// </summary>
        public const string MSBUILD_EXTENSIONS_PATH = "MSBuildExtensionsPath";
        public const string VS_TOOLS_PATH = "VSToolsPath";
        public const string SOLUTION_PROJECT_TOOLS_VERSION = "_SolutionProjectToolsVersion";
        public const string SOLUTION_PROJECT_CACHE_VERSION = "_SolutionProjectCacheVersion";

        //Names of properties in the target data object
        public static string ASSEMBLY_PROP = "assembly";
        /// <summary>
        /// TargetData keys. This first one is set by both AssemblyReader and ProjectReader, and a
        /// record can hold each key only once because addProperty throws on a repeat.
        /// </summary>
        public static string FRAMEWORK_PROP = "framework_version";
        public static string NAME_PROP = "project_name";
        public static string OUTPUT_PROP = "output";
        public static string PROJECTS_PROP = "projects";
        public static string PROJECT_FILE_PROP = "project_file";
        public static string REFERENCES_PROP = "references";
        public static string SOURCES_PROP = "sources";
        public static string HEADERS_PROP = "headers";
        public static string TARGET_PROP = "target";
        public static string WEB_SITES_PROP = "websites";
        public static string MACROS_PROP = "macros";
        public static string INCLUDES_PROP = "include_paths";
        public static string COMPILER_OPTS_PROP = "compiler_opts";
        public static string VS_VERSION_PROP = "vs_version";
        /// <summary>
        /// Unlike its neighbours this key has no _PROP suffix, and neither does NAMESPACES;
        /// AssemblyReader stores both as ';'-terminated lists.
        /// </summary>
        public static string MISSING_REFERENCES = "missing_references";
        public static string CONFIGURATION_PROP = "configuration";
        public static string PLATFORM_PROP = "platform";
        public static string CONFIGURATIONS_PROP = "configurations";
        public static string INTERMEDIATE_OUTPUT_PATH_PROP = "intermediate_output_path";
        public static string PLATFORMS_PROP = "platforms";
        public static string PLATFORM_ARCHITECTURE_PROP = "platform_architecture";
        public static string NAMESPACES = "namespaces";

        /// <summary>
        /// Spelled with a space, as solution files name this platform.
        /// </summary>
        public static string ANYCPU = "Any CPU";
        /// <summary>
        /// MSBuild property, item and target names, kept in the exact spelling the build engine
        /// uses.
        /// </summary>
        public static string ASP_NET_COMPILER = "AspNetCompiler";
        public static string ASP_NET_CORE = "AspNetCore";
        public static string ASP_NET_TARGET_PATH = "AspNetTargetPath";
        public static string ASSEMBLY_NAME = "AssemblyName";
        public static string AVAILABLEPLATFORMS = "AvailablePlatforms";
        public static string BIN = "bin";
        public static string CHARACTER_SET = "CharacterSet";
        public static string CHARACTER_SET_MULTIBYTE = "MultiByte";
        public static string CHARACTER_SET_UNICODE = "Unicode";
        public static string CLR_SUPPORT = "CLRSupport";
        public static string COMPILE = "Compile";
        public static string CONFIGURATION = "Configuration";
        public static string CONTINUE_ON_ERROR = "ContinueOnError";
        public static string COPY_LOCAL_ASSEMBLIES = "CopyLocalLockFileAssemblies";
        public static string DEBUG_TYPE = "DebugType";
        public static string DELETE_EXISTING_FILES = "DeleteExistingFiles";
        /// <summary>
        /// Target framework identifier for .NET Core apps, with its leading dot.
        /// </summary>
        public static string DOTNET_CORE_APP = ".NETCoreApp";
        public static string EXCLUDE_APP_DATA = "ExcludeApp_Data";
        public static string INCLUDE_PATH = "IncludePath";
        /// <summary>
        /// The MSBuild property name, as distinct from the TargetData key intermediate_output_path
        /// above.
        /// </summary>
        public static string INTERMEDIATE_OUTPUT_PATH = "IntermediateOutputPath";
        public static string MSBUILD_PATH = "MSBuildBinPath";
        public static string OUTPUT_PATH = "OutputPath";
        public static string OUTPUT_TYPE = "OutputType";
        public static string PLATFORM = "Platform";
        public static string PRECOMPILE = "Precompile";
        public static string PROJECT_CAPABILITY = "ProjectCapability";
        /// <summary>
        /// PUBLISH_TARGET and WEB_PUBLISH hold the same value, so either name yields the same
        /// string.
        /// </summary>
        public static string PUBLISH_TARGET = "WebPublish";
        public static string PUBLISH_PROFILE = "PublishProfileName";
        public static string PROJECT_DIR = "MSBuildProjectDirectory";
        public static string PROJECT_NAME = "MSBuildProjectName";
        public static string PROJECT_PATH = "MSBuildProjectFullPath";
        public static string PROJECT_REFERENCE = "ProjectReference";
        public static string PROJECT_TYPE_GUIDS = "ProjectTypeGuids";
        public static string PROJECTS_PARAMETER = "Projects";
        public static string PUBLISH = "Publish";
        public static string PUBLISH_Dir = "PublishDir";
        public static string PUBLISH_URL = "publishUrl";
        public static string RAZOR_COMPILE_ON_PUBLISH = "MvcRazorCompileOnPublish";
        public static string RESTORE = "Restore";
        public static string RESTORE_NO_CACHE = "RestoreNoCache";
        public static string RESTORE_RECURSIVE = "RestoreRecursive";
        public static string REFERENCE = "Reference";
        public static string REFERENCE_PATH = "ReferencePath";
        public static string RESOLVE_REFERENCES = "ResolveReferences";
        public static string SOLUTION_PROJECTS = "_SolutionProjectProjects";
        public static string SOLUTIONDIR = "SolutionDir";
        public static string TARGET_DIR = "TargetDir";
        public static string TARGET_PATH = "TargetPath";
        public static string TARGET_FRAMEWORK_IDENTIFIER = "TargetFrameworkIdentifier";
        public static string TARGET_FRAMEWORK = "TargetFramework";
        public static string TARGET_FRAMEWORK_VERSION = "TargetFrameworkVersion";
        public static string TARGET_FILE_NAME = "TargetFileName";
        public static string TARGET_LATEST_RUNTIME = "TargetLatestRuntimePatch";
        public static string VIRTUAL_PATH = "VirtualPath";
        public static string VS_VERSION = "VisualStudioVersion";
        public static string WEB = "Web";
        public static string WEB_PUBLISH = "WebPublish";
        public static string WEB_PUBLISH_METHOD = "WebPublishMethod";
        /// <summary>
        /// Runtime identifier for 64-bit Windows.
        /// </summary>
        public static string WIN_X64 = "win-x64";

        /// <summary>
        /// The C# escape makes this a single backslash character.
        /// </summary>
        public static string BACKSLASH = "\\";
        public static string FWDSLASH = "/";
        /// <summary>
        /// Separator placed after each element by DotNetUtils.convertToString, and also used to
        /// split forced-include lists.
        /// </summary>
        public static string SPLITTER = ";";
        public static string EOF = "EOF";
        public static string PIPE = "|";
        public static string EQUALS = "=";
        public static string PROJECT_UNDER = "Project_";
        public static string UNDER_ASPNET_PHYSICAL = "_AspNetPhysicalPath";
        public static string UNDER_ASPNET_TARGET = "_AspNetTargetPath";
        public static string UNDER_ASPNET_VIRTUAL = "_AspNetVirtualPath";

        /// <summary>
        /// Macros paired with the CharacterSet values above: Unicode goes with UNICODE and
        /// _UNICODE, and MultiByte goes with _MBCS.
        /// </summary>
        public static string UNICODE = "UNICODE";
        public static string _UNICODE = "_UNICODE";
        public static string MULTIBYTE_CHARSET = "_MBCS";
    }
}
