using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Clear.Framework.WebAPI
{
    /// <summary>
    /// 扩展程序集加载
    /// </summary>
    public class ExtendedDefaultAssembliesResolver : System.Web.Http.Dispatcher.DefaultAssembliesResolver
    {
        public override ICollection<Assembly> GetAssemblies()
        {
            // Plug-ins are looked up next to the executable, not the current directory, so this
            // works when the process runs as a service.
            string exeDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string path = System.IO.Path.Combine(exeDirectory, "Plugins");
            string[] plugindlls = null;
            // The folder is created when missing, so the first start yields no plug-ins instead of
            // an error.
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            plugindlls = System.IO.Directory.GetFiles(path, "*.dll");
            if (plugindlls != null)
            {
                foreach (var dll in plugindlls)
                {
                    // Reads only the metadata; a file in the folder that is not a .NET assembly,
                    // such as a native dll, is skipped.
                    AssemblyName assemblyName;
                    try
                    {
                        assemblyName = AssemblyName.GetAssemblyName(dll);
                    }
                    catch (BadImageFormatException)
                    {
                        continue;
                    }
                    // Check if assembly was already loaded.
                    // This is important because we are loading assemblies from different locations.
                    if (!System.AppDomain.CurrentDomain.GetAssemblies().Any(assembly => AssemblyName.ReferenceMatchesDefinition(assembly.GetName(), assemblyName)))
                    {
                        // Loads by name, so the assembly must also be resolvable by the runtime's
                        // probing.
                        AppDomain.CurrentDomain.Load(assemblyName);
                    }
                }
            }
            // The base list comes from the AppDomain, so the plug-ins loaded above are included in
            // it.
            return base.GetAssemblies();
        }
    }
}
