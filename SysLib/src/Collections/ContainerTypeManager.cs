using System;
using System.Reflection;
using System.Collections;

namespace SysLib.Collections
{
	internal class __ReflecionManager
	{
		/// <summary>
		/// 해쉬테이블을 작성한다.
		/// - 형식정보가 저장된다.
		/// </summary>
		private Hashtable hash=new Hashtable();

		/// <summary>
		/// 객체 생성자
		/// </summary>
		public __ReflecionManager()
		{
		}

		/// <summary>
		/// 객체 파괴자
		/// </summary>
		~__ReflecionManager()
		{
			hash.Clear();
			hash=null;
		}

		/// <summary>
		/// Type 객체를 통한 형식정보를 반환한다.
		/// 처음 시도시 해쉬에 저장되어 있지 않은 타입이라면 신규로 형식정보를 해쉬에 추가한다.
		/// </summary>
		public ContainerRTTI this[Type type]
		{
			get 
			{
				// Each type's info is built once and then reused. Hashtable is not synchronized
				// for writers, so two threads missing at once can both call Add and one throws.
				if ( !hash.Contains(type) )
				{
					//DataContainerRTTI Collect
					PropertyInfo[] props=type.GetProperties(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.SetProperty);
					ContainerRTTI rr=new ContainerRTTI(props);
					hash.Add(type,rr);
				}
				return (ContainerRTTI) hash[type];
			}
		}
	}

	/// <summary>
	/// 객체 형식정보를 관리한다.
	/// </summary>
	internal class ContainerTypeManager
	{

		/// <summary>
		/// One shared cache lives for the whole process, so entries are never released.
		/// </summary>
		private static __ReflecionManager rm=new __ReflecionManager();

		/// <summary>
		/// 주어진 타입에 대한 형식정보를 반환한다.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static ContainerRTTI GetRTTI(Type type)
		{
			return rm[type];
		}
	}
}
