/*
 * Reports through its exit code whether a Visual Studio servicing registry key exists. run returns
 * 0 when any listed version key is found under HKLM, through either the native path or the WOW64
 * path, and -1 otherwise. Arguments are ignored.
 */
using System;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;
using DiscoveryBase.Interfaces;
using Microsoft.Win32;

namespace DiscoveryBase
{
    public class VSChecker : IRunner
    {
        int IRunner.run()
        {
            int result = -1;

            if (keyExists(m_32path) || keyExists(m_64path))
            {
                result = 0;
            }
            
            return result;
        }

        void IRunner.setArgs(string[] args)
        {
        }

        /// <summary>
        /// Tries each version under the base path in list order and returns true on the first key
        /// that opens. The three listed exceptions give false, and any other exception propagates.
        /// </summary>
        private bool keyExists(string basekey)
        {
            try
            {
                using (RegistryKey main = Registry.LocalMachine)
                {
                    foreach (string key in m_keys)
                    {
                        using (RegistryKey curr = main.OpenSubKey(basekey + key))
                        {
                            if (curr != null)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            #pragma warning disable 0168
            catch (ArgumentNullException e)
            {
                //Swallow exception, return false
            }
            catch (ObjectDisposedException e)
            {
                //Swallow exception, return false
            }
            catch (System.Security.SecurityException e)
            {
                //Swallow exception, return false
            }
            #pragma warning restore 0168

            return false;
       }

        private string m_32path = "SOFTWARE\\Microsoft\\DevDiv\\VS\\Servicing\\";
		/// <summary>
		/// The Wow6432Node path is where 32-bit registry entries live on 64-bit Windows.
		/// </summary>
		private string m_64path = "SOFTWARE\\Wow6432Node\\Microsoft\\DevDiv\\VS\\Servicing\\";
        private string[] m_keys = {"10.0", "11.0", "12.0", "14.0", "15.0", "16.0"};
    }
}
