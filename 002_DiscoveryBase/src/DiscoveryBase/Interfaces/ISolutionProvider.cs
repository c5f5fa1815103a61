/*
 * Exposes a solution's version string plus its projects and web sites as lists of strings.
 */
using System;
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public interface ISolutionProvider
    {
        List<String> getProjects();
        List<String> getWebSites();

        string getVersion();
    }
}
