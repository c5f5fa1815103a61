/*
 * Runs discovery over a list of target paths. For each path given through setArgs, it asks the
 * reader factory for a reader and passes that reader's TargetData list to the writer. Paths for
 * which the factory returns no reader are skipped. A StaticAnalyzerException is logged as an error
 * and rethrown, and the log manager is shut down however run exits.
 */
using DiscoveryBase.Interfaces;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public class DiscoveryRunner : IRunner
    {            
        public DiscoveryRunner(IWriter writer, IReaderFactory factory)
        {
            m_writer = writer;
            m_factory = factory;
            // Empty until setArgs is called, so calling run first writes nothing and returns 0.
            m_items = new string[0];
        }

        int IRunner.run()
        {
            try
            {
                foreach(string item in m_items)
                {
                    IReader reader = m_factory.getReader(item);
                    if(reader != null)
                    {
                        m_writer.write(reader.getData());
                    }
                }
            }
            catch (StaticAnalyzerException e)
            {
                LogManager.Instance.log(new Message(MessageType.ERROR, e.Message));
                throw;
            }
            finally
            {
                IBM.StaticAnalyzer.DiscoveryBase.Logging.LogManager.Instance.shutdown();
            }
            return 0;
        }

        void IRunner.setArgs(string[] args)
        {
            m_items = args;
        }

        private IWriter m_writer;
        private IReaderFactory m_factory;
        private string[] m_items;
    }
}
