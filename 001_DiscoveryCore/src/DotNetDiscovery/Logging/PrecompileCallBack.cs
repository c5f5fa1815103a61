/*
 * Receives callbacks from an ASP.NET precompilation run and copies compiler and parse errors into
 * the discovery log as ERROR messages. Progress text is logged as INFO only when isDebug returns
 * true.
 */
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using System.CodeDom.Compiler;
using System.Web;
using System.Web.Compilation;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetUtils;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Logging {
  /// <summary>
  /// Represents a callback to log the different messages during the precompile.
  /// </summary>
  internal class PrecompileCallBack : ClientBuildManagerCallback {

    public override void ReportCompilerError(CompilerError error) {
      // The base implementation still runs first, and then the error text is forwarded.
      base.ReportCompilerError(error);
      LogManager.Instance.log(new Message(MessageType.ERROR, error.ErrorText));
    }

    public override void ReportParseError(ParserError error) {
      base.ReportParseError(error);
      LogManager.Instance.log(new Message(MessageType.ERROR, error.ErrorText));
    }

    public override void ReportProgress(string message) {
      if(isDebug()) {
        LogManager.Instance.log(new Message(MessageType.INFO, message));
      }
    }
  }
}
