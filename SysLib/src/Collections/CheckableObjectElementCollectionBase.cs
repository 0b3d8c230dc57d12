using System;
using System.Collections;

using System.ComponentModel;

using Microsoft.Win32;

namespace SysLib.Collections
{
	/// <summary>
	/// Collections of CheckableObjectElement
	/// </summary>
	public abstract class CheckableObjectElementCollectionBase : ObjectElementCollectionBase
	{
		#region Collection Event
		private EventHandler _ChangingCheck=null;
		/// <summary>
		/// 체크상태가 바뀔 때
		/// </summary>
		[Category("Collections")]
		[Description("Occur when Checked status is changing")]
		public event EventHandler ItemCheckedChanging
		{
			add { _ChangingCheck=(EventHandler)System.Delegate.Combine(_ChangingCheck,value);}
			remove { _ChangingCheck=(EventHandler)System.Delegate.Remove(_ChangingCheck,value);}
		}

		private EventHandler _ChangedCheck=null;
		/// <summary>
		/// 체크상태가 바뀌었을 때
		/// </summary>
		[Category("Collections")]
		[Description("Occur when Checked status is changed")]
		public event EventHandler ItemCheckedChanged
		{
			add { _ChangedCheck=(EventHandler)System.Delegate.Combine(_ChangedCheck,value);}
			remove { _ChangedCheck=(EventHandler)System.Delegate.Remove(_ChangedCheck,value);}
		}

		private EventHandler _Cleared=null;
		/// <summary>
		/// 컬렉션이 비워졌을 때
		/// </summary>
		[Category("Collections")]
		[Description("Occur when Clear Completed")]
		public event EventHandler CollectionCleared
		{
			add { _Cleared=(EventHandler)System.Delegate.Combine(_Cleared,value);}
			remove { _Cleared=(EventHandler)System.Delegate.Remove(_Cleared,value);}
		}

		private EventHandler _Added=null;
		/// <summary>
		/// 컬렉션이 추가되었을 때
		/// </summary>
		[Category("Collections")]
		[Description("Occur when item is added to collection")]
		public event EventHandler CollectionAdded
		{
			add { _Added=(EventHandler)System.Delegate.Combine(_Added,value);}
			remove { _Added=(EventHandler)System.Delegate.Remove(_Added,value);}
		}

		private EventHandler _Removed=null;
		/// <summary>
		/// 컬렉션이 삭제되었을 때
		/// </summary>
		[Category("Collections")]
		[Description("Occur when item is removed from collection")]
		public event EventHandler CollectionRemoved
		{
			add { _Removed=(EventHandler)System.Delegate.Combine(_Removed,value);}
			remove { _Removed=(EventHandler)System.Delegate.Remove(_Removed,value);}
		}

		#endregion
		/// <summary>
		/// 요소가 추가되었을 때 이벤트 핸들러를 추가한다.
		/// 이벤트 : CollectionAdded
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value)
		{
			// Only CheckableObjectElement items are wired to the check relay, so a null or other
			// item is still stored and still raises CollectionAdded.
			if ( value!=null && value is CheckableObjectElement )
			{
				CheckableObjectElement s=value as CheckableObjectElement;
				// Each insert subscribes once, so inserting the same element twice makes one check
				// change raise the collection events twice.
				s.CheckedChanging+=new EventHandler(val_CheckedChanging);
				s.CheckedChanged+=new EventHandler(val_CheckedChanged);
			}

			// The base hook runs before CollectionAdded, so handlers see the item already in
			// place.
			base.OnInsertComplete( index, value );

			if ( _Added!=null)
				_Added(this,System.EventArgs.Empty);
		}

		/// <summary>
		/// 요소가 삭제되었을 때 이벤트 핸들러를 제거한다.
		/// 이벤트 : CollectionRemoved
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value)
		{
			// The same delegates are removed by value here, which matches because Delegate.Remove
			// compares target and method, not the instance.
			if ( value!=null && value is CheckableObjectElement )
			{
				CheckableObjectElement s=value as CheckableObjectElement;
				s.CheckedChanging-=new EventHandler(val_CheckedChanging);
				s.CheckedChanged-=new EventHandler(val_CheckedChanged);
			}
		
			base.OnRemoveComplete( index, value );
			if ( _Removed!=null)
				_Removed(this,System.EventArgs.Empty);
		}


		/// <summary>
		/// Clear 되기 바로 전에 호출.
		/// 이벤트 핸들러를 제거한다.
		/// </summary>
		protected override void OnClear()
		{
			CheckableObjectElement s;
			// This cast has no type check, unlike insert, so any non-CheckableObjectElement item
			// in the list makes Clear throw before anything is removed.
			foreach ( object obj in List )
			{
				s=(CheckableObjectElement)obj;
				s.CheckedChanging-=new EventHandler(val_CheckedChanging);
				s.CheckedChanged-=new EventHandler(val_CheckedChanged);

			}
			// Unhooking must happen here, before the list is emptied, since after Clear no
			// reference to the items remains for OnClearComplete.
			base.OnClear ();
		}

		/// <summary>
		/// Clear가 끝난 후 발생하는 이벤트
		/// 이벤트 : CollectionCleared
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			if ( _Cleared!=null)
				_Cleared(this,System.EventArgs.Empty);
		}

		/// <summary>
		/// 컬렉션에 담을 수 있는 객체 타입
		/// IList 에 선언해 두었음.
		/// </summary>
		protected override Type ObjectType
		{
			get { return typeof(CheckableObjectElement); }
		}

		
		#region Element Event Handler
		/// <summary>
		/// Element의 체크상태가 바뀔 때 발생 시킴
		/// 이벤트 : ItemCheckedChanging
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void val_CheckedChanging(object sender,System.EventArgs e)
		{
			// The collection, not the element, is passed as sender, so handlers cannot tell which
			// item changed from the arguments.
			if ( _ChangingCheck!=null )
				_ChangingCheck(this,System.EventArgs.Empty);
		}

		/// <summary>
		/// Element의 체크상태가 바뀌었을 때 발생시킴
		/// 이벤트 : ItemCheckedChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void val_CheckedChanged(object sender,System.EventArgs e)
		{
			if ( _ChangedCheck!=null )
				_ChangedCheck(this,System.EventArgs.Empty);
		}
		#endregion

		#region 체크상태 처리

		/// <summary>
		/// 모두 체크되지 않은 상태로 만든다.
		/// </summary>
		public void UncheckedAll()
		{
			CheckableObjectElement s;

			// Setting Checked raises the element events, so CheckedAll and UncheckedAll fire
			// ItemCheckedChanging and ItemCheckedChanged once per item.
			foreach ( object obj in List)
			{
				s=(CheckableObjectElement)obj;
				s.Checked=false;
			}
		}

		/// <summary>
		/// 모두 체크된 상태로 만든다.
		/// </summary>
		public void CheckedAll()
		{
			CheckableObjectElement s;

			foreach ( object obj in List)
			{
				s=(CheckableObjectElement)obj;
				s.Checked=true;
			}


		}

		/// <summary>
		/// 특정 인덱스의 요소의 체크상태를 반환한다.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public bool GetChecked(int index)
		{
			// An index out of range throws from List; a non-checkable item reads as unchecked.
			object k=this.List[index];
			if ( k!=null && k is CheckableObjectElement)
				return (k as CheckableObjectElement).Checked;
			return false;
		}

		/// <summary>
		/// 특정 인덱스의 요소의 체크상태를 설정한다.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="checkState"></param>
		public void SetChecked(int index,bool checkState)
		{
			object k=this.List[index];
			if ( k!=null && k is CheckableObjectElement)
				(k as CheckableObjectElement).Checked=checkState;
		}

		/// <summary>
		/// 특정 컴포넌트명의 체크상태를 반환한다.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool GetChecked(string name)
		{
			// An unknown key returns false instead of throwing, so a missing name cannot be told
			// apart from an unchecked item.
			object k=this.GetByKey(name);
			if ( k!=null && k is CheckableObjectElement)
				return ((CheckableObjectElement) k).Checked;
			return false;
		}

		/// <summary>
		/// 특정 컴포넌트명의 체크상태를 설정한다.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="checkState"></param>
		public void SetChecked(string name,bool checkState)
		{
			// An unknown key is ignored silently.
			object k=this.GetByKey(name);
			if ( k!=null && k is CheckableObjectElement)
				((CheckableObjectElement) k).Checked=checkState;
		}

		#endregion
	}
}
