namespace SysLib.IO
{
    /// <summary>
    /// The argument of a file operation run through <see cref="Files.Ops{TOperation}(FileOperationArgs)"/>.
    /// </summary>
    public class FileOperationArgs
    {
    }

    /// <summary>
    /// The result of a file operation on one file.
    /// </summary>
    public class FileUnaryOperationResult
    {
    }

    /// <summary>
    /// The result of a file operation from a source to a target file.
    /// </summary>
    public class FileBinaryOperationResult
    {
    }

    /// <summary>
    /// A file operation on one file.
    /// </summary>
    public interface IFileUnaryOperation
    {
        FileUnaryOperationResult Process(FileOperationArgs arg);
    }

    /// <summary>
    /// A file operation from a source to a target file.
    /// </summary>
    public interface IFileBinaryOperation
    {
        FileBinaryOperationResult Process(FileOperationArgs source, FileOperationArgs target);
    }
}
