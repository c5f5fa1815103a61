/*
 * Supplies the type strings INFO, WARNING and ERROR that loggers compare against and print.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase.Logging
{
    public class MessageType
    {
        public static string INFO = "INFO";
        public static string WARNING = "WARNING";
        public static string ERROR = "ERROR";
    }
}
