using IBM.StaticAnalyzer.DotNetDiscovery.Loaders;
using Microsoft.Build.Evaluation;

namespace IBM.StaticAnalyzer.DotNetDiscovery.Managers {

  /// <summary>
  /// This class manages all the global state for a given discovery run.
  /// Initialse relevant members once for each run.
  /// 
  /// The instance once initialised with a solution file can be used for all 
  /// projects or websites within the solution file.
  /// </summary>
  public class SolutionManager {

    #region Public

    public static SolutionManager Instance {
      get {
        // Double-checked locking. The volatile field lets the unlocked read skip the lock once an
        // instance exists, and the second check inside the lock stops two threads from each
        // creating one.
        if (m_instance == null) {
          lock (m_lock) {
            if (m_instance == null) {
              m_instance = new SolutionManager();
            }
          }
        }
        return m_instance;
      }
    }

    /// <summary>
    /// Initialize the state
    /// </summary>
    /// <param name="solution"></param>
    public void initialize(string solution) {
      // Every call replaces the solution shared by all callers, and Initialized stays true after
      // the first success.
      SolutionLoader sln_loader = new SolutionLoader(solution);
      m_solution = sln_loader.getSolution();
      m_solution_file = solution;
      // The fields are assigned only after the loader returns. If it throws, the previous solution
      // and flag are left as they were.
      m_initialized = true;
    }

    /// <summary>
    /// Get the solution project instance.
    /// Useful when we want to get consolidated evaluations from the complete solution
    /// </summary>
    /// <returns>the solution project</returns>
    public Project Solution {
      get {
        // Null until initialize has been called.
        return m_solution;
      }
    }

    public string SolutionFile {
      get {
        return m_solution_file;
      }
    }

    /// <summary>
    /// Whether the state has been initialized
    /// </summary>
    public bool Initialized {
      get {
        return m_initialized;
      }
    }

    #endregion Public

    #region Private

    private SolutionManager() {
    }

    #endregion Private

    #region Variables

    /// <summary>
    /// Current instance of the singleton
    /// </summary>
    private static volatile SolutionManager m_instance = null;
    private static object m_lock = new object();
    private Project m_solution;
    private string m_solution_file;
    private bool m_initialized = false;
    #endregion Variables
  }
}
