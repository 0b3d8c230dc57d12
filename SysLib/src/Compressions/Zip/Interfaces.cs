using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SysLib.Compressions.Zip
{
	/// <summary>
	/// 
	/// </summary>
	internal interface IArchiveStorage
	{
		/// <summary>
		/// 
		/// </summary>
		FileUpdateMode UpdateMode { get; }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		Stream GetTemporaryOutput();

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		Stream ConvertTemporaryToFinal();

		/// <summary>
		/// 
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		Stream MakeTemporaryCopy(Stream stream);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		Stream OpenForDirectUpdate(Stream stream);

		/// <summary>
		/// 
		/// </summary>
		void Dispose();
	}

	/// <summary>
	/// 
	/// </summary>
	internal interface IDynamicDataSource
	{
		/// <summary>
		/// 
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		Stream GetSource(ZipEntry entry, string name);
	}

	/// <summary>
	/// 
	/// </summary>
	internal interface IStaticDataSource
	{
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		Stream GetSource();
	}

	/// <summary>
	/// 
	/// </summary>
	internal interface ITaggedDataFactory
	{
		/// <summary>
		/// 
		/// </summary>
		/// <param name="tag"></param>
		/// <param name="data"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		ITaggedData Create(short tag, byte[] data, int offset, int count);
	}
}
