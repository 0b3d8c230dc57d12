using System;

namespace SysLib.Utils
{
	/// <summary>
	/// Values follow the Shell's IShellLink::GetPath flags and must stay exact.
	/// </summary>
	[Flags]
	internal enum SLGP_FLAGS
	{
		/// <summary>
		/// 파일 명칭만
		/// </summary>
		SLGP_SHORTPATH	= 0x0001,
		/// <summary>
		/// UNC
		/// </summary>
		SLGP_UNCPRIORITY= 0x0002,
		/// <summary>
		/// 정의 경로 그대로
		/// </summary>
		SLGP_RAWPATH	= 0x0004,
	}
}
