/*
 * Network server wired to a ClassProtocolProcesser as its Processer. Shutting down or finalizing
 * clears the class registry, which also raises OnItemClear.
 */
namespace TelreTor.Networks
{
	public class TelreTorClassServer : TelreTorNetworkServerBase
	{
		private ClassProtocolProcesser _classProcesser = new ClassProtocolProcesser();

		public TelreTorClassServer()
		{
			this.Processer = _classProcesser;
		}

		~TelreTorClassServer()
		{
			this.Processer = null;
			if (_classProcesser != null)
				_classProcesser.Clear();
			_classProcesser = null;
		}

		protected override void OnShutdown()
		{
			if (_classProcesser != null)
				_classProcesser.Clear();
		}
	}
}
