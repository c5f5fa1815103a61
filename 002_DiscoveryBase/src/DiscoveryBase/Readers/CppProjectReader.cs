/*
 * Reads a C++ project through its provider. Managed projects go through the inherited
 * ProjectReader path, so they get the .NET property set and its validity check. Native projects
 * get one record of compiler options, macros, include paths, sources, headers, Visual Studio
 * version, configurations and platforms, added without a validity check.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase {
    public class CppProjectReader : ProjectReader
    {
        public CppProjectReader(ICppProjectProvider provider)
            : base(provider)
        {
            // Kept here as the C++ provider type because the base class stores its own private
            // copy typed only as IProjectProvider.
            m_provider = provider;
        }

        override protected void read_()
        {
            if (m_provider.isManaged())
            {
                base.read_(); //Use standard .NET read operation
                return;
            }
            
            // Each key is added once; addProperty throws on a repeated key, so a new property
            // needs its own constant.
            TargetData data = new TargetData(m_provider.getName());
            data.addProperty(DotNetDiscoveryConstants.PROJECT_FILE_PROP, m_provider.getProjectFile());
            data.addProperty(DotNetDiscoveryConstants.COMPILER_OPTS_PROP, m_provider.getCompilerOptions());
            data.addProperty(DotNetDiscoveryConstants.MACROS_PROP, m_provider.getMacros());
            data.addProperty(DotNetDiscoveryConstants.INCLUDES_PROP, m_provider.getIncludePaths());
            data.addProperty(DotNetDiscoveryConstants.SOURCES_PROP, m_provider.getSources());
            data.addProperty(DotNetDiscoveryConstants.HEADERS_PROP, m_provider.getHeaders());
            data.addProperty(DotNetDiscoveryConstants.VS_VERSION_PROP, m_provider.getVisualStudioVersion());
            data.addProperty(DotNetDiscoveryConstants.CONFIGURATION_PROP, m_provider.getConfiguration());
            data.addProperty(DotNetDiscoveryConstants.PLATFORM_PROP, m_provider.getPlatform());
            data.addProperty(DotNetDiscoveryConstants.CONFIGURATIONS_PROP, m_provider.getAllConfigurations());
            data.addProperty(DotNetDiscoveryConstants.PLATFORMS_PROP, m_provider.getAllPlatforms());
            data.addProperty(DotNetDiscoveryConstants.PLATFORM_ARCHITECTURE_PROP, m_provider.getPlatformArchitecture());
            data.addProperty(DotNetDiscoveryConstants.INTERMEDIATE_OUTPUT_PATH_PROP, m_provider.getIntermediateOutputPath());

            addData(data);
        }

        private ICppProjectProvider m_provider;
    }
}
