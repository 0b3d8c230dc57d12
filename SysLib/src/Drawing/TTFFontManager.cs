using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SysLib.Drawing
{
	/// <summary>
	/// The TrueType fonts the library can load by name.
	/// </summary>
	public enum TTFFontNames
	{
		SubWay
	}

	/// <summary>
	/// Loads TrueType fonts that ship embedded in this library (a manifest resource whose name
	/// ends with "&lt;name&gt;.ttf") into a private font collection, once per font. A font that is
	/// not embedded falls back to the generic monospace family at the same size.
	/// </summary>
	public class TTFFontManager
	{
		private static TTFFontManager _instance;
		private static readonly object _lock = new object();

		private PrivateFontCollection _fonts = new PrivateFontCollection();
		private Dictionary<TTFFontNames, FontFamily> _families = new Dictionary<TTFFontNames, FontFamily>();

		private TTFFontManager()
		{
		}

		public static TTFFontManager Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
						_instance = new TTFFontManager();
					return _instance;
				}
			}
		}

		/// <summary>
		/// A new font of the given size in points; the caller disposes it.
		/// </summary>
		public Font LoadFont(TTFFontNames name, float size)
		{
			FontFamily family = GetFamily(name);
			return new Font(family ?? FontFamily.GenericMonospace, size, FontStyle.Regular, GraphicsUnit.Point);
		}

		private FontFamily GetFamily(TTFFontNames name)
		{
			lock (_lock)
			{
				FontFamily family;
				if (_families.TryGetValue(name, out family))
					return family;

				family = null;
				Assembly asm = typeof(TTFFontManager).Assembly;
				string suffix = name.ToString() + ".ttf";
				foreach (string resource in asm.GetManifestResourceNames())
				{
					if (!resource.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
						continue;
					using (Stream stream = asm.GetManifestResourceStream(resource))
					{
						byte[] data = new byte[stream.Length];
						stream.Read(data, 0, data.Length);
						IntPtr memory = Marshal.AllocCoTaskMem(data.Length);
						Marshal.Copy(data, 0, memory, data.Length);
						// The collection keeps reading the memory, so it is never freed.
						_fonts.AddMemoryFont(memory, data.Length);
						family = _fonts.Families[_fonts.Families.Length - 1];
					}
					break;
				}
				_families[name] = family;
				return family;
			}
		}
	}
}
