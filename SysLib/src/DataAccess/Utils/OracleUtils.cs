/*
 * Makes sure the five Oracle client DLLs sit in the executable's directory, restoring them from an
 * embedded 7z archive when they do not. InstallOracle10gClientDll checks the files and clears any
 * partial set. It then calls CreateOracle10gClient7z to write the archive beside the executable,
 * decompresses it there, and removes it with DeleteOracle10gClient7z. Failures are reported to
 * ExceptionManager in Ignore mode and show to callers only as a false result.
 */
using System;
using System.IO;
using SysLib.Utils;
using System.Reflection;
using System.Windows.Forms;
using SysLib.Compressions;


namespace SysLib.DataAccess.Utils
{
    public class OracleUtils
    {
        /// <summary>
        /// An archive already on disk is reused as is and counts as success. Otherwise the manifest
        /// resource is copied byte by byte for stream.Length bytes. A missing resource returns
        /// false without a report, while any exception is reported and returns false.
        /// </summary>
        private static bool CreateOracle10gClient7z()
        {
            string datafile = Path.GetDirectoryName(Application.ExecutablePath) + "\\ora10g.7z";
            if(!File.Exists(datafile))
            {
                try
                {
                    Assembly assembly = Assembly.GetAssembly(typeof(ResourceConsts));
                    Stream stream = assembly.GetManifestResourceStream("SysLib.Resource.DataAccess.ora10g.7z");
                    if(stream == null)
                        return false;

                    FileStream fs = new FileStream(datafile, FileMode.CreateNew);
                    for(int i = 0; i < stream.Length; i++ )
                    {
                        fs.WriteByte((byte)(stream.ReadByte()));
                    }
                    fs.Flush();
                    fs.Close();
                    fs = null;
                    stream.Close();
                    stream = null;
                    return true;
                }
                catch
                {
                    ExceptionManager.Instance.Report("Oracle 10g instance client library not in resource file.", ExceptionMode.Ignore, typeof(OracleUtils).Name, MethodBase.GetCurrentMethod().Name);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true when the file is absent or was deleted, and false only if deletion throws.
        /// </summary>
        private static bool DeleteOracle10gClient7z()
        {
            string datafile = Path.GetDirectoryName(Application.ExecutablePath) + "\\ora10g.7z";
            if(File.Exists(datafile))
            {
                try
                {
                    File.Delete(datafile);
                    return true;
                }
                catch(Exception err)
                {
                    ExceptionManager.Instance.Report(err, ExceptionMode.Ignore, typeof(OracleUtils).Name, MethodBase.GetCurrentMethod().Name);
                    return false;
                }
            }
            return true;
        }
        public static bool InstallOracle10gClientDll()
        {
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            string[] a_assemblies = new string[]{
                "\\oci.dll",
                "\\orannzsbb10.dll",
                "\\oraocci10.dll",
                "\\oraociei10.dll",
                "\\oraociicus10.dll"};
            // is_full becomes true as soon as any one of the files is missing. When all are
            // present nothing else is done.
            bool is_full = false;
            foreach(string assembly in a_assemblies)
            {
                if(!File.Exists(path + assembly))
                {
                    is_full = true;
                    break;
                }
            }
            if(is_full)
            {
                // Deletes whichever DLLs do exist, so the set after extraction comes entirely from
                // the archive. The first file that cannot be deleted stops the install with false.
                foreach(string assembly in a_assemblies)
                {
                    if(File.Exists(path + assembly))
                        try
                        {
                            File.Delete(path + assembly);
                        }
                        catch(Exception err)
                        {
                            ExceptionManager.Instance.Report("Cannot delete file : " + path + assembly, err, ExceptionMode.Ignore, typeof(OracleUtils).Name, MethodBase.GetCurrentMethod().Name);
                            return false;
                        }
                }
                // Returns true once the archive is decompressed, whether or not the archive file
                // could then be removed.
                if(CreateOracle10gClient7z())
                {
                    SevenZipManager.Decompress(path + "\\ora10g.7z");
                    DeleteOracle10gClient7z();
                    return true;
                }
                else
                {
                    ExceptionManager.Instance.Report("Cannot Find Oracle 10g instance client.", ExceptionMode.Ignore, typeof(OracleUtils).Name, MethodBase.GetCurrentMethod().Name);
                    return false;
                }
            }
            return true;
        }
    }
}
