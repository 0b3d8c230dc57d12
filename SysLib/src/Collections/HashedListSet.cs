using System.Collections;
using SysLib.DesignPatterns.Containment.Wrappers;
namespace SysLib.Collections
{
	/// <summary>
	/// A HashedListSet that is backed by a HashList object
	/// </summary>
	public class HashedListSet: DictionarySet
	{
		private Hashlist _set;
		public HashedListSet(): base()
		{
			_set = new Hashlist();
			InternalDictionary = _set;
		}
		
		/// <summary>
		/// Chains to the default constructor so the backing list exists before AddAll runs.
		/// </summary>
		public HashedListSet(ICollection initialValues): this()
		{
			AddAll(initialValues);
		}
	}
}
