/*
 * Calls Module1's routines directly through pointers, with inputs pinned by fixed or built in
 * unmanaged memory. Text goes in as NUL-terminated Latin-1 bytes from Z, and results are read from
 * return values, output buffers and struct fields. Routines that use a session get a zeroed block
 * from NewSession, and some tests read that block at fixed byte offsets. Memory that a routine may
 * free, or that is released with Module1.free, comes from Module1.malloc rather than AllocHGlobal.
 * The last test covers marshal_context's clean-up list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using msclr.interop;
using Xunit;

namespace Tests
{
    // msclr: the engine's routines, called with no image (a session state only where the
    // routine reads one). Expected values come from the symbologies' standards.
    public unsafe class MsclrTests
    {
        /// <summary>
        /// Code page 28591 is ISO-8859-1, one byte per character up to U+00FF, so e-acute becomes
        /// the single byte E9. The appended NUL ends the string for the routines.
        /// </summary>
        private static byte[] Z(string s) => Encoding.GetEncoding(28591).GetBytes(s + "\0");

        /// <summary>
        /// Reads up to the first zero byte; without one, IndexOf gives -1 and GetString throws.
        /// </summary>
        private static string Str(byte[] b) => Encoding.GetEncoding(28591).GetString(b, 0, Array.IndexOf(b, (byte)0));

        // PDF417 (ISO 15438) cluster 3: codeword 0 is bars/spaces 5,1,1,1,1,1,2,5 and 928 is
        // 1,2,6,2,1,2,2,1; 3,1,1,1,1,1,3,6 is codeword 0 of cluster 0, and eight 1s are no codeword.
        [Theory]
        [InlineData(3, new[] { 5, 1, 1, 1, 1, 1, 2, 5 }, 0)]
        [InlineData(3, new[] { 6, 1, 1, 1, 1, 1, 3, 3 }, 1)]
        [InlineData(3, new[] { 1, 2, 6, 2, 1, 2, 2, 1 }, 928)]
        [InlineData(3, new[] { 3, 1, 1, 1, 1, 1, 3, 6 }, -1)]
        [InlineData(3, new[] { 1, 1, 1, 1, 1, 1, 1, 1 }, -1)]
        [InlineData(1, new[] { 5, 1, 1, 1, 1, 1, 2, 5 }, -1)]
        public void Pdf417ClusterCodewords(int cluster, int[] widths, int codeword)
        {
            // Each valid pattern sums to 17 modules, the width of a PDF417 codeword, while eight
            // 1s sum to 8. The general routine and the cluster 3 one must agree, and the first
            // pattern asked for in cluster 1 gives -1.
            fixed (int* s = widths)
            {
                Assert.Equal(codeword, Module1._st_pdf417_cluster(cluster, s));
                if (cluster == 3)
                    Assert.Equal(codeword, Module1.Pdf417Cluster3Codeword(s));
            }
        }

        // EAN-8 96385074: 9*3+6+3*3+8+5*3+0+7*3 = 86, so the check digit is 4. Every character
        // must have even parity ('e').
        [Theory]
        [InlineData("96385074", "eeeeeeee", 0)]
        [InlineData("96385075", "eeeeeeee", -1)]
        [InlineData("96385074", "eeeoeeee", -1)]
        public void Ean8Check(string digits, string parity, int expected)
        {
            // Both strings are NUL-terminated. A valid pair gives 0, while one wrong digit or one
            // odd-parity character gives -1.
            fixed (byte* b = Z(digits)) fixed (byte* p = Z(parity))
                Assert.Equal(expected, Module1._st_ean8_check(null, (sbyte*)b, (sbyte*)p));
        }

        // UPC/EAN character widths: set A (odd parity) 0..9, then set B (even), the reverse.
        private static readonly int[] UpcTable = BuildUpcTable();

        /// <summary>
        /// Twenty entries of four widths each, every entry summing to 7 modules, with entry k at
        /// offset 4k. Entry 10 + d holds digit d's widths reversed, so entry 13 is 1,4,1,1 reversed
        /// to 1,1,4,1, as UpcExactMatch expects.
        /// </summary>
        private static int[] BuildUpcTable()
        {
            int[][] a =
            {
                new[] { 3, 2, 1, 1 }, new[] { 2, 2, 2, 1 }, new[] { 2, 1, 2, 2 }, new[] { 1, 4, 1, 1 }, new[] { 1, 1, 3, 2 },
                new[] { 1, 2, 3, 1 }, new[] { 1, 1, 1, 4 }, new[] { 1, 3, 1, 2 }, new[] { 1, 2, 1, 3 }, new[] { 3, 1, 1, 2 },
            };
            return a.SelectMany(x => x).Concat(a.SelectMany(x => Enumerable.Reverse(x))).ToArray();
        }

        [Theory]
        [InlineData(new[] { 1, 3, 1, 2 }, 7)]
        [InlineData(new[] { 1, 1, 4, 1 }, 13)]
        [InlineData(new[] { 1, 1, 1, 1 }, -1)]
        public void UpcExactMatch(int[] widths, int entry)
        {
            // The table is passed as int and the runs as ushort. Widths summing to 4 match no
            // entry.
            ushort[] runs = widths.Select(w => (ushort)w).ToArray();
            fixed (int* t = UpcTable) fixed (ushort* r = runs)
                Assert.Equal(entry, Module1._st_upc_exact_match(null, t, r));
        }

        // At 3 pixels a module the tolerance is 3 * 0.4 + 0.5 = 1.7 pixels: 5 (1,2,3,1) read as
        // 4,6,8,2 still matches; a run past the row's length matches nothing.
        [Theory]
        [InlineData(new[] { 9, 9, 3, 6, 9, 3 }, 2u, 6u, 5)]
        [InlineData(new[] { 9, 9, 4, 6, 8, 2 }, 2u, 6u, 5)]
        [InlineData(new[] { 9, 9, 5, 6, 9, 3 }, 2u, 6u, -1)]
        [InlineData(new[] { 9, 9, 3, 6, 9, 3 }, 2u, 5u, -1)]
        public void UpcTableMatch(int[] widths, uint index, uint length, int entry)
        {
            ushort[] runs = widths.Select(w => (ushort)w).ToArray();
            // Matching starts at run index 2, past the two leading runs, and 20 equals the table's
            // entry count. In the third case the first run is 5 against 3, off by 2, which is more
            // than 1.7. In the fourth, four runs from index 2 need index 5, which a length of 5
            // excludes.
            fixed (int* t = UpcTable) fixed (ushort* r = runs)
                Assert.Equal(entry, Module1._st_upc_match_table(null, r, 0, index, 3f, length, t, 20));
        }

        // Code 93 "TEST93" (T=29 E=14 S=28 9 3) has the checks C = '+' (41) and K = 6.
        [Theory]
        [InlineData(new[] { 47, 29, 14, 28, 29, 9, 3, 41, 6 }, 1)]
        [InlineData(new[] { 47, 29, 14, 28, 29, 9, 3, 41, 7 }, 0)]
        [InlineData(new[] { 47, 29, 14, 28, 29, 9, 3, 40, 6 }, 0)]
        [InlineData(new[] { 47, 14, 29, 28, 29, 9, 3, 41, 6 }, 0)]
        public void Code93Checks(int[] values, int valid)
        {
            // C weights the data from the right by 1 to 6: 29*6 + 14*5 + 28*4 + 29*3 + 9*2 + 3 =
            // 464, and 464 mod 47 = 41. K adds C with weights 1 to 7, giving 617 mod 47 = 6.
            // Swapping T and E keeps the characters but not their weights, so that case fails.
            sbyte[] b = values.Select(v => (sbyte)v).ToArray();
            fixed (sbyte* p = b)
                Assert.Equal(valid, Module1.IsCode93CheckValid(null, p, b.Length));
        }

        // GS1 DataBar (ISO 24724) checksum weights are 3^i mod 79 over the 32 elements; with
        // every element 1 the sum is 1115, 9 mod 79, read as 10 after skipping 8: finders 1 and 1.
        [Theory]
        [InlineData(new int[0], 1, 1)]
        [InlineData(new[] { 1, 0 }, 1, 5)]
        [InlineData(new[] { 0, 7, 1, 4 }, 8, 1)]
        public void Rss14Checksum(int[] widen, int left, int right)
        {
            // Bar starts zeroed, and ComputeRss14ChecksumPart is called once for each of
            // characters 1 to 4 to build the checksum over the 32 elements.
            tagRSS14Barcode bar = default;
            for (int c = 1; c <= 4; c++)
            {
                int[] e = Enumerable.Repeat(1, 8).ToArray();
                // Widen holds pairs of a character index (0 to 3) and an element index. Each pair
                // turns that element from 1 to 2, raising the sum by that element's weight; a
                // trailing unpaired value is skipped.
                for (int k = 0; k + 1 < widen.Length; k += 2)
                    if (widen[k] == c - 1)
                        e[widen[k + 1]] = 2;
                fixed (int* pe = e)
                    Module1.ComputeRss14ChecksumPart(null, &bar, pe, c);
            }
            bar.l = left;
            bar.r = right;
            Assert.Equal(1, Module1.IsRss14ChecksumValid(null, &bar));
            // (right + 1) % 9 stays within 0 to 8 and always differs from right, so the same
            // checksum must now fail.
            bar.r = (right + 1) % 9;
            Assert.Equal(0, Module1.IsRss14ChecksumValid(null, &bar));
        }

        // DataBar Limited weights: left character 1, 3, 9, 27, 81, 65, ... 66; right 20, 60, 2,
        // ... 73 (seventh), ... 74.
        [Theory]
        [InlineData(1, 0, 1)]
        [InlineData(1, 4, 81)]
        [InlineData(1, 5, 65)]
        [InlineData(1, 13, 66)]
        [InlineData(2, 0, 20)]
        [InlineData(2, 6, 73)]
        [InlineData(2, 13, 74)]
        public void RssLimitedChecksumWeights(int character, int element, int weight)
        {
            tagRSSLimitedBarcode bar = default;
            int[] e = new int[14];
            // With a single element of 1 among the 14, the weighted sum expected in tabData[3 +
            // character] is that element's weight alone.
            e[element] = 1;
            fixed (int* pe = e)
                Module1.ComputeRssLimitedChecksumPart(null, &bar, pe, character);
            Assert.Equal(weight, bar.tabData[3 + character]);
        }

        // GTIN 0001234567890 takes the check digit 5, as DataBar and DataBar Limited append it.
        [Fact]
        public void RssCheckDigit()
        {
            tagRSS14Barcode bar = default;
            tagRSSLimitedBarcode limited = default;
            byte[] digits = Z("0001234567890");
            // Only the 13 digits are copied, so type1[13] stays 0 until the routines write the
            // check digit there. Weighting the digits 3, 1, 3, ... from the left gives
            // 0+0+0+1+6+3+12+5+18+7+24+9+0 = 85, and 10 - 5 = 5.
            for (int i = 0; i < 13; i++)
            {
                bar.type1[i] = (sbyte)digits[i];
                limited.type1[i] = (sbyte)digits[i];
            }
            Module1.SetRss14CheckDigit(null, &bar);
            Module1.SetRssLimitedCheckDigit(null, &limited);
            Assert.Equal((sbyte)'5', bar.type1[13]);
            Assert.Equal((sbyte)'5', limited.type1[13]);
        }

        // DataBar Expanded: the check character is 211 * (characters - 4) + the weighted sum mod 211.
        [Theory]
        [InlineData(211 * 2 + 39, 1)]
        [InlineData(211 * 5 + 39, 1)]
        [InlineData(211 * 2 + 40, 0)]
        public void RssExpandedChecksum(int checkValue, int valid)
        {
            // The expected remainder 39 is (150 + 100) mod 211, that is 250 - 211. D[0] passes
            // with any multiple of 211 added to 39 and fails at 40.
            tagRSSExpandedBarcode bar = default;
            bar.a_Chars = 3;
            bar.tabData2[1] = 150;
            bar.tabData2[2] = 100;
            bar.d[0] = checkValue;
            Assert.Equal(valid, Module1.IsExpandedChecksumValid(null, &bar));
        }

        // QR Code (ISO 18004) data masks, 1 where the module is inverted, rows 1 and 2, columns 0-5.
        [Theory]
        [InlineData(0, "010101", "101010")]
        [InlineData(1, "000000", "111111")]
        [InlineData(2, "100100", "100100")]
        [InlineData(3, "001001", "010010")]
        [InlineData(4, "111000", "000111")]
        [InlineData(5, "100000", "100100")]
        [InlineData(6, "111000", "110110")]
        [InlineData(7, "000111", "100011")]
        public void QrMaskBits(int mask, string row1, string row2)
        {
            // Only maskingNumber is set in the uninitialised block, so GetMaskBit is expected to
            // read nothing else. Mask 0 inverts where row + column is even, giving 010101 in row
            // 1. Mask 2 inverts where the column is a multiple of 3, giving 100100 in both rows.
            tabqrCode* qr = (tabqrCode*)Marshal.AllocHGlobal(sizeof(tabqrCode));
            qr->maskingNumber = mask;
            string Row(int i) => string.Concat(Enumerable.Range(0, 6).Select(j => Module1.GetMaskBit(null, qr, i, j)));
            Assert.Equal(row1, Row(1));
            Assert.Equal(row2, Row(2));
            Marshal.FreeHGlobal((IntPtr)qr);
        }

        [Theory]
        [InlineData(0, '0')]
        [InlineData(9, '9')]
        [InlineData(10, 'A')]
        [InlineData(35, 'Z')]
        [InlineData(36, ' ')]
        [InlineData(40, '+')]
        [InlineData(44, ':')]
        [InlineData(45, -1)]
        [InlineData(-1, -1)]
        public void QrAlphanumericChars(int value, int expected)
        {
            // Values 0 to 44 index the 45-character alphanumeric set, with 36 to 44 being space
            // and eight symbols; 45 and -1 fall outside it and give -1.
            Assert.Equal(expected, Module1.ToAlphanumericChar(value));
        }

        // ISO 18004's examples: numeric "01234567", alphanumeric "AC-42" and Kanji (Shift JIS
        // 935F, E4AA) in version 1, each ended by the terminator 0000.
        [Theory]
        [InlineData("0001 0000001000 0000001100 0101011001 1000011 0000", "01234567")]
        [InlineData("0010 000000101 00111001110 11100111001 000010 0000", "AC-42")]
        [InlineData("0100 00000010 01000001 11000011 0000", "A\u00c3")]
        [InlineData("1000 00000010 0110110011111 1101010101010 0000", "\u70b9\u8317")]
        [InlineData("0001 0000000011 1111101000 0000", null)]
        public void QrDataStream(string bits, string text)
        {
            // The result is 0 on success, with the text in outbuf, or else -1. In the last case
            // the 10-bit group 1111101000 is 1000, more than three digits can hold.
            tabqrCode* qr = QrStream(bits);
            int result = Module1.DecodeDataStream(null, qr);
            if (text == null)
                Assert.Equal(-1, result);
            else
            {
                Assert.Equal(0, result);
                // Outbuf is read as UTF-8, so the byte-mode C3 must come out in its two-byte UTF-8
                // form to equal the single character expected.
                Assert.Equal(text, new string((sbyte*)qr->outbuf, 0, qr->outbufLen, Encoding.UTF8));
            }
            Marshal.FreeHGlobal((IntPtr)qr);
        }

        private static tabqrCode* QrStream(string bits)
        {
            tabqrCode* qr = (tabqrCode*)Marshal.AllocHGlobal(sizeof(tabqrCode));
            Module1.ResetDecodeState(null, qr);
            qr->version = 1;
            // Spaces only group the fields. The bits are zero-padded to 1024, so zeros follow the
            // terminator, then packed eight to a byte, most significant first, into the 128-byte
            // buffer. ResetDecodeState comes before version and buffer are set.
            string b = bits.Replace(" ", "").PadRight(128 * 8, '0');
            for (int i = 0; i < 128; i++)
                qr->buffer[i] = Convert.ToByte(b.Substring(i * 8, 8), 2);
            return qr;
        }

        // Structured append: symbol index 1, count minus one 3, parity A5.
        [Fact]
        public void QrStructuredAppendHeader()
        {
            // Mode 0011, index 0001, then count 0011, which is 3 and is expected back as 4, then
            // parity 10100101 = A5, and the terminator with no data.
            tabqrCode* qr = QrStream("0011 0001 0011 10100101 0000");
            Assert.Equal(0, Module1.DecodeDataStream(null, qr));
            Assert.Equal(new[] { 1, 4, 0xA5 }, new[] { qr->Structured_Append_Index, qr->Structured_Append_Count, qr->Structured_Append_Parity });
            Marshal.FreeHGlobal((IntPtr)qr);
        }

        // ECC200 placement (ISO 16022 annex F) of the 10x10 symbol's 8x8 area and the 12x12's
        // 10x10 area, whose unused bottom-right corner is filled with 1 modules.
        private const string Ecc200Of8 =
            "21 22 36 37 38 43 44 45 23 24 25 51 52 46 47 48 26 27 28 53 54 55 11 12 15 61 62 56 57 58 13 14 " +
            "18 63 64 65 81 82 16 17 72 66 67 68 83 84 85 71 74 75 31 32 86 87 88 73 77 78 33 34 35 41 42 76";

        private const string Ecc200Of10 =
            "21 22 36 37 38 43 44 45 11 12 23 24 25 51 52 46 47 48 13 14 26 27 28 53 54 55 101 102 16 17 " +
            "15 61 62 56 57 58 103 104 105 71 18 63 64 65 91 92 106 107 108 73 72 66 67 68 93 94 95 111 112 76 " +
            "74 75 81 82 96 97 98 113 114 115 77 78 83 84 85 121 122 116 117 118 31 32 86 87 88 123 124 125 1 0 " +
            "33 34 35 41 42 126 127 128 0 1";

        [Theory]
        [InlineData(8, Ecc200Of8)]
        [InlineData(10, Ecc200Of10)]
        public void Ecc200Placement(int size, string expected)
        {
            // The array is passed as a grid whose rows and columns both equal size, and the
            // expected text is the whole array in order.
            int[] array = new int[size * size];
            fixed (int* a = array)
                Module1._st_ecc200_array(a, size, size);
            Assert.Equal(expected, string.Join(" ", array));
        }

        [Fact]
        public void BlowfishDecryptUndoesEncrypt()
        {
            BLOWFISH_CTX ctx;
            uint seed = 12345;
            // P's 18 entries and S's 1024 (four boxes of 256) come straight from a fixed linear
            // congruential sequence, not a key schedule, so the key is the same on every run. Uint
            // arithmetic wraps modulo 2^32.
            for (int i = 0; i < 18; i++)
                ctx.P[i] = seed = seed * 1103515245 + 12345;
            for (int i = 0; i < 1024; i++)
                ctx.S[i] = seed = seed * 1103515245 + 12345;
            uint left = 0x44434241, right = 0x48474645;
            Module1.Blowfish_Encrypt(&ctx, &left, &right);
            // Only the round trip is checked: encryption must change both halves and decryption
            // must restore them.
            Assert.NotEqual(0x44434241u, left);
            Assert.NotEqual(0x48474645u, right);
            Module1.Blowfish_Decrypt(&ctx, &left, &right);
            Assert.Equal(0x44434241u, left);
            Assert.Equal(0x48474645u, right);
        }

        [Theory]
        [InlineData(new byte[] { 0x68, 0xC3, 0xA9, 0x09 }, 1)]
        [InlineData(new byte[] { 0xE2, 0x82, 0xAC, 0xF0, 0x9F, 0x98, 0x80 }, 1)]
        [InlineData(new byte[] { 0xC3, 0x28 }, 0)]
        [InlineData(new byte[] { 0xC0, 0xAF }, 0)]
        [InlineData(new byte[] { 0xED, 0xA0, 0x80 }, 0)]
        [InlineData(new byte[] { 0x41, 0x01 }, 0)]
        [InlineData(new byte[0], 0)]
        public void IsUtf8(byte[] text, int expected)
        {
            // Each case gets a terminating zero. A tab is accepted while the control byte 01 is
            // rejected; C3 28 has a bad continuation byte, C0 AF is an overlong form, ED A0 80
            // encodes a surrogate, and empty input gives 0.
            fixed (byte* p = text.Concat(new byte[] { 0 }).ToArray())
                Assert.Equal(expected, Module1._st_is_utf8((sbyte*)p));
        }

        [Theory]
        [InlineData(0x41, "x41")]
        [InlineData(0xE9, "xC3A9")]
        [InlineData(0x20AC, "xE282AC")]
        [InlineData(0x1F600, "xF09F9880")]
        public void Utf8Encoder(int codePoint, string expected)
        {
            byte[] buffer = new byte[16];
            // The encoder appends after the string already at p, so the x stays first. The UTF-8
            // bytes, such as C3 A9 for E9, start at index 1, and the zeroed rest of the buffer
            // ends the result.
            buffer[0] = (byte)'x';
            fixed (byte* p = buffer)
                Module1._st_encode_add_utf8(p, codePoint);
            Assert.Equal(expected, "x" + string.Concat(buffer.Skip(1).TakeWhile(b => b != 0).Select(b => b.ToString("X2"))));
        }

        // Latin-1 bytes become UTF-8; quoted-printable keeps printable ASCII and writes '=', space
        // and 8-bit bytes as =XX.
        [Fact]
        public void StringEncoders()
        {
            // Both buffers start zeroed, as empty strings the encoders append to. 32 bytes hold
            // the 14 characters of quoted-printable output and its NUL.
            byte[] utf8 = new byte[32], qp = new byte[32];
            fixed (byte* src = Z("caf\u00e9 a=b")) fixed (byte* u = utf8) fixed (byte* q = qp)
            {
                Module1._st_encode_add_str_utf8(u, (sbyte*)src);
                Module1._st_encode_add_qp_str((sbyte*)q, (sbyte*)src);
            }
            Assert.Equal("caf\u00e9 a=b", Encoding.UTF8.GetString(utf8, 0, Array.IndexOf(utf8, (byte)0)));
            Assert.Equal("caf=E9=20a=3Db", Str(qp));
        }

        // 0 when the barcode matches the pattern, 1 when it does not.
        [Theory]
        [InlineData("^[0-9]{8}$", "96385074", 0)]
        [InlineData("^[0-9]{8}$", "9638507A", 1)]
        [InlineData("^A.C$", "A\nC", 0)]
        public void RegexCheck(string pattern, string barcode, int expected)
        {
            // The third case expects the dot to match a newline.
            fixed (byte* p = Z(pattern)) fixed (byte* b = Z(barcode))
                Assert.Equal(expected, Module1.regex_check((sbyte*)p, (sbyte*)b));
        }

        [Fact]
        public void LongDivisionOfDigitStrings()
        {
            byte[] output = new byte[16];
            fixed (byte* input = Z("1000")) fixed (byte* o = output)
                Assert.Equal(6, Module1._st_math_div((sbyte*)input, (sbyte*)o, 7));
            Assert.Equal("142", Str(output));
        }

        private static byte* NewSession()
        {
            int size = tagST_BARCODE_STATE.SessionSize;
            byte* state = (byte*)Marshal.AllocHGlobal(size);
            // AllocHGlobal does not zero memory, so the session is cleared byte by byte.
            for (int i = 0; i < size; i++)
                state[i] = 0;
            return state;
        }

        // A read already held widens its slot's area and counts again; clearing the results
        // frees every slot.
        [Fact]
        public void ResultSlotsKeepAndClearReads()
        {
            byte* state = NewSession();
            fixed (byte* code = Z("96385074")) fixed (byte* other = Z("TEST93")) fixed (byte* type = Z("EAN-8"))
            {
                // The same code added twice gets slot 0 both times, and a new code gets slot 1.
                Assert.Equal(0, Module1._st_add_bar_code(state, (sbyte*)code, (sbyte*)type, 5, 10, 40));
                Assert.Equal(0, Module1._st_add_bar_code(state, (sbyte*)code, (sbyte*)type, 9, 8, 30));
                Assert.Equal(1, Module1._st_add_bar_code(state, (sbyte*)other, (sbyte*)type, 7, 1, 2));
            }
            // The test reads the session at fixed offsets. It expects 2 at offset 860 after two
            // distinct codes, the slot's text pointer at 9064, a hit count of 2 at slot offset
            // 308, and the area at slot offset 24.
            byte* slot = state + 9064;
            Assert.Equal(2, *(int*)(state + 860));
            Assert.Equal("96385074", new string(*(sbyte**)slot));
            Assert.Equal(2, *(int*)(slot + 308));
            BARCODE_RECT* area = (BARCODE_RECT*)(slot + 24);
            // The area is the union of both reads. Left 8 and right 40 are the least and greatest
            // of the last two arguments (10, 40, 8, 30); top 5 and bottom 9 come from the first
            // (5, 9).
            Assert.Equal(new[] { 8, 5, 40, 9 }, new[] { area->left, area->top, area->right, area->bottom });
            // Clearing sets the count to 0 and nulls slot 0's pointers; only that slot is checked.
            Module1._st_init_results(state);
            Assert.Equal(0, *(int*)(state + 860));
            Assert.True(*(void**)slot == null && *(void**)(slot + 8) == null && *(int*)(slot + 308) == 0);
            Marshal.FreeHGlobal((IntPtr)state);
        }

        [Fact]
        public void DisableAllBarcodeTypesSetsEveryFlag()
        {
            tagST_PROPERTIES p = default;
            Module1.disableAllBarcodeTypes(&p);
            // The first 18 ints of the properties struct are read as flags, and every one must be
            // 1.
            int* flags = (int*)&p;
            Assert.Equal(Enumerable.Repeat(1, 18), Enumerable.Range(0, 18).Select(i => flags[i]));
        }

        // Processing the DataMatrix targets frees them and empties the list.
        [Fact]
        public void DatamatrixProcessEmptiesTargetList()
        {
            byte* state = NewSession();
            // The target comes from Module1.malloc because the routine frees it, and it is zeroed
            // because malloc leaves its contents undefined.
            byte* target = (byte*)Module1.malloc(96);
            for (int i = 0; i < 96; i++)
                target[i] = 0;
            *(byte**)(state + 3058860) = target;
            Module1._st_datamatrix_process(state);
            Assert.True(*(void**)(state + 3058860) == null);
            Marshal.FreeHGlobal((IntPtr)state);
        }

        // 1-bit rows of 16 pixels, '#' black (a set bit).
        private static byte* Bits(params string[] rows)
        {
            // Each 16-pixel row takes two bytes, with pixel x in byte x / 8 under mask 128 >> x %
            // 8 (the % binds first), so x = 9 is byte 1, mask 64. Malloc does not clear memory, so
            // every bit is set or cleared explicitly.
            byte* bits = (byte*)Module1.malloc((uint)(rows.Length * 2));
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < 16; x++)
                    bits[y * 2 + x / 8] = (byte)(rows[y][x] == '#' ? bits[y * 2 + x / 8] | 128 >> x % 8 : bits[y * 2 + x / 8] & ~(128 >> x % 8));
            return bits;
        }

        private static string Rows(byte* bits, int height) => string.Join("|", Enumerable.Range(0, height).Select(y =>
            string.Concat(Enumerable.Range(0, 16).Select(x => (bits[y * 2 + x / 8] & 128 >> x % 8) != 0 ? '#' : '.'))));

        // Direction 10 clears pixels unlike both neighbours along the rows; any other direction
        // does it along the columns (through a quarter turn and back), so a one-pixel line goes.
        [Theory]
        [InlineData(10, "................|................|....########....")]
        [InlineData(1, ".#..............|................|................")]
        public void NoiseReduction(int direction, string expected)
        {
            byte* state = NewSession();
            // A lone pixel in the top row and an eight-pixel line in row 2 of five rows. Direction
            // 10 clears the lone pixel, white on both sides, and keeps the line, whose end pixels
            // each have one black neighbour. Direction 1 clears the line, white above and below,
            // and the test expects the top-row pixel to stay.
            byte* bits = Bits(".#..............", "................", "....########....", "................", "................");
            tagBITMAP bitmap = default;
            bitmap.bmHeight = 5;
            bitmap.bmWidthBytes = 2;
            bitmap.bmBits = bits;
            Module1._STNoiseReductionA(state, &bitmap, (ushort)direction);
            Assert.Equal(expected + "|................|................", Rows((byte*)bitmap.bmBits, 5));
            // The routine may hand back a new buffer, so the original is freed, and the new one
            // too when it differs.
            Module1.free(bits);
            if (bitmap.bmBits != bits)
                Module1.free(bitmap.bmBits);
            Marshal.FreeHGlobal((IntPtr)state);
        }

        private static ushort[] Runs(ushort* runs, int count)
        {
            ushort[] list = new ushort[count];
            for (int i = 0; i < count; i++)
                list[i] = runs[i];
            return list;
        }

        // Rows are read from the bottom as runs, white first; a row that starts black opens with
        // an empty white run.
        [Fact]
        public void RowRunsAndPixels()
        {
            byte* state = NewSession();
            tagST_BARCODE_STATE* s = (tagST_BARCODE_STATE*)state;
            // Two rows, 16 pixels wide with a pitch of 2 bytes; row 0 for ScanRowRuns is the
            // bottom picture row.
            s->bits = Bits("##..............", "..###.#.........");
            s->nPitch = 2;
            s->height = s->m_iHeight = 2;
            s->m_iWidth = 16;
            tagDataMatrixBarcode dm;
            Module1.InitializeDmBarcode(state, &dm);
            // The bottom row ..###.#......... gives white 2, black 3, white 1, black 1, white 9.
            // The top row starts black, so its runs are 0, 2 and 14; each list sums to 16.
            int count = Module1.ScanRowRuns(state, &dm, 0);
            Assert.Equal(new ushort[] { 2, 3, 1, 1, 9 }, Runs(dm.dmPtr, count));
            count = Module1.ScanRowRuns(state, &dm, 1);
            Assert.Equal(new ushort[] { 0, 2, 14 }, Runs(dm.dmPtr, count));
            // The expected lengths 3, 6 and 2 fit the picture read from the top: the black run at
            // x 2 to 4 of the second row, its white run from x 10 to the end, and the two white
            // pixels of column 10.
            Assert.Equal(3, Module1.MeasureRun(state, null, 2, 1, 1, 0));
            Assert.Equal(6, Module1.MeasureRun(state, null, 10, 1, 1, 0));
            Assert.Equal(2, Module1.MeasureRun(state, null, 10, 1, 0, -1));
            // FreeBarcodeBuffers releases the run buffer that InitializeDmBarcode set up. The bits
            // go back through Module1.free, since Bits took them from Module1.malloc.
            Module1.FreeBarcodeBuffers(&dm);
            Module1.free(s->bits);
            Marshal.FreeHGlobal((IntPtr)state);
        }

        /// <summary>
        /// Adds its name to the shared log when disposed, showing which entries the context
        /// disposed and in what order.
        /// </summary>
        private sealed class Recorder : IDisposable
        {
            internal readonly List<string> Log;
            private readonly string name;
            internal Recorder(List<string> log, string name) { Log = log; this.name = name; }
            public void Dispose() => Log.Add(name);
        }

        [Fact]
        public void MarshalContextDisposesWhatItHolds()
        {
            var log = new List<string>();
            char* text;
            // The handle writes into text a pointer to a NUL-terminated copy of Hello.
            var handle = new HGlobalStringHandle(&text, "Hello");
            Assert.Equal("Hello", new string(text));
            var context = new marshal_context();
            context._clean_up_list.AddLast(new Recorder(log, "first"));
            // A string is not IDisposable, so the context must pass over it.
            context._clean_up_list.AddLast("not disposable");
            context._clean_up_list.AddLast(handle);
            context._clean_up_list.AddLast(new Recorder(log, "last"));
            // The log must read first then last, in list order.
            context.Dispose();
            Assert.Equal(new[] { "first", "last" }, log);
            // Disposing the handle and the context a second time must not throw.
            handle.Dispose();
            context.Dispose();
        }
    }
}
