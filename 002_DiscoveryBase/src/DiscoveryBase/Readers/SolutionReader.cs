/*
 * Builds a solution's data by reading each of its projects and then each of its web sites, using
 * readers from the factory. Only the first record that each child reader produces is kept. A
 * failure in one child is logged, and the loop moves on to the next.
 */
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using System;
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
  public class SolutionReader : AbstractReader
    {   
        public SolutionReader(ISolutionProvider provider, IReaderFactory factory)
        {
            m_provider = provider;
            m_factory = factory;
        }

        override protected void read_()
        {
            //Projects
            readProjects(m_provider.getProjects());

            //Web Sites
            readProjects(m_provider.getWebSites());
        }

        private void readProjects(List<string> projects)
        {
            foreach (string project in projects)
            {
                try
                {
                    IReader reader = m_factory.getReader(project);
                    if (reader != null)
                    {
                        // read() runs the child's read_ before getData is called; if that produced
                        // nothing, getData reads once more.
                        reader.read();
                        if (reader.getData().Count > 0)
                        {
                            addData(reader.getData()[0]);
                        }
                    }
                }
                catch(Exception e)
                {
                    LogManager.Instance.log(new Message(MessageType.ERROR, e.Message));
                }
            }
        }

        private ISolutionProvider m_provider;
        private IReaderFactory m_factory;
    }
}
