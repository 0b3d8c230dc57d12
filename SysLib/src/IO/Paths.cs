using System;
using System.IO;
using System.Reflection;

namespace SysLib.IO
{
    /// <summary>
    /// Well-known folders and names of the running application.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// Per-user folders.
        /// </summary>
        public static class Apps
        {
            /// <summary>
            /// The user's local application data folder.
            /// </summary>
            public static string LocalApplicationDataDirectory
            {
                get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
            }
        }

        /// <summary>
        /// Names of the application's assemblies.
        /// </summary>
        public static class Assemblies
        {
            /// <summary>
            /// The folder the application runs from, where its assemblies and plug-ins lie.
            /// </summary>
            public static string ApplicationDirectory
            {
                get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, '\\'); }
            }

            /// <summary>
            /// The file name of the program, without its extension.
            /// </summary>
            public static string ApplicationFileName
            {
                get
                {
                    Assembly entry = Assembly.GetEntryAssembly();
                    return entry != null ? GetAssemblyFileName(entry) : AppDomain.CurrentDomain.FriendlyName;
                }
            }

            /// <summary>
            /// The file name of an assembly, without its extension.
            /// </summary>
            public static string GetAssemblyFileName(Assembly assembly)
            {
                return Path.GetFileNameWithoutExtension(assembly.Location);
            }
        }

        /// <summary>
        /// Rolling of files that grow, such as logs.
        /// </summary>
        public static class Rolling
        {
            /// <summary>
            /// Moves file to file.1, file.1 to file.2 and so on, keeping at most limit old copies.
            /// </summary>
            public static void RollFile(string fileName, uint limit)
            {
                if (limit == 0)
                {
                    File.Delete(fileName);
                    return;
                }
                string last = fileName + "." + limit;
                if (File.Exists(last))
                    File.Delete(last);
                for (uint i = limit - 1; i >= 1; i--)
                {
                    string src = fileName + "." + i;
                    if (File.Exists(src))
                        File.Move(src, fileName + "." + (i + 1));
                }
                if (File.Exists(fileName))
                    File.Move(fileName, fileName + ".1");
            }
        }
    }
}
