using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using SysLib.IO;
using SysLib.License;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// L10: SysLib's file access. FileEx writes and reads back binary and text files, on disk and in
    /// isolated storage, and objects serialised by BinaryDataFormatter come back from a file; reads
    /// that fail are recorded on the access instead of thrown. (Plain text on disk: FileExTests.)
    /// </summary>
    public class SysLibIOTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SysLibIOTests-" + Guid.NewGuid().ToString("N"));

        public SysLibIOTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static FileEx Open(FileExOptions options, StorageAccessMode mode)
        {
            options.StorageAccessMode = mode;
            FileEx file = new FileEx(options);
            file.Open();
            return file;
        }

        [Fact]
        public void FilesWrittenThroughTheIOClassesReadBack()
        {
            // Binary, with strings in the file's own encoding.
            FileExOptions binary = new FileExOptions();
            binary.StorageName = Path.Combine(_dir, "answers.bin");
            binary.StreamAccessMode = StreamAccessMode.Binary;
            binary.Encoding = Encoding.Unicode;
            using (FileEx file = Open(binary, StorageAccessMode.Write))
            {
                file.Binary.Write(42);
                file.Binary.Write("Réponse");
                file.Binary.Write(2.5);
            }
            using (FileEx file = Open(binary, StorageAccessMode.Read))
            {
                Assert.Equal(42, file.Binary.ReadInt32());
                Assert.Equal("Réponse", file.Binary.ReadString());
                Assert.Equal(2.5, file.Binary.ReadDouble());
                Assert.True(file.Binary.CanRead);
            }

            // Text: writing again replaces the file, appending adds to it.
            FileExOptions text = new FileExOptions();
            text.StorageName = Path.Combine(_dir, "log.txt");
            using (FileEx file = Open(text, StorageAccessMode.Write))
                file.Text.Write("first line{0}second line{0}", Environment.NewLine);
            using (FileEx file = Open(text, StorageAccessMode.Write))
                file.Text.WriteLine("one");
            text.AppendOnly = true;
            using (FileEx file = Open(text, StorageAccessMode.Write))
                file.Text.WriteLine("two");
            text.AppendOnly = false;
            using (FileEx file = Open(text, StorageAccessMode.Read))
                Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, file.Text.ReadToEnd());

            // Isolated storage, in an encoding without byte order mark.
            FileExOptions isolated = new FileExOptions();
            isolated.StorageName = "SysLibIOTests-" + Guid.NewGuid().ToString("N") + ".txt";
            isolated.StorageType = StorageType.IsolatedStorage;
            isolated.Encoding = Encoding.GetEncoding("iso-8859-1");
            try
            {
                using (FileEx file = Open(isolated, StorageAccessMode.Write))
                    file.Text.WriteLine("Café");
                using (FileEx file = Open(isolated, StorageAccessMode.Read))
                    Assert.Equal("Café", file.Text.ReadLine());
            }
            finally
            {
                // The store is SysLib's, the assembly that opened it.
                using (IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine,
                    null, null, typeof(FileEx).Assembly.Evidence, null))
                    store.DeleteFile(isolated.StorageName);
            }

            // Serialisation: a licence value through a file.
            string data = Path.Combine(_dir, "value.dat");
            LicenseDataValue value = new LicenseDataValue("Seats");
            value.Value = 25;
            using (FileStream stream = File.Create(data))
                new BinaryDataFormatter().Serialize(stream, value);
            using (FileStream stream = File.OpenRead(data))
            {
                LicenseDataValue back = (LicenseDataValue)new BinaryDataFormatter().Deserialize(stream);
                Assert.Equal("Seats", back.Key);
                Assert.Equal(25, back.Value);
            }
        }

        [Fact]
        public void FailedReadsAreRecordedOnTheAccessAndOtherFormatsAreRefused()
        {
            FileExOptions options = new FileExOptions();
            options.StorageName = Path.Combine(_dir, "short.bin");
            options.StreamAccessMode = StreamAccessMode.Binary;
            using (FileEx file = Open(options, StorageAccessMode.Write))
            {
                file.Binary.Write((short)7);
                // A write-only access has no reader.
                Assert.Equal(Int32.MinValue, file.Binary.ReadInt32());
                Assert.True(file.Binary.IsNull);
            }
            using (FileEx file = Open(options, StorageAccessMode.Read))
            {
                // Four bytes asked, two there: the end of the file is recorded, not thrown.
                Assert.Equal(Int32.MinValue, file.Binary.ReadInt32());
                Assert.True(file.Binary.IsEOF);
                Assert.False(file.Binary.CanRead);
            }

            // Reading needs the file.
            options.StorageName = Path.Combine(_dir, "missing.bin");
            Assert.Throws<FileNotFoundException>(() => Open(options, StorageAccessMode.Read));
            Assert.False(File.Exists(options.StorageName));

            // Serialised data naming a type that is not there gives no object; an object array
            // with an unknown element code is refused.
            string data = Path.Combine(_dir, "other.dat");
            using (BinaryWriter writer = new BinaryWriter(File.Create(data)))
            {
                writer.Write("NoSuch.Value, NoSuchAssembly");
                writer.Write(1);
            }
            using (FileStream stream = File.OpenRead(data))
                Assert.Null(new BinaryDataFormatter().Deserialize(stream));
            using (BinaryWriter writer = new BinaryWriter(File.Create(data)))
            {
                writer.Write(typeof(LicenseDataValue).FullName + ", SysLib");
                writer.Write("Seats");
                writer.Write(1);
                writer.Write((byte)0xEE);
            }
            using (FileStream stream = File.OpenRead(data))
                Assert.Throws<InvalidDataException>(() => new BinaryDataFormatter().Deserialize(stream));
        }
    }
}
