/*
 * Turns a valid web site, seen through an IProjectProvider, into one TargetData record. The record
 * carries the ProjectReader property set minus the framework version and the output assembly. An
 * invalid site adds nothing.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase {
    public class WebSiteReader : AbstractReader
    {  
        public WebSiteReader(IProjectProvider provider)
        {
            m_provider = provider;
        }

        override protected void read_()
        {
            // With no record added, the base getData calls read_ again on each request, so this
            // check repeats.
            if(m_provider.isValidProject())
            {
                TargetData data = new TargetData(m_provider.getName());
                data.addProperty(DotNetDiscoveryConstants.OUTPUT_PROP, m_provider.getOutput());
                // References are joined with a ';' after each non-empty entry.
                data.addProperty(DotNetDiscoveryConstants.REFERENCES_PROP, DotNetUtils.convertToString(m_provider.getReferences()));
                data.addProperty(DotNetDiscoveryConstants.CONFIGURATION_PROP, m_provider.getConfiguration());
                data.addProperty(DotNetDiscoveryConstants.SOURCES_PROP, m_provider.getSources());
                data.addProperty(DotNetDiscoveryConstants.PLATFORM_PROP, m_provider.getPlatform());
                data.addProperty(DotNetDiscoveryConstants.CONFIGURATIONS_PROP, m_provider.getAllConfigurations());
                data.addProperty(DotNetDiscoveryConstants.PLATFORMS_PROP, m_provider.getAllPlatforms());
                data.addProperty(DotNetDiscoveryConstants.PROJECT_FILE_PROP, m_provider.getProjectFile());

                addData(data);
            }
        }

        private IProjectProvider m_provider;
    }
}
