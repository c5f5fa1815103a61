/*
 * Declares a reader with a read step and a getData method that returns TargetData entries.
 */
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public interface IReader
    {
        void read();
        List<TargetData> getData();
    }
}
