/*
 * Creates readers and writers over a stream, using UtilityBase.DefaultEncoding when the caller
 * gives none. It checks that the stream can read or write before wrapping it. ReadToEnd builds on
 * GetReader.
 */
using System;
using System.IO;
using System.Text;
using NorlaDor.Utilities.Base;

namespace NorlaDor.Utilities.Helpers
{
    public static class StreamHelper
    {
        public static StreamReader GetReader(this Stream src)
            => src.GetReader(UtilityBase.DefaultEncoding);

        public static StreamReader GetReader(this Stream src, Encoding encoding)
        {
            if (!src.CanRead)
                throw new InvalidOperationException("해당 Stream이 읽기를 지원하지 않습니다.");

            // Only the reader overload falls back to the default for a null encoding. GetWriter
            // passes its encoding straight to StreamWriter.
            return new StreamReader(src, encoding ?? UtilityBase.DefaultEncoding);
        }

        public static StreamWriter GetWriter(this Stream src)
            => src.GetWriter(UtilityBase.DefaultEncoding);

        public static StreamWriter GetWriter(this Stream src, Encoding encoding)
        {
            if (!src.CanWrite)
                throw new InvalidOperationException("해당 Stream이 쓰기를 지원하지 않습니다.");

            return new StreamWriter(src, encoding);
        }

        public static string ReadToEnd(this Stream src)
            => src.ReadToEnd(UtilityBase.DefaultEncoding);

        public static string ReadToEnd(this Stream src, Encoding encoding)
        {
            // Disposing the StreamReader also closes the underlying stream, so the stream cannot
            // be used after this call.
            using (var reader = src.GetReader(encoding))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
