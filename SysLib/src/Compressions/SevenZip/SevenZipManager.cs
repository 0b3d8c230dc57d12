using System;
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;

namespace SysLib.Compressions
{
	/// <summary>
	/// 7-Zip archives, decoded through SharpCompress.
	/// </summary>
	public static class SevenZipManager
	{
		/// <summary>
		/// Extracts every file of a .7z archive into the folder the archive is in, replacing files
		/// of the same names.
		/// </summary>
		/// <param name="fileName">The archive.</param>
		public static void Decompress(string fileName)
		{
			Decompress(fileName, Path.GetDirectoryName(Path.GetFullPath(fileName)));
		}

		/// <summary>
		/// Extracts every file of a .7z archive into a folder, keeping the archive's sub-folders
		/// and replacing files of the same names.
		/// </summary>
		/// <param name="fileName">The archive.</param>
		/// <param name="outputDirectory">Folder to extract into; made when missing.</param>
		public static void Decompress(string fileName, string outputDirectory)
		{
			if (!Directory.Exists(outputDirectory))
			{
				Directory.CreateDirectory(outputDirectory);
			}
			using (SevenZipArchive archive = SevenZipArchive.Open(fileName))
			{
				ExtractionOptions options = new ExtractionOptions();
				options.ExtractFullPath = true;
				options.Overwrite = true;
				foreach (SevenZipArchiveEntry entry in archive.Entries)
				{
					if (!entry.IsDirectory)
					{
						entry.WriteToDirectory(outputDirectory, options);
					}
				}
			}
		}
	}
}
