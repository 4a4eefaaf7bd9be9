/*
 * Edits a seekable, resizable stream in place through a 4 KB buffer. Delete shifts the bytes after
 * a range left over it and truncates; Insert grows the stream, shifts the tail right and writes
 * the new bytes into the gap; Copy pumps one stream into another. Each returns false when its
 * argument checks fail.
 */
using System.IO;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 字节操作
    /// </summary>
    public static class StreamEngine
    {
        /// <summary>
        /// 删除指定流中以某位置开始的指定数字的字符
        /// </summary>
        /// <param name="stream">删除的流</param>
        /// <param name="position">开始的位置</param>
        /// <param name="length">删除的字符数量</param>
        /// <returns>操作结果</returns>
        public static bool Delete(Stream stream, int position, int length)
        {
            if (stream == null || position < 0 || length <= 0)
                return false;

            // A range reaching the end needs no shifting: length 10, position 7, length 3 just
            // truncates to 7.
            if (position + length >= stream.Length)
                stream.SetLength(position);
            else
            {
                byte[] buffer = new byte[1024 * 4];
                int tpos = position;
                int rc = 0;

                // Each pass reads the chunk that starts length bytes ahead and writes it back at
                // tpos, and the loop ends after the first short read. For a stream of 10, deleting
                // 2 at 3 moves bytes 5–9 to 3–7 in one pass, then the length becomes 8.
                do
                {
                    stream.Position = tpos + length;
                    rc = stream.Read(buffer, 0, buffer.Length);
                    stream.Position = tpos;
                    stream.Write(buffer, 0, rc);
                    tpos += rc;
                }
                while (rc >= buffer.Length);

                stream.SetLength(stream.Length - length);
            }

            return true;
        }
        /// <summary>
        /// 复制流
        /// </summary>
        /// <param name="streamFrom">被复制的流</param>
        /// <param name="streamTo">复制到的流</param>
        /// <returns>操作结果</returns>
        public static bool Copy(Stream streamFrom, Stream streamTo)
        {
            if (streamFrom == null || streamTo == null)
                return false;

            byte[] buffer = new byte[1024 * 4];
            int rc;
            // Reads from each stream's current position, and neither position is reset before or
            // after.
            while ((rc = streamFrom.Read(buffer, 0, buffer.Length)) > 0)
                streamTo.Write(buffer, 0, rc);

            return true;
        }
        /// <summary>
        /// 向流中插入数据
        /// </summary>
        /// <param name="stream">插入的流</param>
        /// <param name="position">插入的位置</param>
        /// <param name="data">插入的数据</param>
        /// <returns>操作结果</returns>
        public static bool Insert(Stream stream, int position, byte[] data)
        {
            if (stream == null || data.Length == 0 || position < 0 || position > stream.Length)
                return false;

            int lenNeedCopy = (int)stream.Length;
            byte[] buffer = new byte[1024 * 4];
            // The stream grows first so the tail can be written past the old end.
            stream.SetLength(lenNeedCopy + data.Length);
            int rc;
            // Copies the tail from the back in chunks, so the rightward shift never overwrites
            // bytes not yet read. For length 10, inserting 3 at 4 moves bytes 4–9 to 7–12 in one
            // pass, then the data fills 4–6.
            do
            {
                rc = (lenNeedCopy - position >= buffer.Length ? buffer.Length : lenNeedCopy - position);
                stream.Position = lenNeedCopy - rc;
                stream.Read(buffer, 0, rc);
                stream.Position = lenNeedCopy - rc + data.Length;
                stream.Write(buffer, 0, rc);
                lenNeedCopy -= rc;
            }
            while (rc >= buffer.Length);

            stream.Position = position;
            stream.Write(data, 0, data.Length);

            return true;
        }
    }
}
