using IBM.StaticAnalyzer.DiscoveryBase;
using System;
using System.Collections.Generic;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetDiscoveryConstants;

namespace IBM.StaticAnalyzer.DotNetDiscovery {

  /// <summary>
  /// Writes each target to the standard output, one key=value line for each fact.
  /// </summary>
  internal class ConsoleWriter : IWriter {

    public void write(List<TargetData> targets) {
      foreach (TargetData target in targets) {
        Console.WriteLine(TARGET_PROP + EQUALS + target.Name);
        foreach (var property in target.Properties) {
          Console.WriteLine(property.Key + EQUALS + property.Value);
        }
      }
      Console.WriteLine(EOF);
    }
  }
}
