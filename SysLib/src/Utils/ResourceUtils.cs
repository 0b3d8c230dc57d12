/*
 * Reads embedded manifest resources from a given assembly, either as a raw stream or decoded into
 * an Image. GetImage builds on GetStream, so both follow one error policy: an exception is
 * reported to ExceptionManager in Ignore mode, then rethrown if the static ShowException flag is
 * set and otherwise turned into null. A resource that is not found also yields null rather than an
 * exception.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;

using ResourceManager = System.Resources.ResourceManager;
using ResourceSet = System.Resources.ResourceSet;
using SysLib.Reflection;

namespace SysLib.Utils {
    public sealed class ResourceUtils {
        //---------------------------------------------------------
        static bool _showException = false;
        //---------------------------------------------------------
        [System.ComponentModel.Description("Get/Set to show exception")]
        public static bool ShowException {
            get { return _showException; }
            set { _showException = value; }
        }
        //---------------------------------------------------------
        public static Stream GetStream(Assembly assembly, string resourceName) {
            if (assembly == null)
                return null;
            // An empty name returns null, but a null name throws when Length is read, since this
            // check is outside the try.
            if (resourceName.Length <= 0)
                return null;
            Stream s;
            try {
                s = assembly.GetManifestResourceStream(resourceName);
                if (s != null)
                    return s;
                return null;
            }
            catch (Exception ex) {
                ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(ResourceUtils), MethodBase.GetCurrentMethod());                
                if (_showException) throw ex;
                return null;
            }
        }
        //---------------------------------------------------------
        public static Image GetImage(Assembly assembly, string resourceImageName) {
            Stream s = GetStream(assembly, resourceImageName);
            Image img = null;
            if (s != null) {
                try {
                    // Image.FromStream needs its stream to stay open for the image's whole life,
                    // so the stream is not disposed here.
                    img = Image.FromStream(s);
                }
                catch (Exception ex) {
                    ExceptionManager.Instance.Report(ex, ExceptionMode.Ignore, typeof(ResourceUtils), MethodBase.GetCurrentMethod());                    
                    if (_showException) throw ex;
                    return null;
                }
            }
            s = null;
            return img;
        }
        //---------------------------------------------------------
    }
    //-----------------------------------------
}
