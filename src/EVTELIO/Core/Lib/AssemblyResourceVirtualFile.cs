/*
 * Serves a file under ~/Plugins/ from a resource embedded in a plug-in DLL;
 * AssemblyResourceProvider.GetFile creates it, and ASP.NET calls Open to read the content.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Reflection;

namespace EVTELIO.Core.Lib {
    public class AssemblyResourceVirtualFile : VirtualFile {

        private readonly string _path;

        public AssemblyResourceVirtualFile(string virtualPath)
            : base(virtualPath) {

            // Stored app-relative, so the split in Open starts with the "~" segment whatever form
            // the virtual path had.
            _path = VirtualPathUtility.ToAppRelative(virtualPath);

        }

        public override Stream Open() {

            // ~/Plugins/MyPlugin.dll/NameSpace.Resource.html
            // temp[0] = ~
            // temp[1] = Plugins
            // temp[2] = MyPlugin.dll
            // temp[3] = NameSpace.Resource.html
            var temp = _path.Split('/');

            // Plugins directory
            var rootDirectory = temp[1];
            // DLL file
            var dllPath = temp[2];
            // Resource Name
            var resourceName = temp[3];

            // App Path OR Root Path
            var assemblyPath = Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, rootDirectory), dllPath);
            // LoadAssembly reuses the copy loaded earlier unless the DLL's last write time has
            // changed.
            var assembly = AssemblyResourceProvider.LoadAssembly(assemblyPath);

            if (assembly != null)
                return assembly.GetManifestResourceStream(resourceName);

            return null;

        }

    }

}
