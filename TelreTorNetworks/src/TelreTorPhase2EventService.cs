/*
 * Shared notifier for client activity, reached through the static Instance. The Phase2 processor
 * raises OnRegister and OnAnswer with a TelreTorPhase2Info, and OnItemClear when its cache is
 * cleared.
 */
using System;

namespace TelreTor.Networks
{
	public delegate void TelreTorPhase2ItemChangedEventHander(object sender, TelreTorPhase2Info value);

	public class TelreTorPhase2EventService
	{
		public event TelreTorPhase2ItemChangedEventHander OnRegister;
		public event TelreTorPhase2ItemChangedEventHander OnAnswer;
		public event EventHandler OnItemClear;

		private static object _lockObj = new object();
		private static TelreTorPhase2EventService _singleton = null;

		public TelreTorPhase2EventService()
		{
		}

		public static TelreTorPhase2EventService Instance
		{
			get
			{
				if (_singleton == null)
				{
					lock (_lockObj)
					{
						_singleton = new TelreTorPhase2EventService();
					}
				}
				return _singleton;
			}
		}

		/// <summary>
		/// Handlers run on the caller's thread before the ack is built, so they hold up the reply.
		/// With no subscribers the call does nothing.
		/// </summary>
		public void RaiseOnRegister(TelreTorPhase2Info nInfo)
		{
			if (OnRegister != null)
			{
				OnRegister(this, nInfo);
			}
		}

		public void RaiseOnAnswer(TelreTorPhase2Info nInfo)
		{
			if (OnAnswer != null)
			{
				OnAnswer(this, nInfo);
			}
		}

		public void RaiseOnItemClear()
		{
			if (OnItemClear != null)
			{
				OnItemClear(this, EventArgs.Empty);
			}
		}

	}
}
