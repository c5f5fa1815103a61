/*
 * Describes one project for discovery: its file and name, build output, references and sources,
 * the chosen platform and configuration alongside all available ones, and a validity check.
 */
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public interface IProjectProvider
    {
        string getProjectFile();

        string getName();

        string getOutput();

        string getFrameworkVersion();

        List<string> getReferences();

        string getSources();

        bool isValidProject();

        string getOutputAssembly();

        string getPlatform();

        string getAllPlatforms();

        string getConfiguration();

        string getAllConfigurations();
    }
}
