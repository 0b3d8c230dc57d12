using System;
using System.Reflection;
using System.Data;
using System.ComponentModel;
using System.Collections;



namespace SysLib.Collections
{
	/// <summary>
	/// 참조형 객체를 속성값으로 사용할 수 있는 컨테이너
	/// </summary>
	public class ObjectContainer 
		: ICustomTypeDescriptor
		, IObjectContainer
		, IEditableObject
		, ICloneable
	{
		private ObjectContainer()
		{
		}

		/// <summary>
		/// 생성자 - 제한된 객체생성(인자가 꼭 필요함)
		/// </summary>
		/// <param name="data">데이터 객체</param>
		public ObjectContainer(object data)
		{
			// A null data object is refused here, because every descriptor and clone path reads
			// Data.
			if ( data==null )
				throw new Exception("No Data Assigned.");

			this._object=data;
		}


		/// <summary>
		/// 객체 파괴자
		/// </summary>
		~ObjectContainer()
		{
			_object=null;
			_temp=null;
		}

		/// <summary>
		/// 실제 담을 객체
		/// </summary>
		private object _temp=null;	// - 객체변경시를 대비해서 null가능하게 선언함.
		private object _object=null;	// - 객체변경시를 대비해서 null가능하게 선언함.

		/// <summary>
		/// 컬렉션에 대한 반조
		/// </summary>
		private ObjectContainerCollection _Collection=null;

		/// <summary>
		/// 컬렉션 세팅 ... 컬렉션에 추가될 때 셋됨
		/// </summary>
		/// <param name="Collection"></param>
		internal void SetCollection( ObjectContainerCollection Collection)
		{
			_Collection=Collection;
		}

		/// <summary>
		/// 실데이터 삽입
		/// </summary>
		/// <param name="data"></param>
		internal void SetData(object data)
		{
			_object=data;
		}

		/// <summary>
		/// 컬렉션
		/// </summary>
		protected ObjectContainerCollection Collection
		{
			get { return _Collection;}
		}

		/// <summary>
		/// 삽입이 보류됨
		/// </summary>
		[Browsable(false)]
		public bool PendingInsert
		{
			// True only while this container is the row the collection added but has not committed
			// yet.
			get { return (_Collection!=null && _Collection._PendingInsert==this);}
		}


		/// <summary>
		/// 편집됨.
		/// </summary>
		[Browsable(false)]
		public bool IsEdit
		{
			get { return (_OriginalValues!=null);}
		}

		/// <summary>
		/// 반드시 시드객체를 작성하여 반환해야 한다.
		/// </summary>
		/// <returns></returns>
		protected virtual object GetClone()
		{
			if ( _object==null )
				return null;

			//타입 생성자를 이용하여 신규 생성
			object o;
			// The nonPublic argument allows a private parameterless constructor; a type without
			// one makes this throw.
			o=Activator.CreateInstance(_object.GetType(),true);
			if ( o!=null )
				CloneData(_object,o);

			return o;
		}

		/// <summary>
		/// 객체의 RTTI 정보를 검색한 후 동일한 속성을 지닌 대상객체의 값을 대입해 준다.
		/// 1.대상객체는 인자로 넘기기 전에 미리 생성해 놓아야 한다.
		/// 2.원본과 대상객체의 타입이 다르면 치명적인 오류가 발생할 수 있기때문에 반드시 타입을 검사한후 진행한다.
		/// </summary>
		/// <param name="source">원본</param>
		/// <param name="dest">대상</param>
		/// <returns></returns>
		protected bool CloneData(object source,object dest)
		{
			if ( source==null || dest==null )
				return false;

			Type typ1=source.GetType();
			Type typ2=dest.GetType();
			// Only the same runtime type is copied, because the property list comes from the
			// source type.
			if ( typ1!=typ2 )
				return false;

			PropertyInfo[] props=ContainerTypeManager.GetRTTI(typ1).Properties;

			int len=props.Length;
			PropertyInfo info;
			for ( int i=0 ; i < len ; i++ )
			{
				try
				{
					info=props[i];
					object val=info.GetValue(source,System.Type.EmptyTypes);
					if ( val!=null )
					{
						// Enum.ToObject turns a boxed underlying number into the enum type, so a
						// SetValue of a raw int does not fail.
						if ( info.PropertyType.IsEnum )
							val=Enum.ToObject(info.PropertyType,val);	// 캐스팅 문제 원천 해결
					}
					info.SetValue(dest,val,System.Type.EmptyTypes);
				}
				catch
				{
				}
			}
			return true;
		}


		/// <summary>
		/// 실제 데이터 객체를 비교한다.
		/// </summary>
		/// <returns></returns>
		public bool HasChanged()
		{
			if ( _temp==null )
				return false;
			// A nonzero comparer result means the current data differs from the first backup.
			return ContainerTypeManager.GetRTTI(_object.GetType()).ObjectComparer.Compare(_object,_temp)!=0;
		}

		/// <summary>
		/// 최초 변경 전의 데이터를 백업한다.
		/// </summary>
		protected internal void Backup()
		{
			// Only the first change is kept, so repeated edits still compare against the original
			// until Accept clears it.
			if ( _object!=null && _temp==null ) //최초 변경한계만.
				_temp=GetClone();
		}

		/// <summary>
		/// 객체의 RefreshEvent를 알림
		/// </summary>
		private void RaisePropertyChanged()
		{
			if ( HasChanged() )
			{
				if ( _PropertyChanged!=null )
					_PropertyChanged(this,System.EventArgs.Empty);
				if ( _Collection!=null )
					_Collection.RaisePropertyChanged();
			}
		}

		#region ISupportInitialize

		/// <summary>
		/// 초기화 시작
		/// </summary>
		public void BeginInit()
		{
			Lock();
			if ( _BeginInit!=null )
				_BeginInit(this,System.EventArgs.Empty);
		}

		/// <summary>
		/// 초기화 끝
		/// </summary>
		public void EndInit()
		{
			Unlock();
			if ( _EndInit!=null )
				_EndInit(this,System.EventArgs.Empty);
		}
		#endregion


		#region IChangeTracking

		/// <summary>
		/// 마무리 처리
		/// </summary>
		public void Accept()
		{
			_temp=null;  //변경경로를 false로...
		}

		
		/// <summary>
		/// 되돌림
		/// </summary>
		public void Reject()
		{
			if ( _temp==null || _object==null )
				return;

			Lock();
			// Lock keeps property writes made during the restore from taking a new backup.
			CloneData(_temp,_object);
			Unlock();
		}

		#endregion


		#region Class Viewing

		/// <summary>
		/// 잠김
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		public bool IsLock
		{
			// A counter, so nested Lock and Unlock pairs balance; Unlock below zero stays at zero.
			get { return iLock>0;}
		}

		/// <summary>
		/// 잠금설정
		/// </summary>
		private int iLock=0;

		/// <summary>
		/// Lock 설정
		/// </summary>
		public void Lock()
		{
			this.iLock ++;
		}
		
		/// <summary>
		/// 잠금해제
		/// </summary>
		public void Unlock()
		{
			this.iLock --;
			if ( this.iLock<0)
				this.iLock =0;
		}

		#endregion


		#region Array & Class Creation

		/// <summary>
		/// ObjectContainer 객체 생성
		/// </summary>
		/// <param name="data">데이터형식</param>
		/// <returns>래퍼된 포인터</returns>
		public static ObjectContainer Create(object data)
		{
			if ( data==null )
				return null;

			return new ObjectContainer(data);
		}


		/// <summary>
		/// ObjectContainer 객체 배열을 생성한다.
		/// </summary>
		/// <param name="datatype">객체형식</param>
		/// <param name="size">생성수량</param>
		/// <returns>객체배열</returns>
		public static ObjectContainer[] CreateArray(Type datatype,int size)
		{
			if ( datatype==null )
				return null;

			if ( size<=0 )
				return new ObjectContainer[0];

			object data;
			// Each slot gets its own newly created data object, so no two containers share data.
			ObjectContainer[] containers=(ObjectContainer[])Array.CreateInstance(typeof(ObjectContainer),size);

			for ( int k=0 ; k < size ; k ++ )
			{
				data=Activator.CreateInstance(datatype,true);
				containers[k]=new ObjectContainer(data);
			}
			return containers;
		}

		#endregion

		internal void Fill(System.Data.DataRow row, System.Reflection.PropertyInfo[] infos)
		{
			if ( row==null )
				return;

			Lock();
			int len=infos.Length;
			PropertyInfo info;
			for ( int i=0 ; i < len ; i++ )
			{
				try
				{
					info=infos[i];
					object val=row[info.Name];
					// A DBNull column leaves the property at its current value instead of setting
					// null.
					if ( val==System.DBNull.Value )
						continue;
					if ( info.PropertyType.IsEnum )
						val=Enum.ToObject(info.PropertyType,val);	// 캐스팅 문제 원천 해결
					info.SetValue(_object,val,System.Type.EmptyTypes);
				}
				catch
				{
				}
			}

			Unlock();
		}

		internal void Fill(System.Data.IDataReader reader, System.Reflection.PropertyInfo[] infos,int[] flds)
		{
			if ( reader==null )
				return;

			Lock();
			int len=infos.Length;
			PropertyInfo info;
			for ( int i=0 ; i < len ; i++ )
			{
				try
				{
					info=infos[i];
					// The flds array gives each property's reader ordinal by position and must be
					// at least as long as infos.
					object val=reader.GetValue(flds[i]);
					if ( val==System.DBNull.Value )
						continue;
					if ( info.PropertyType.IsEnum )
						val=Enum.ToObject(info.PropertyType,val);	// 캐스팅 문제 원천 해결
					info.SetValue(_object,val,System.Type.EmptyTypes);
				}
				catch
				{
				}
			}
			Unlock();
		}

		/// <summary>
		/// 행정보로 부터 데이터를 채운다.
		/// </summary>
		/// <param name="row"></param>
		public virtual void Fill(System.Data.DataRow row)
		{
			if ( row==null )
				return;
			Lock();
			Type typ=_object.GetType();
			PropertyInfo[] infos=ContainerTypeManager.GetRTTI(typ).Properties;

			int len=infos.Length;
			PropertyInfo info;
			for ( int i=0 ; i < len ; i++ )
			{
				try
				{
					info=infos[i];
					// A property with no matching column throws here and is skipped by the catch.
					object val=row[info.Name];
					if ( val==System.DBNull.Value )
						continue;
					if ( info.PropertyType.IsEnum )
						val=Enum.ToObject(info.PropertyType,val);	// 캐스팅 문제 원천 해결
					info.SetValue(_object,val,System.Type.EmptyTypes);
				}
				catch
				{
				}
			}
			Unlock();
		}

		/// <summary>
		/// 행정보로 부터 데이터를 채운다.
		/// </summary>
		/// <param name="row"></param>
		public virtual void Fill(System.Data.DataRowView row)
		{
			if ( row==null )
				return;

			Lock();
			Type typ=_object.GetType();
			PropertyInfo[] infos=ContainerTypeManager.GetRTTI(typ).Properties;

			int len=infos.Length;
			PropertyInfo info;
			for ( int i=0 ; i < len ; i++ )
			{
				try
				{
					info=infos[i];
					object val=row[info.Name];
					if ( val==System.DBNull.Value )
						continue;
					if ( val!=null )
					{
						if ( info.PropertyType.IsEnum )
							val=Enum.ToObject(info.PropertyType,val);	// 캐스팅 문제 원천 해결
					}
					info.SetValue(_object,val,System.Type.EmptyTypes);
				}
				catch
				{
				}
			}
			Unlock();
		}


		#region ICustomTypeDescriptor
		#region ICustomTypeDescriptor 멤버

		System.ComponentModel.TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetClassName()
		{
			return null;
		}

		AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
		{
			return new AttributeCollection(null);
		}

		System.ComponentModel.PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		System.ComponentModel.EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(null);
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
		{
			return new EventDescriptorCollection(null);
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}


		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
		{
			return ((System.ComponentModel.ICustomTypeDescriptor)this).GetProperties(null);
		}

		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection codCollection = new PropertyDescriptorCollection(null);

			//바인딩을 위한 추가속성
			ObjectContainerPropertyDescriptor _No_property	= new ObjectContainerPropertyDescriptor("_No_",typeof(int)	,"Information","Get Number in list",attributes);
			codCollection.Add(_No_property);

			// The data's own descriptors are copied under the same names, so the grid edits the
			// data through this container.
			PropertyDescriptorCollection props=TypeDescriptor.GetProperties(_object,attributes,true);

			ObjectContainerPropertyDescriptor pr;
			foreach ( PropertyDescriptor pd in props )
			{
				pr=new ObjectContainerPropertyDescriptor(pd.Name,pd.PropertyType,pd.Category,pd.Description,attributes);
				codCollection.Add(pr);
			}
			return codCollection;
		}


		#endregion


		#region IEditableObject
		/// <summary>
		/// Sentinel type for BeginEdit slots that were not snapshotted, so CancelEdit can tell them
		/// apart from a value that really was null.
		/// </summary>
		private class NotCopied
		{
			//Constructor
			public NotCopied()
			{
			}

			public static NotCopied Value
			{
				get { return _Value;}
			}

			private static NotCopied _Value=new NotCopied();
		}


		/// <summary>
		/// 객체초기화
		/// </summary>
		void System.ComponentModel.IEditableObject.BeginEdit()
		{
			if ( !IsEdit)
			{
				PropertyDescriptorCollection props=TypeDescriptor.GetProperties(_object);
				object[] temp=new object[props.Count];
				for ( int i=0 ; i < props.Count ; i ++ )
				{	
					temp[i]=NotCopied.Value;
					PropertyDescriptor property=props[i];
					// Value types are boxed copies, so the saved value cannot change. Reference
					// values are kept only if cloneable and not lists; all others stay NotCopied
					// and are not restored.
					if  (property.PropertyType.IsSubclassOf(typeof(ValueType)))
					{
						temp[i] = property.GetValue(_object);
						continue;
					}
					object val=property.GetValue(_object);
					if ( val ==null )
					{
						temp[i]=null;
						continue;
					}
					if  (!(val is IList) && val is ICloneable )
					{
						temp[i] = ((ICloneable)val).Clone();
						continue;
					}
				}
				_OriginalValues=temp;
			}
		}

		/// <summary>
		/// 초기화 이전으로...
		/// </summary>
		void System.ComponentModel.IEditableObject.CancelEdit()
		{
			if (IsEdit)
			{
				// Cancelling a pending new row removes it from the collection.
				if ( PendingInsert)
					((IList)_Collection).Remove(this);

				PropertyDescriptorCollection props=TypeDescriptor.GetProperties(_object);
				for ( int i=0 ; i < props.Count ; i ++ )
					if ( !(_OriginalValues[i] is NotCopied ))
						props[i].SetValue(_object,_OriginalValues[i]);
				_OriginalValues=null;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// 수정됨...
		/// </summary>
		void System.ComponentModel.IEditableObject.EndEdit()
		{
			if ( IsEdit)
			{
				if ( PendingInsert )
					_Collection._PendingInsert=null;
				_OriginalValues=null;
				RaisePropertyChanged();
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// .NET에서 지원하는 ICloneable 인터페이스 구현을 통한 객체 복제
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			object obj =GetClone();
			if ( obj!=null )
				return new ObjectContainer(obj);
			return null;
		}

		/// <summary>
		/// 편집객체일 때에 원본을 보존한다
		/// </summary>
		private object[] _OriginalValues;


		#region Object Overriding

		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public override string ToString()
		{
			if ( _object==null )
				return base.ToString();
			return _object.ToString();
		}
		#endregion

		/// <summary>
		/// Container 객체 안에 담겨진 데이터 객체
		/// </summary>
		[Browsable(false)]
		public object Data
		{
			get { return _object; }
		}

		/// <summary>
		/// 바인드시 자동번호 부여를 위한 임시
		/// </summary>
		[Browsable(false)]
		public int _No_
		{
			get 
			{
				if ( _Collection==null )
					return 0;
				// One-based position in the collection; 0 when the container is in none. IndexOf
				// makes each read a linear search.
				return _Collection.IndexOf(this)+1;
			}
		}


		#region Event relative to Collection
		#region Event Impliment
		/// <summary>
		/// 초기화 시작시 발생
		/// </summary>
		[Category("Init")]
		public event EventHandler OnBeginInit
		{
			add { _BeginInit=(EventHandler)System.Delegate.Combine(_BeginInit,value);}
			remove { _BeginInit=(EventHandler)System.Delegate.Remove(_BeginInit,value);}
		}
		

		/// <summary>
		/// 초기화 마감시 발생
		/// </summary>
		[Category("Init")]
		public event EventHandler OnEndInit
		{
			add { _EndInit=(EventHandler)System.Delegate.Combine(_EndInit,value);}
			remove { _EndInit=(EventHandler)System.Delegate.Remove(_EndInit,value);}
		}

		/// <summary>
		/// 속성이 변경되는 경우
		/// </summary>
		[Category("Changed")]
		public event System.EventHandler OnPropertyChanged
		{
			add { _PropertyChanged=(EventHandler)System.Delegate.Combine(_PropertyChanged,value);}
			remove { _PropertyChanged=(EventHandler)System.Delegate.Remove(_PropertyChanged,value);}
		}
		#endregion


		#region Field Of Event
		private EventHandler _BeginInit=null;
		private EventHandler _EndInit=null;
		private EventHandler _PropertyChanged=null;
		#endregion

		#endregion

	}
}
