using System.Globalization;
using System.Resources;

namespace IBM.StaticAnalyzer.DotNetDiscovery {

  /// <summary>
  /// Gives the text of the log messages, from the Messages resource of DotNetDiscovery.
  /// </summary>
  internal class Messages {

    private static readonly ResourceManager m_resources = new ResourceManager("IBM.StaticAnalyzer.DotNetDiscovery.Messages", typeof(Messages).Assembly);

    public static string GetString(string key) {
      return m_resources.GetString(key, CultureInfo.CurrentUICulture) ?? key;
    }

    public static string GetString(string key, params object[] args) {
      return string.Format(GetString(key), args);
    }
  }
}
