using System;
using System.Collections.Generic;
using System.IO;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    /// <summary>
    /// Stream helpers for chunked reading and buffered copying.
    /// </summary>
    static class StreamExtensions
    {
        /// <summary>
        /// 一定サイズで分割切り出しを行います。
        /// </summary>
        /// <param name="stream">target <see cref="System.IO.Stream"/>.</param>
        /// <param name="splitSize">Max chunk size.</param>
        /// <returns>chunked <see cref="System.IO.Stream"/> enumerable.</returns>
        public static IEnumerable<byte[]> IterateChunk(this Stream stream, int splitSize)
        {
            // One buffer is reused across reads; splitSize must be positive, and each yield
            // returns a fresh array so callers may keep earlier chunks.
            byte[] buffer = new byte[splitSize];
            int readSize;

            // 分割サイズ分だけ読み込む
            while ((readSize = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                // 最後はサイズが足りないので調整する
                var tempBuffer = new byte[readSize];
                // A short read gives a short chunk, and not only at the end: for a 10-byte stream
                // and a size of 4 the chunks are 4, 4 and 2 bytes when reads fill the buffer.
                Buffer.BlockCopy(buffer, 0, tempBuffer, 0, tempBuffer.Length);
                yield return tempBuffer;
            }
        }

        /// <summary>
        /// 大元のストリームから TargetStream に Copy します。
        /// </summary>
        /// <param name="input">大元のストリーム</param>
        /// <param name="output">対象のストリーム</param>
        public static void CopyTo(this Stream input, Stream output)
        {
            // Reads in 64 KB blocks until Read returns 0; neither stream is rewound or flushed.
            byte[] buffer = new byte[64 * 1024];
            int bytesRead;

            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }
    }
}
