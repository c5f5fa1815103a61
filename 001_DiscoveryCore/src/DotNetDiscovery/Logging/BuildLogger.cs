/*
 * Forwards MSBuild events to the discovery log. Initialize subscribes a handler to each event the
 * logger cares about: project start and finish, messages, warnings and errors. Each handler passes
 * the event text to log with a matching message type. Ordinary build messages pass only when
 * isDebug returns true, while the other events are always forwarded.
 */
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using static IBM.StaticAnalyzer.DiscoveryBase.DotNetUtils;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Logging {

  /// <summary>
  /// Represents a build logger that forwards the log messages to the SA Discovery log.
  /// </summary>
  internal class BuildLogger : Logger {

    public override void Initialize(IEventSource source) {
      source.ProjectStarted += new ProjectStartedEventHandler(projectStarted);
      source.ProjectFinished += new ProjectFinishedEventHandler(projectFinished);
      source.MessageRaised += new BuildMessageEventHandler(messageRaised);
      source.WarningRaised += new BuildWarningEventHandler(warningRaised);
      source.ErrorRaised += new BuildErrorEventHandler(errorRaised);
    }

    private void projectStarted(object sender, ProjectStartedEventArgs e) {
      log(MessageType.INFO, e.Message);
    }

    private void projectFinished(object sender, ProjectFinishedEventArgs e) {
      log(MessageType.INFO, e.Message);
    }

    private void messageRaised(object sender, BuildMessageEventArgs e) {
      if (isDebug()) {
        log(MessageType.INFO, e.Message);
      }
    }

    private void warningRaised(object sender, BuildWarningEventArgs e) {
      log(MessageType.WARNING, e.Message);
    }

    private void errorRaised(object sender, BuildErrorEventArgs e) {
      log(MessageType.ERROR, e.Message);
    }

    /// <summary>
    /// Every handler goes through here, so each forwarded event reaches the shared LogManager
    /// instance as a Message of the given type.
    /// </summary>
    private void log(string type, string message) {
      LogManager.Instance.log(new Message(type, message));
    }
  }
}
