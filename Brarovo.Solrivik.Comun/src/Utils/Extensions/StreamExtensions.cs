using System.IO;

namespace Brarovo.Solrivik.Comun.Utils.Extensions
{
    /// <summary>
    /// Extensiones para <see cref="Stream"/>
    /// </summary>
    public static class StreamExtensions
    {

        /// <summary>
        /// Parsea un Stream a byte[]
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] ToArray(this Stream stream)
        {
            using (var memoryStream = new MemoryStream())
            {
                // Copying starts at the current position, so bytes before it are left out of the
                // array.
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Returns the length of a stream in the easiest way possible.
        /// </summary>
        /// <param name="stream">The input stream</param>
        /// <returns>The length of the stream.</returns>
        public static long GetStreamLength(this Stream stream)
        {
            long streamLengthInBytes = 0;
            long startPosition = 0;

            if (stream.CanSeek)
            {
                startPosition = stream.Position;
                // Rewinding makes a seekable stream count every byte, not only those after the
                // current position; a non-seekable stream counts only what remains and is left
                // read to its end.
                stream.Position = 0;
            }

            try
            {
                var buffer = new byte[4096];

                var bytesRead = 0;
                while ((bytesRead = stream.Read(buffer, 0, 4096)) > 0)
                    streamLengthInBytes += bytesRead;
            }
            finally
            {
                // Puts the caller's position back even when Read throws.
                if (stream.CanSeek)
                    stream.Position = startPosition;
            }

            return streamLengthInBytes;
        }
    }
}
