using System.IO;
using System.Drawing.Imaging;
using SysLib.Reflection;

namespace SysLib.IO
{
	/// <summary>
	/// 主控 FILE 作業的類別
	/// </summary>
	public sealed class Files
	{
		/// <summary>
		/// Only static members, so no instances are made.
		/// </summary>
		private Files()
		{
		}

		/// <summary>
		/// 執行一元作業
		/// </summary>
		/// <typeparam name="TOperation">作業類別</typeparam>
		public static FileUnaryOperationResult Ops<TOperation>(FileOperationArgs arg) where TOperation : class, IFileUnaryOperation
		{
			// create instance.
			TOperation operation = DynamicAccess<TOperation>.Create();
			// process.
			FileUnaryOperationResult result = operation.Process(arg);
			// return.
			return result;
		}

		/// <summary>
		/// 執行二元作業
		/// </summary>
		/// <typeparam name="TOperation">作業類別</typeparam>
		public static FileBinaryOperationResult Ops<TOperation>(FileOperationArgs source, FileOperationArgs target) where TOperation : class, IFileBinaryOperation
		{
			// create instance.
			TOperation operation = DynamicAccess<TOperation>.Create();

			// The operation object is obtained on each call and not kept, and any exception from
			// Process reaches the caller.
			FileBinaryOperationResult result = operation.Process(source, target);

			return result;
		}
	}
}
