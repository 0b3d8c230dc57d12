using System;
using System.Reflection;
using System.Collections;


namespace SysLib.Collections
{
	/// <summary>
	/// 형식정보표
	/// </summary>
	internal class ContainerRTTI
	{
		/// <summary>
		/// 속성배열
		/// </summary>
		private PropertyInfo[] _props;

		/// <summary>
		/// 비교자
		/// </summary>
		private IComparer _comparer;

		private ContainerRTTI()
		{

		}

		/// <summary>
		/// 선언해 두기만 하면 초기화된다.
		/// </summary>
		/// <param name="properties"></param>
		public ContainerRTTI(PropertyInfo[] properties)
		{
			// The array is kept as given, so changing it later also changes what the comparer was
			// built from.
			_props=properties;

			//Comparer Initialize
			InitComparer();
		}

		/// <summary>
		/// 객체 파괴자
		/// </summary>
		~ContainerRTTI()
		{
			_props=null;
			_comparer=null;
		}

		/// <summary>
		/// 비교자 객체를 초기화한다.
		/// </summary>
		private void InitComparer()
		{
			//컬럼정보를 바탕으로 비교자객체를 초기화 한다.
			MultiPropertyComparer c=new MultiPropertyComparer();
			// The comparer is given property names only, so two objects compare on every property
			// found for the type, in reflection order.
			c.UsedPropertyAccess=true;
			// An empty property array gives a comparer with no properties.
			string[] o=(string[])Array.CreateInstance(typeof(string),_props.Length);

			//비교자의 속성배열을 초기화한후 대입한다.
			for ( int i=0 ; i < _props.Length ; i++ )
			{
				o[i]=_props[i].Name;
			}
			c.Properties=o;
			//자동생성된 비교자를 기본비교자로 선정한다.
			_comparer=c;
		}

		/// <summary>
		/// 속성배열
		/// - 데이터값접근에 사용된다.
		/// </summary>
		public PropertyInfo[] Properties
		{
			get { return _props; }
		}

		/// <summary>
		/// 비교자
		/// </summary>
		public IComparer ObjectComparer
		{
			get { return _comparer; }
		}
	}

}
