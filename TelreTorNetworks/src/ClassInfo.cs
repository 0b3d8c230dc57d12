/*
 * Holds one registered class, identified by room number plus class password. Equals and
 * GetHashCode use only those two fields, so the host name and instructor address never affect
 * equality.
 */
namespace TelreTor.Networks
{
	public class ClassInfo
	{
		public override int GetHashCode()
		{
			string key = string.Format("{0}_{1}",this.RoomNumber, this.ClassPassword);
			return key.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ClassInfo other = obj as ClassInfo;
			return other != null && other.RoomNumber == this.RoomNumber && other.ClassPassword == this.ClassPassword;
		}

		public string ClassPassword = string.Empty;
		public string InstructorHostName = string.Empty;
		public string InstructorIPAddress = string.Empty;
		public string RoomNumber = string.Empty;

		public ClassInfo()
		{
		}
	}
}
