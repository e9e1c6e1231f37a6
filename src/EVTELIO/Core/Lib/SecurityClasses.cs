using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Web.Security;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;

namespace EVTELIO.Core.Lib
{
    /// <summary>
    /// Derives a DES key and IV from a password and salt by repeated MD5 hashing, producing 16
    /// bytes per segment.
    /// </summary>
    public class PKCSKeyGenerator
    {
        public byte[] Key
        {
            get { return key; }
        }

        public byte[] IV
        {
            get { return iv; }
        }

        /// <summary>
        /// A new transform is built on every access from the current key and IV.
        /// </summary>
        public ICryptoTransform Encryptor
        {
            get { return des.CreateEncryptor(key, iv); }
        }

        /// <summary>
        /// Filled only by Generate; the parameterless constructor leaves them unset until it is
        /// called.
        /// </summary>
        private byte[] key = new byte[8];
        private byte[] iv = new byte[8];
        private DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        public PKCSKeyGenerator() { }
        /// <summary>
        /// segments must be at least 1, because the key and IV are read from the first 16 bytes of
        /// output.
        /// </summary>
        public PKCSKeyGenerator(string keystring, byte[] salt, int md5iterations, int segments)
        {
            Generate(keystring, salt, md5iterations, segments);
        }

        /// <summary>
        /// Returns a crypto transform implementing PKCS5 for the given string and salt using md5iterations iterations of MD5 hashing
        /// </summary>
        public ICryptoTransform Generate(string keystring, byte[] salt, int md5iterations, int segments)
        {
            int hashlength = 16; //MD5 hash length in bytes
            // With segments = 2, output is 32 bytes, of which only the first 16 are used.
            byte[] output = new byte[hashlength * segments];
            byte[] passbytearray = Encoding.UTF8.GetBytes(keystring);

            // salt must not be null; the buffer holds the password bytes followed by the salt.
            byte[] saltedpassarray = new byte[passbytearray.Length + salt.Length];

            Array.Copy(passbytearray, saltedpassarray, passbytearray.Length);
            Array.Copy(salt, 0, saltedpassarray, passbytearray.Length, salt.Length);

            MD5 hashinstance = new MD5CryptoServiceProvider();

            //key generation loop
            byte[] hash = null;
            // Sized for a 16-byte digest followed by the salted password, which is what every
            // segment after the first hashes.
            byte[] reusearray = new byte[hashlength + saltedpassarray.Length];
            for (int i = 0; i < segments; ++i)
            {
                // md5iterations must be at least 1. With 0, the unhashed input is copied to
                // output, and that throws once it is longer than the space left.
                if (i == 0) hash = saltedpassarray;
                else
                {
                    Array.Copy(hash, reusearray, hash.Length);
                    Array.Copy(saltedpassarray, 0, reusearray, hash.Length, saltedpassarray.Length);
                    hash = reusearray;
                }

                //hash i times            
                for (int j = 0; j < md5iterations; ++j)
                    hash = hashinstance.ComputeHash(hash);

                //append the output
                Array.Copy(hash, 0, output, i * hashlength, hash.Length);
            }

            //build the 8 byte key and initialisation IV...
            Array.Copy(output, 0, key, 0, 8);
            // Key is output bytes 0–7 and IV bytes 8–15, so the first segment alone supplies both.
            Array.Copy(output, 8, iv, 0, 8);

            return Encryptor;
        }
    }

    #region Embed Resources To Dll
    /// <summary>
    /// A simple extension to embed a file as a resource. It allows
    /// you to embed a resource (.html .js .css anything), and use
    /// the path of the resource as if it was a file.
    /// 
    /// On application start: register 'AssemblyResourceProvider' as a
    ///                VirtualPathProvider in your application.
    ///  ie: VirtualPathProvider vp = new AssemblyResourceProvider();
    ///      System.Web.Hosting.HostingEnvironment.RegisterVirtualPathProvider(vp);
    /// In View: When specifying the path of your resource, use the following pattern instead: 
    ///                   "~/Plugins/YourFile.DLL/NamespaceOfYourFile.YourFile.html"
    ///                    With your own namespaces, filename, extension, and dll name of course.
    /// 
    /// In DLL: Ensure that your .html files are listed as Embeded Resources (Properties > Build Action)
    /// </summary>
    public class AssemblyResourceProvider : VirtualPathProvider {

        // One loaded copy of each plug-in DLL, loaded again only when the file has changed
        private static readonly Dictionary<string, KeyValuePair<DateTime, Assembly>> LoadedAssemblies = new Dictionary<string, KeyValuePair<DateTime, Assembly>>();

        /// <summary>
        /// Cached by full path and reloaded only when the file's last-write UTC time changes.
        /// Loading from a byte array leaves the DLL file free to be replaced, but earlier copies
        /// stay loaded in the app domain.
        /// </summary>
        internal static Assembly LoadAssembly(string assemblyPath) {

            // A missing file is not caught here; ReadAllBytes throws.
            var written = File.GetLastWriteTimeUtc(assemblyPath);
            // Concurrent requests share one Dictionary, so lookup and insert happen under a single
            // lock.
            lock (LoadedAssemblies) {
                KeyValuePair<DateTime, Assembly> loaded;
                if (!LoadedAssemblies.TryGetValue(assemblyPath, out loaded) || loaded.Key != written)
                    LoadedAssemblies[assemblyPath] = loaded = new KeyValuePair<DateTime, Assembly>(written, Assembly.Load(File.ReadAllBytes(assemblyPath)));
                return loaded.Value;
            }

        }

        private static bool IsAppResourcePath(string virtualPath) {

            String checkPath = VirtualPathUtility.ToAppRelative(virtualPath);
            // Case-insensitive, so "~/plugins/..." is also served from the DLL.
            return checkPath.StartsWith("~/Plugins/", StringComparison.InvariantCultureIgnoreCase);

        }

        // Override the API to check for existance of a file
        public override bool FileExists(string virtualPath) {
            
            if (!IsAppResourcePath(virtualPath))
                return base.FileExists(virtualPath);

            String checkPath = VirtualPathUtility.ToAppRelative(virtualPath);

            // ~/Plugins/MyPlugin.dll/NameSpace.Resource.html
            // temp[0] = ~
            // temp[1] = Plugins
            // temp[2] = MyPlugin.dll
            // temp[3] = NameSpace.Resource.html
            var temp = checkPath.Split('/');
            // Fewer than four segments cannot name both a DLL and a resource.
            if (temp.Length < 4)
                return false;

            // Root directory
            var rootDirectory = temp[1];

            // DLL Path
            var dllPath = temp[2];

            // ResourceName
            var resourceName = temp[3];

            // App Path OR Root Path
            var assemblyPath = Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, rootDirectory), dllPath);
            if (!File.Exists(assemblyPath))
                return false;

            var assembly = LoadAssembly(assemblyPath);

            // The resource name must match exactly, including case.
            if (assembly != null)
                return Array.Exists(assembly.GetManifestResourceNames(), r => r.Equals(resourceName));
            else
                return false ;

        }

        public override VirtualFile GetFile(string virtualPath) {

            // Existence is not checked here; Open returns null for an unknown resource.
            if (IsAppResourcePath(virtualPath))
                return new AssemblyResourceVirtualFile(virtualPath);

            else
                return base.GetFile(virtualPath);
            
        }

        public override CacheDependency GetCacheDependency(string virtualPath, System.Collections.IEnumerable virtualPathDependencies, DateTime utcStart) {

            if (IsAppResourcePath(virtualPath)) {
            
                String[] temp = VirtualPathUtility.ToAppRelative(virtualPath).Split('/');
                
                // Root directory
                var rootDirectory = temp[1];

                // DLL path
                var dllPath = temp[2];

                // Browse to path
                var assemblyPath = Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, rootDirectory), dllPath);

                // Cached output depends on the DLL file, so replacing the DLL invalidates it.
                return new CacheDependency(assemblyPath);
            
            }
            else return base.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart);

        }


    }
    #endregion
}
