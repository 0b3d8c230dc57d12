/*
 * Describes one client's registration or answer. Address is its only identity: hashing formats it
 * as a string and Equals compares hash codes, so records with the same address compare equal
 * whatever their other fields.
 */
namespace TelreTor.Networks
{
	public class TelreTorPhase2Info
	{
		public int InstanceID;
		public int Address = 0;
		public int Gender = 0;
		public string IP = string.Empty;
        public string ClassPassword = string.Empty;
        public string Group = "N";
        public string CardID = string.Empty;
		public string FirstName = string.Empty;
		public string LastName = string.Empty;
		public string Answer = string.Empty;

		public TelreTorPhase2Info()
		{
		}

		public override int GetHashCode()
		{
			return string.Format("{0}", this.Address).GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj.GetHashCode() == this.GetHashCode();
		}
	}
}
