using System;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public class CPPUtils
    {
        /*Microsoft's platform tool set looks like v142 for VS2019
          ElnoLin expects just the number: 142 so that he can turn 142 into 14.2.
         */
        public static string getVersionFromPlatformToolset(string toolset)
        {
            if ( toolset != null && !toolset.Equals(String.Empty))
            {
                // strip out leading v
                if(toolset.ToLower().StartsWith("v"))
                {
                    toolset = toolset.Remove(0, 1);
                }

                //strip out anything after the major.minor version
                if(toolset.Length > 3)
                {
                    toolset = toolset.Substring(0, 3);
                }

                // put the '.' in the right location
                toolset = toolset.Insert(toolset.Length - 1, ".");
            }
            
            // easy way to test if we have a number.
            double number;
            // The parse only validates; the string form is returned, or null when it is not
            // numeric.
            if(Double.TryParse(toolset, out number))
            {
                return toolset;
            }

            return null;
        }
      }
}
