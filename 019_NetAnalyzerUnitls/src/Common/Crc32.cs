/*
 * Computes the common reflected CRC-32 of strings, streams and byte ranges as a HashAlgorithm.
 * Each instance takes its 256-entry lookup table from a static cache keyed by polynomial, and Init
 * builds the table on first use. HashCore folds bytes into _hash and HashFinal inverts it. The
 * static Compute helpers share one default instance under a lock and call Initialize first,
 * because the instance ComputeHash overloads never reset _hash.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NetAnalyzer.Unitls.Common
{
    public partial class Crc32 : HashAlgorithm
    {
        public static readonly uint DefaultPolynomial = 0xedb88320;
        private uint _hash;
        private readonly uint[] _table;
        private static readonly Hashtable s_tables = Hashtable.Synchronized(new Hashtable());
        private static readonly Crc32 s_hash = new Crc32();

        public Crc32() : this(DefaultPolynomial) { }

        public Crc32(uint polynomial)
        {
            HashSizeValue = 32;
            _table = (uint[])s_tables[polynomial];
            if (_table == null)
            {
                _table = Init(polynomial);
                s_tables.Add(polynomial, _table);
            }

            Initialize();
        }

        /// <summary>
        /// Entry i is i put through eight right shifts, XORing in the polynomial whenever a 1 bit
        /// drops off. For example, 128 reaches 1 after seven shifts and the eighth shift yields the
        /// polynomial itself, while entry 0 stays 0.
        /// </summary>
        static uint[] Init(uint polynomial)
        {
            var createTable = new uint[256];

            for (int i = 0; i < 256; ++i)
            {
                uint entry = (uint)i;
                for (int j = 8; j > 0; --j)
                {
                    if ((entry & 1) == 1)
                        entry = (entry >> 1) ^ polynomial;
                    else
                        entry >>= 1;
                }
                createTable[i] = entry;
            }

            return createTable;
        }

        /// <summary>
        /// BitConverter reads HashFinal's most-significant-first bytes in machine byte order. On a
        /// little-endian machine the returned value therefore has its bytes reversed relative to
        /// the CRC, and the other static helpers read them the same way.
        /// </summary>
        public static int Compute(string asciiString)
        {
            lock (s_hash)
            {
                s_hash.Initialize();
                return BitConverter.ToInt32(s_hash.ComputeHash(asciiString), 0);
            }
        }

        public static int Compute(Stream inputStream)
        {
            lock (s_hash)
            {
                s_hash.Initialize();
                return BitConverter.ToInt32(s_hash.ComputeHash(inputStream), 0);
            }
        }

        public static int Compute(byte[] buffer)
        {
            lock (s_hash)
            {
                s_hash.Initialize();
                return BitConverter.ToInt32(s_hash.ComputeHash(buffer), 0);
            }
        }

        public static uint ComputeUint(byte[] buffer)
        {
            lock (s_hash)
            {
                s_hash.Initialize();
                return BitConverter.ToUInt32(s_hash.ComputeHash(buffer), 0);
            }
        }

        public static int Compute(byte[] buffer, int offset, int count)
        {
            lock (s_hash)
            {
                s_hash.Initialize();
                return BitConverter.ToInt32(s_hash.ComputeHash(buffer, offset, count), 0);
            }
        }

        /// <summary>
        /// Encoding.ASCII turns each non-ASCII character into '?' before hashing.
        /// </summary>
        public byte[] ComputeHash(string asciiString)
        {
            byte[] rawBytes = Encoding.ASCII.GetBytes(asciiString);
            return ComputeHash(rawBytes);
        }

        /// <summary>
        /// Reads from the stream's current position in 4096-byte chunks until Read returns 0.
        /// </summary>
        public byte[] ComputeHash(Stream inputStream)
        {
            byte[] buffer = new byte[4096];
            int count;
            while ((count = inputStream.Read(buffer, 0, 4096)) > 0)
            {
                HashCore(buffer, 0, count);
            }
            return HashFinal();
        }

        public byte[] ComputeHash(byte[] buffer)
        {
            return ComputeHash(buffer, 0, buffer.Length);
        }

        public byte[] ComputeHash(byte[] buffer, int offset, int count)
        {
            HashCore(buffer, offset, count);
            return HashFinal();
        }

        public override sealed void Initialize()
        {
            // All-ones start value; without this reset a new hash continues from the previous
            // one's register.
            _hash = 0xffffffff;
        }

        protected override void HashCore(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; ++i)
            {
                // The low byte of the register XOR the input byte selects a table entry, which is
                // then XORed into the register shifted right by 8.
                ulong ptr = (_hash & 0x000000ff) ^ buffer[i];
                _hash >>= 8;
                _hash ^= _table[ptr];
            }
        }

        protected override byte[] HashFinal()
        {
            byte[] hashBuffer = new byte[4];
            // Inverts the register and stores it most significant byte first; with no input the
            // register is still 0xFFFFFFFF, so the result is four zero bytes.
            ulong finalHash = _hash ^ 0xffffffff;
            hashBuffer[3] = (byte)((finalHash & 0x000000ff));
            hashBuffer[2] = (byte)((finalHash & 0x0000ff00) >> 8);
            hashBuffer[1] = (byte)((finalHash & 0x00ff0000) >> 16);
            hashBuffer[0] = (byte)((finalHash & 0xff000000) >> 24);
            return hashBuffer;
        }
    }
}
