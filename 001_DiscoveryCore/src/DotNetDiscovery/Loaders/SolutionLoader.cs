/*
 * Turns a .sln file into an MSBuild Project: SolutionWrapperProject generates the wrapper project
 * XML, which is read from memory and loaded into the global project collection. After a successful
 * load, SolutionDir is set as a global property on that collection so projects loaded there can
 * resolve it. getSolution loads on first use and re-evaluates the result; load failures are only
 * logged and leave it null.
 */
using Microsoft.Build.Evaluation;
using IBM.StaticAnalyzer.DiscoveryBase;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using System.IO;
using System.Text;
using System.Xml;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Loaders
{
    class SolutionLoader : ILoader
    {
        private Project m_solution;
        private string m_solution_file;

        public SolutionLoader(string solution)
        {
            m_solution_file = solution;          
        }

        /// <summary>
        /// load the solution and generate wrapper an XML file
        /// </summary>
        public void load()
        {
            try
            {
                string bufferContent = Microsoft.Build.BuildEngine.SolutionWrapperProject.Generate(m_solution_file, null, null);
                // The generated text is encoded as UTF-16 bytes and parsed from memory, so no
                // wrapper file is written to disk; DTD processing is prohibited.
                XmlTextReader reader = new XmlTextReader(new MemoryStream(Encoding.Unicode.GetBytes(bufferContent)));
                reader.DtdProcessing = DtdProcessing.Prohibit;
                m_solution = ProjectCollection.GlobalProjectCollection.LoadProject(reader);
                setSolutionDir();
            }
            catch (System.Exception e)
            {
                LogManager.Instance.log(new Message(MessageType.ERROR, Messages.GetString("solution.load.error")), e);
            }
        }

        /// <summary>
        /// return the loaded solution
        /// </summary>
        /// <returns>the loaded solution</returns>
        public Project getSolution()
        {
            if (m_solution == null)
            {
                load();
            }
            if(m_solution!=null)
                m_solution.ReevaluateIfNecessary();
            return m_solution;
        }

        private void setSolutionDir()
        {
            // E.g. C:\src\App.sln gives C:\src with a trailing backslash added.
            string solutionDir = Path.GetDirectoryName(m_solution_file) + DotNetDiscoveryConstants.BACKSLASH;
            ProjectCollection.GlobalProjectCollection.SetGlobalProperty(DotNetDiscoveryConstants.SOLUTIONDIR, solutionDir);
        }
    }
}
