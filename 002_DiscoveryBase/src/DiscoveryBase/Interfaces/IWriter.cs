/*
 * Declares the output side of the process, which writes a whole list of TargetData at once.
 */
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public interface IWriter
    {
        void write(List<TargetData> targets);
    }
}
