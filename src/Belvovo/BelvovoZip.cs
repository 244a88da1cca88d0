/*
 * Packs a directory tree into a zip archive and unpacks an archive back into a directory, using
 * SharpZipLib streams and a 2048-byte copy buffer. ZipToPath stores each file under its path
 * relative to the source root. UnzipToDirectory rebuilds that layout beneath the target and checks
 * each output path with IsInsideDirectory before writing. GetUnzippedSize reads the entry headers
 * to total the uncompressed sizes.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;

namespace Belvovo
{
    public class BelvovoZip
    {
        public static void ZipToPath(string sourcePath, string zipFilePath, int zipLevel = 9)
        {
            using FileStream fileStream = new FileStream(zipFilePath, FileMode.Create, FileAccess.Write, FileShare.Write);
            string[] files = Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories);

            using ZipOutputStream outStream = new ZipOutputStream(fileStream);
            // The level goes straight to the deflater: the default 9 is the strongest compression,
            // and 0 stores the data without compressing it.
            outStream.SetLevel(zipLevel);
            byte[] buffer = new byte[2048];

            foreach (string f in files)
            {
                // Files ending in .meta are left out of the archive.
                if (f.EndsWith(".meta")) continue;

                // The entry name is the path relative to the source root, which assumes sourcePath
                // has no trailing separator: sourcePath "data" and file "data/sub/a.txt" give
                // "sub/a.txt".
                ZipEntry entry = new ZipEntry(f.Substring(sourcePath.Length + 1));
                using FileStream fs = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.Read);
                // The size is set before PutNextEntry so the entry header can record it.
                entry.Size = fs.Length;
                entry.DateTime = DateTime.Now;
                outStream.PutNextEntry(entry);
                int length = 0;
                // Read returns 0 only at end of file, so each pass copies up to 2048 bytes and the
                // last chunk may be shorter.
                while ((length = fs.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outStream.Write(buffer, 0, length);
                }
                fs.Close();
            }
            outStream.Close();
            fileStream.Close();
        }

        public static void UnzipToDirectory(string zipFile, string targetDirectory)
        {
            using FileStream streamToUnzip = new FileStream(zipFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            using ZipInputStream zipInputStream = new ZipInputStream(streamToUnzip);
            ZipEntry zipEntry;

            byte[] buffer = new byte[2048];

            // GetNextEntry returns null after the last entry, and directory entries are skipped
            // because each file's folder is created when that file is written.
            while ((zipEntry = zipInputStream.GetNextEntry()) != null)
            {
                if (!zipEntry.IsDirectory)
                {
                    string fileName = Path.GetFileName(zipEntry.Name);
                    // For a top-level name like "a.txt", GetDirectoryName gives an empty string,
                    // so the file lands directly in targetDirectory.
                    string targetFolder = Path.Combine(targetDirectory, Path.GetDirectoryName(zipEntry.Name));
                    string outFilePath = Path.Combine(targetFolder, fileName);
                    // An entry whose resolved path falls outside targetDirectory, for example one
                    // whose name climbs out with "..", is skipped without any error.
                    if (!IsInsideDirectory(targetDirectory, outFilePath)) continue;
                    if (!Directory.Exists(targetFolder)) Directory.CreateDirectory(targetFolder);

                    using FileStream streamWriter = new FileStream(outFilePath, FileMode.Create, FileAccess.Write, FileShare.Write);

                    int size;
                    // Reading the zip stream yields only the current entry's decompressed bytes
                    // and returns 0 at the end of that entry.
                    while ((size = zipInputStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        streamWriter.Write(buffer, 0, size);
                    }
                    streamWriter.Close();
                }
            }
            zipInputStream.Close();
            streamToUnzip.Close();
        }

        /// <summary>
        /// Both paths are made absolute and the base gets a trailing separator, so base "/out" does
        /// not accept "/outside/x". An empty base means the current directory, and the ordinal
        /// comparison is case-sensitive.
        /// </summary>
        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns the total uncompressed size in bytes of all file entries, and directory entries
        /// add nothing to it.
        /// </summary>
        public static long GetUnzippedSize(string path)
        {
            using FileStream streamToUnzip = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            using ZipInputStream zipInputStream = new ZipInputStream(streamToUnzip);
            ZipEntry zipEntry;

            long size = 0;

            while ((zipEntry = zipInputStream.GetNextEntry()) != null)
            {
                if (!zipEntry.IsDirectory)
                {
                    // This adds up the sizes recorded in the entry headers. An entry whose sizes
                    // follow its data, in a data descriptor, reports -1 until it has been read.
                    if (zipEntry.Size < 0) zipInputStream.CloseEntry();
                    size += zipEntry.Size;
                }
            }
            zipInputStream.Close();
            streamToUnzip.Close();

            return size;
        }
    }
}
