/*
 * Broadcasts changes to the registered-class list. The class protocol processor calls the Raise
 * methods through the shared Instance. Subscribers receive the ClassInfo that was added or
 * removed, or a bare clear notice.
 */
using System;

namespace TelreTor.Networks
{
	public delegate void InquiryItemChangedEventHander(object sender, ClassInfo value);

	public class ClassInquiryEventService
	{
		public event InquiryItemChangedEventHander OnItemAdded;
		public event InquiryItemChangedEventHander OnItemRemoved;
		public event EventHandler OnItemClear;

		private static object _lockObj = new object();
		private static ClassInquiryEventService _singleton = null;

		public ClassInquiryEventService()
		{
		}

		public static ClassInquiryEventService Instance
		{
			get
			{
				if (_singleton == null)
				{
					lock (_lockObj)
					{
						_singleton = new ClassInquiryEventService();
					}
				}
				return _singleton;
			}
		}

		/// <summary>
		/// Handlers run synchronously on the caller's thread, so a slow subscriber delays the
		/// protocol reply. With no subscribers the call does nothing.
		/// </summary>
		public void RaiseOnItemAdded(ClassInfo nInfo)
		{
			if (OnItemAdded != null)
			{
				OnItemAdded(this,nInfo);
			}
		}

		public void RaiseOnItemRemoved(ClassInfo oldInfo)
		{
			if (OnItemRemoved != null)
			{
				OnItemRemoved(this, oldInfo);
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
