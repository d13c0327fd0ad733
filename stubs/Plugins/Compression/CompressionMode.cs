// Stand-in for Unity.IO.Compression.CompressionMode (Unity's port of System.IO.Compression): compress or decompress.
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress
    }
}
