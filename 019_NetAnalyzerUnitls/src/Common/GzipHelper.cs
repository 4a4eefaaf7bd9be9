/*
 * Compresses and decompresses byte arrays in gzip format entirely in memory, using GZipStream over
 * MemoryStream. Both methods are static and share no state. Each reports failure by returning null
 * instead of throwing, so callers must check for null.
 */
using System;
using System.Linq;

namespace NetAnalyzer.Unitls.Common
{
    public class GzipHelper
    {
        public static byte[] Gzip(byte[] data)
        {
            // A null input yields null, and nothing is compressed.
            if (data == null) return null;

            try
            {
                byte[] rlt;
                using (System.IO.MemoryStream mem = new System.IO.MemoryStream())
                {
                    using (System.IO.Compression.GZipStream gz = new System.IO.Compression.GZipStream(mem, System.IO.Compression.CompressionMode.Compress))
                    {
                        gz.Write(data, 0, data.Length);
                    }

                    // ToArray is read only after the GZipStream is disposed, because disposing
                    // flushes the last compressed block and the gzip trailer into mem.
                    rlt = mem.ToArray();
                }

                return rlt;
            }
            catch (Exception)
            {
                return null;
            }

        }
        /// <summary>
        /// A null input makes the MemoryStream constructor throw, and the outer catch turns that
        /// into null.
        /// </summary>
        public static byte[] UnGzip(byte[] data)
        {
            try
            {
                byte[] rlt;

                using (System.IO.MemoryStream mem = new System.IO.MemoryStream())
                {
                    using (System.IO.MemoryStream des = new System.IO.MemoryStream(data))
                    {
                        using (System.IO.Compression.GZipStream gz = new System.IO.Compression.GZipStream(des, System.IO.Compression.CompressionMode.Decompress))
                        {
                            byte[] rbt = new byte[1024];
                            int r = 0;
                            int total = 0;
                            try
                            {
                                // Each pass reads at most 1024 bytes and copies that chunk into
                                // mem, until Read returns 0 at the end of the stream.
                                while ((r = gz.Read(rbt, 0, rbt.Length)) > 0)
                                {
                                    mem.Write(rbt, 0, r);
                                    total += r;
                                }
                            }
                            catch (System.IO.InvalidDataException)
                            {
                                // Corrupt or non-gzip input returns null instead of a partial
                                // result.
                                return null;
                            }
                        }

                    }

                    rlt = mem.ToArray();
                }
                return rlt;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
