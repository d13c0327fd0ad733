// Stand-in for Unity.IO.Compression.GZipStream (Unity's port of System.IO.Compression): hands on to System.IO.Compression.GZipStream.
using System.IO;

namespace Unity.IO.Compression
{
    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(stream, ToSystem(mode))
        {
        }

        private static System.IO.Compression.CompressionMode ToSystem(CompressionMode mode)
        {
            return mode == CompressionMode.Compress
                ? System.IO.Compression.CompressionMode.Compress
                : System.IO.Compression.CompressionMode.Decompress;
        }
    }
}
