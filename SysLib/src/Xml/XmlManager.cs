using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace SysLib.Xml
{
    /// <summary>
    /// Saves objects to XML files and loads them back with the XmlSerializer. Failures are
    /// reported through ExceptionManager in the current ExceptionMode: a failed save returns false
    /// and a failed load returns the default of T (null for classes).
    /// </summary>
    public static class XmlManager
    {
        private static Type[] _extraTypes = null;
        private static ExceptionMode _exceptionMode = ExceptionMode.Ignore;

        /// <summary>
        /// Types the serializer must know besides T, such as subclasses stored in T's members.
        /// </summary>
        public static Type[] ExtraTypes
        {
            get { return _extraTypes; }
            set { _extraTypes = value; }
        }

        /// <summary>
        /// What a failure does besides being reported.
        /// </summary>
        public static ExceptionMode ExceptionMode
        {
            get { return _exceptionMode; }
            set { _exceptionMode = value; }
        }

        private static XmlSerializer CreateSerializer(Type type)
        {
            return _extraTypes == null ? new XmlSerializer(type) : new XmlSerializer(type, _extraTypes);
        }

        /// <summary>
        /// Writes the object to the file, creating its folder when needed.
        /// </summary>
        public static bool SaveToFile<T>(string fileName, T obj)
        {
            try
            {
                string dir = Path.GetDirectoryName(fileName);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    CreateSerializer(typeof(T)).Serialize(stream, obj);
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report(ex, _exceptionMode, typeof(XmlManager), MethodBase.GetCurrentMethod());
                return false;
            }
        }

        /// <summary>
        /// Reads an object from the file; a missing or unreadable file gives the default of T.
        /// </summary>
        public static T LoadFromFile<T>(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                    return default(T);
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return (T)CreateSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Instance.Report(ex, _exceptionMode, typeof(XmlManager), MethodBase.GetCurrentMethod());
                return default(T);
            }
        }
    }
}
