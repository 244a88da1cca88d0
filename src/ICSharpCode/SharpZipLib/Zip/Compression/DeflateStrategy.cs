/*
 * Selects how deflate runs: default, filtered, or Huffman coding only.
 */
namespace ICSharpCode.SharpZipLib.Zip.Compression
{
    public enum DeflateStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2
    }
}
