/*
 * Wraps GZip data in an 8-byte header made of the ASCII letters Z, I, P, D and the uncompressed
 * length as a little-endian 32-bit integer. DeCompress checks that header, uses the stored length
 * to size its output, and inflates the remaining bytes.
 */
using System;
using System.IO;
using System.IO.Compression;


namespace Delta.Utilities.Compression
{
    public class SimpleCompression
    {
        public static byte[] Compress(byte[] uncompressedBytes)
        {
            var uncompressedLength = uncompressedBytes.Length;

            byte[] compressedBytes = null;
            var msOut = new MemoryStream();
            using (var zip = new GZipStream(msOut, CompressionMode.Compress, false))
            {
                zip.Write(uncompressedBytes, 0, uncompressedBytes.Length);
                // Closing the GZip stream flushes its final block into msOut; MemoryStream.ToArray
                // still works after the stream is closed.
                zip.Close();
            }

            var codeBytes = msOut.ToArray();
            var compressedLength = codeBytes.Length;

            compressedBytes = new byte[compressedLength + 8];
            compressedBytes[0] = (byte)'Z';
            compressedBytes[1] = (byte)'I';
            compressedBytes[2] = (byte)'P';
            compressedBytes[3] = (byte)'D';
            // Low byte first: a length of 1000 is stored as E8 03 00 00.
            compressedBytes[4] = (byte)((uncompressedLength) & 0xFF);
            compressedBytes[5] = (byte)((uncompressedLength >> 8) & 0xFF);
            compressedBytes[6] = (byte)((uncompressedLength >> 16) & 0xFF);
            compressedBytes[7] = (byte)((uncompressedLength >> 24) & 0xFF);

            Buffer.BlockCopy(codeBytes, 0, compressedBytes, 8, compressedLength);

            return compressedBytes;
        }

        public static byte[] DeCompress(byte[] compressedBytes)
        {
            byte[] uncompressedBytes = null;
            var compressedByteCount = compressedBytes.Length;

            // Input shorter than 8 bytes or without the four magic letters throws instead of being
            // inflated.
            if ((compressedByteCount >= 8) && (compressedBytes[0] == (byte)'Z') && (compressedBytes[1] == (byte)'I') && (compressedBytes[2] == (byte)'P') && (compressedBytes[3] == (byte)'D'))
            {
                var uncompressedLength = (compressedBytes[4]) | (compressedBytes[5] << 8) | (compressedBytes[6] << 16) | (compressedBytes[7] << 24);

                using (var msOut = new MemoryStream(compressedBytes))
                {
                    msOut.Seek(8, SeekOrigin.Begin);
                    using (var unzip = new GZipStream(msOut, CompressionMode.Decompress, false))
                    {
                        uncompressedBytes = new byte[uncompressedLength];

                        var totalRead = 0;
                        var tryCount = 0;

                        // Reads until the declared length is filled or ten reads in a row return
                        // nothing; if the stream ends early the tail of the array stays zero. With
                        // a declared length of 0 the loop runs once and exits.
                        do
                        {
                            var read = unzip.Read(uncompressedBytes, totalRead, uncompressedLength - totalRead);
                            totalRead += read;
                            tryCount = read > 0 ? 0 : tryCount + 1;
                        }
                        while (totalRead < uncompressedLength && tryCount < 10);
                    }
                }
            }
            else
            {
                throw new Exception("Compressed bytes header missing, or too short: " + compressedByteCount);
            }

            return uncompressedBytes;
        }
    }
}
