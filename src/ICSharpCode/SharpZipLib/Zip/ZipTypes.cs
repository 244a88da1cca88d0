/*
 * Shared zip types: compression method codes, update, test and Zip64 settings, and contracts for
 * archive storage and for supplying entry data as streams. IArchiveStorage hands out temporary,
 * final or direct-update streams, and its UpdateMode tells callers which applies.
 */
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
    /// <summary>
    /// The numbers are the ZIP format's compression method codes, which is why they jump from 0 to
    /// 8, 9, 11 and 99.
    /// </summary>
    public enum CompressionMethod
    {
        Stored = 0,
        Deflated = 8,
        Deflate64 = 9,
        BZip2 = 11,
        WinZipAES = 99
    }

    public enum FileUpdateMode
    {
        Safe = 0,
        Direct = 1
    }

    public interface IArchiveStorage
    {
        FileUpdateMode UpdateMode { get; }
        Stream GetTemporaryOutput();
        Stream ConvertTemporaryToFinal();
        Stream MakeTemporaryCopy(Stream stream);
        Stream OpenForDirectUpdate(Stream stream);
        void Dispose();
    }

    public interface IDynamicDataSource
    {
        Stream GetSource(ZipEntry entry, string name);
    }

    public interface IStaticDataSource
    {
        Stream GetSource();
    }

    internal interface ITaggedDataFactory
    {
        ITaggedData Create(short tag, byte[] data, int offset, int count);
    }

    public enum TestOperation
    {
        Initialising = 0,
        EntryHeader = 1,
        EntryData = 2,
        EntryComplete = 3,
        MiscellaneousTests = 4,
        Complete = 5
    }

    public enum TestStrategy
    {
        FindFirstError = 0,
        FindAllErrors = 1
    }

    public enum UseZip64
    {
        Off = 0,
        On = 1,
        Dynamic = 2
    }

    public delegate void ZipTestResultHandler(TestStatus status, string message);
}
