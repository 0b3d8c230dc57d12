namespace SysLib.Compressions.Common
{
	/// <summary>
	/// 
	/// </summary>
	internal interface INameTransform
	{
		/// <summary>
		/// Transform a file name with <see cref="INameTransform"/>
		/// </summary>
		/// <param name="name">The name to be transformed</param>
		/// <returns>The transfored file name</returns>
		string TransformFile(string name);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		string TransformDirectory(string name);
	}

	/// <summary>
	/// 
	/// </summary>
	internal interface IScanFilter
	{
		/// <summary>
		/// Whether the named file|directory is matched in matchs.
		/// </summary>
		/// <param name="name">The file or directory name.</param>
		/// <returns>true:匹配到指定的文件或目录; false:未找到匹配</returns>
		bool IsMatch(string name);
	}

	
}
