/*
 * Extends IProjectProvider with C++ build settings, each returned as a string, plus a flag saying
 * whether the project is managed.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public interface ICppProjectProvider : IProjectProvider
    {
        string getCompilerOptions();

        string getMacros();

        string getIncludePaths();

        string getVisualStudioVersion();

        string getPlatformArchitecture();

        string getIntermediateOutputPath();

        string getHeaders();

        bool isManaged();
    }
}
