using System;
using System.Collections;
using System.Management;
using System.Reflection;

namespace SysLib.WMI
{
	/// <summary>
	/// Runs a WMI query for the class named like a type (e.g. Win32_Share) and copies each
	/// result's values into a new instance of that type, property by property of the same name.
	/// </summary>
	public static class WMIWin32
	{
		/// <summary>
		/// Returns an array of the given type, one element per WMI object. WMI is a Windows
		/// service: elsewhere this throws PlatformNotSupportedException.
		/// </summary>
		public static Array Query(WMIConnection connection, Type type)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				throw new PlatformNotSupportedException("WMI queries need Windows.");

			ArrayList items = new ArrayList();
			ManagementScope scope = connection.CreateScope();
			scope.Connect();
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM " + type.Name)))
			{
				foreach (ManagementBaseObject obj in searcher.Get())
				{
					object item = Activator.CreateInstance(type);
					foreach (PropertyData data in obj.Properties)
					{
						PropertyInfo pi = type.GetProperty(data.Name);
						if (pi == null || !pi.CanWrite || data.Value == null)
							continue;
						if (pi.PropertyType.IsEnum)
							pi.SetValue(item, Enum.ToObject(pi.PropertyType, Convert.ToInt64(data.Value)), null);
						else
							pi.SetValue(item, Convert.ChangeType(data.Value, pi.PropertyType), null);
					}
					items.Add(item);
				}
			}
			return items.ToArray(type);
		}
	}
}
