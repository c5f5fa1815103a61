/*
 * Describes one assembly file as a single TargetData record. read_ first checks that the file has
 * a readable assembly identity. If it does, read_ records the runtime version, the referenced
 * assemblies that cannot be resolved, and the namespaces of the file's types. If it does not,
 * read_ records only that the file is not an assembly. All inspection uses reflection-only loads,
 * so the target's code is not executed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;

namespace IBM.StaticAnalyzer.DiscoveryBase {
    public class AssemblyReader : AbstractReader
    {
        public AssemblyReader(string assembly)
        {
            m_assembly = assembly;
        }

        protected override void read_()
        {
            TargetData data = new TargetData(m_assembly);
            // Only zero counts as success; the negative codes from loadAssembly are not told apart
            // here.
            if (loadAssembly() == 0)
            {
                data.addProperty(DotNetDiscoveryConstants.ASSEMBLY_PROP, "true");
                data.addProperty(DotNetDiscoveryConstants.FRAMEWORK_PROP, getVersion());
                data.addProperty(DotNetDiscoveryConstants.MISSING_REFERENCES, getMissingReferences());
                data.addProperty(DotNetDiscoveryConstants.NAMESPACES, getNamespaces());
            }
            else
            {
                data.addProperty(DotNetDiscoveryConstants.ASSEMBLY_PROP, "false");
            }

            addData(data);
        }

        /// <summary>
        /// GetAssemblyName reads the file's identity without loading it. A missing file, a
        /// non-assembly image and an index fault each map to their own negative code, and any other
        /// exception propagates.
        /// </summary>
        private int loadAssembly()
        {
            //NOTE: This assembly will ONLY be loaded to get data, so do not need to load it
            try
            {
                AssemblyName.GetAssemblyName(m_assembly);
            }
            catch (FileNotFoundException e)
            {
                return -1;
            }
            catch (BadImageFormatException e)
            {
                return -2;
            }
            catch (IndexOutOfRangeException e)
            {
                return -3;
            }

            return 0;
        }

        private string getVersion()
        {
            // Any failure to load leaves the version empty rather than failing the read.
            string version = string.Empty;
            try
            {
                version = Assembly.ReflectionOnlyLoadFrom(m_assembly).ImageRuntimeVersion;
            }
            catch (Exception)
            {
            }
            return version;
        }

        private string getMissingReferences()
        {
            string missingRefs = string.Empty;

            AssemblyName[] refs = Assembly.ReflectionOnlyLoadFrom(m_assembly).GetReferencedAssemblies();
            foreach (AssemblyName reference in refs)
            {
                if(!loadReference(reference))
                {
                    // Each unresolved reference is appended with the dll extension and a ';', so
                    // two misses give "A.dll;B.dll;" with a trailing separator.
                    missingRefs += reference.Name + DotNetDiscoveryConstants.DLL_EXT + DotNetDiscoveryConstants.SPLITTER;
                }
            }

            return missingRefs;
        }

        /// <summary>
        /// Returns true once the reference loads by its full display name. Load and not-found
        /// failures fall back to the target's own directory, and any other exception counts the
        /// reference as missing.
        /// </summary>
        private bool loadReference(AssemblyName name)
        {
            //First try loading from the current context (i.e. GAC)
            try
            {
                Assembly.ReflectionOnlyLoad(name.ToString());
            }
            catch (FileLoadException e)
            {
                return loadFromDirectory(name);
            }
            catch (FileNotFoundException e)
            {
                return loadFromDirectory(name);
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }

        //If it is not found elsewhere, check if it can be found in the same directory the target being scanned is located. 
        private bool loadFromDirectory(AssemblyName name)
        {
            // The lookup uses only the simple name plus the dll extension in the target's
            // directory, so version and culture play no part in this fallback.
            string path = Path.GetDirectoryName(m_assembly);

            try
            {
                Assembly.ReflectionOnlyLoadFrom(Path.Combine(path, name.Name + DotNetDiscoveryConstants.DLL_EXT));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private string getNamespaces()
        {
            Assembly assembly = Assembly.ReflectionOnlyLoadFrom(m_assembly);
            Type[] types;
            // When some types cannot load, the exception's Types array holds null in their slots;
            // filtering those out keeps the namespaces of the types that did load.
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                //Load whatever we have and not the entire thing
                types = e.Types.Where(t => t != null).ToArray();
            }
            
            // The set drops repeated namespaces, so types in N1, N1 and N2 give the two entries N1
            // and N2, each followed by ';'. Types in the global namespace add a null, which
            // convertToString skips just as it skips empty strings.
            HashSet<string> list = new HashSet<string>();
            foreach (Type type in types)
            {
                list.Add(type.Namespace);
            }

            return DotNetUtils.convertToString(list.ToList());
        }

        private string m_assembly;
    }
}
