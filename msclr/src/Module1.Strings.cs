internal partial class Module1
{
    /// <summary>
    /// Offsets into the 32-bit layout of a Win32 BITMAP: bmWidthBytes is at byte 12 and the bmBits
    /// pointer is at byte 20.
    /// </summary>
    private const int BitmapWidthBytesOffset = 12;
    private const int BitmapBitsOffset = 20;
    private const int ReferenceCountOffset = 4;
    /// <summary>
    /// A properties node is 440 bytes and ends in two 32-bit links: next at byte 432 and previous
    /// at byte 436.
    /// </summary>
    private const int PropertiesSize = 440;
    private const int PropertiesNextOffset = 432;
    private const int PropertiesPreviousOffset = 436;

    // Bar/space widths of the row address patterns; the cluster number is the row index plus one.
    private static readonly int[,] RowAddressPatterns =
    {
        { 2, 2, 1, 3, 1, 1 }, { 3, 1, 1, 3, 1, 1 }, { 3, 1, 2, 2, 1, 1 }, { 2, 2, 2, 2, 1, 1 },
        { 2, 1, 3, 2, 1, 1 }, { 2, 1, 4, 1, 1, 1 }, { 2, 2, 3, 1, 1, 1 }, { 3, 1, 3, 1, 1, 1 },
        { 3, 2, 2, 1, 1, 1 }, { 4, 1, 2, 1, 1, 1 }, { 4, 2, 1, 1, 1, 1 }, { 3, 3, 1, 1, 1, 1 },
        { 2, 4, 1, 1, 1, 1 }, { 2, 3, 2, 1, 1, 1 }, { 2, 3, 1, 2, 1, 1 }, { 3, 2, 1, 2, 1, 1 },
        { 4, 1, 1, 2, 1, 1 }, { 4, 1, 1, 1, 2, 1 }, { 4, 1, 1, 1, 1, 2 }, { 3, 2, 1, 1, 1, 2 },
        { 3, 1, 2, 1, 1, 2 }, { 3, 1, 1, 2, 1, 2 }, { 3, 1, 1, 2, 2, 1 }, { 3, 1, 1, 1, 3, 1 },
        { 3, 1, 1, 1, 2, 2 }, { 3, 1, 1, 1, 1, 3 }, { 2, 2, 1, 1, 1, 3 }, { 2, 2, 1, 1, 2, 2 },
        { 2, 2, 1, 1, 3, 1 }, { 2, 2, 1, 2, 2, 1 }, { 2, 2, 2, 1, 2, 1 }, { 3, 1, 2, 1, 2, 1 },
        { 3, 2, 1, 1, 2, 1 }, { 2, 3, 1, 1, 2, 1 }, { 2, 3, 1, 1, 1, 2 }, { 2, 2, 2, 1, 1, 2 },
        { 2, 1, 3, 1, 1, 2 }, { 2, 1, 2, 2, 1, 2 }, { 2, 1, 2, 2, 2, 1 }, { 2, 1, 2, 1, 3, 1 },
        { 2, 1, 2, 1, 2, 2 }, { 2, 1, 2, 1, 1, 3 }, { 2, 1, 1, 2, 1, 3 }, { 2, 1, 1, 1, 2, 3 },
        { 2, 1, 1, 1, 3, 2 }, { 2, 1, 1, 1, 4, 1 }, { 2, 1, 1, 2, 3, 1 }, { 2, 1, 1, 2, 2, 2 },
        { 2, 1, 1, 3, 1, 2 }, { 2, 1, 1, 3, 2, 1 }, { 2, 1, 1, 4, 1, 1 }, { 2, 1, 2, 3, 1, 1 }
    };

    /// <summary>
    /// Reverses the string in place by swapping byte i with byte length-1-i for the first length/2
    /// bytes. A middle byte of an odd-length string stays put, so "abc" gives "cba". The result is
    /// always 0.
    /// </summary>
    internal static unsafe int _st_reverse_string(sbyte* input)
    {
        int length = (int)strlen(input);
        for (int i = 0; i < length / 2; i++)
        {
            sbyte temp = input[i];
            input[i] = input[length - i - 1];
            input[length - i - 1] = temp;
        }
        return 0;
    }

    /// <summary>
    /// Compares two digit strings by numeric value and gives 1, -1 or 0. After leading '0's are
    /// skipped, the longer rest is larger; equal lengths go by the first differing digit. For
    /// example, "007" against "12" compares "7" with "12" and gives -1. Two all-zero strings both
    /// become empty and compare equal.
    /// </summary>
    internal static unsafe int _st_math_compare(sbyte* input1, sbyte* input2)
    {
        while (*input1 == '0')
        {
            input1++;
        }
        while (*input2 == '0')
        {
            input2++;
        }
        int length1 = (int)strlen(input1);
        int length2 = (int)strlen(input2);
        if (length1 > length2)
        {
            return 1;
        }
        if (length2 > length1)
        {
            return -1;
        }
        for (int i = 0; i < length1; i++)
        {
            if (input1[i] > input2[i])
            {
                return 1;
            }
            if (input1[i] < input2[i])
            {
                return -1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Divides a digit string by d, which must be positive, since 0 throws at remainder / d. It
    /// clears output, hands each quotient digit to _st_math_strcat and returns the last remainder.
    /// For "125" by 5, the digits 1 and 2 make 12, giving 2 remainder 2; then 25 gives 5 remainder
    /// 0.
    /// </summary>
    internal static unsafe int _st_math_div(sbyte* input, sbyte* output, int d)
    {
        *output = 0;
        int remainder = 0;
        int position = 0;
        while (position < (int)strlen(input))
        {
            int digitsTaken = 0;
            while (remainder < d)
            {
                remainder = remainder * 10 + (input[position] - '0');
                position++;
                // Once output has started, each digit pulled after the first in one step stands
                // for a 0 in the quotient. For "1005" by 5, 10 gives 2; then pulling 0 and 5 adds
                // a 0 before the 1, so the digits are 2, 0, 1.
                if (digitsTaken++ > 0 && strlen(output) != 0)
                {
                    _st_math_strcat(output, 0);
                }
                if (position >= (int)strlen(input))
                {
                    break;
                }
            }
            int quotient = remainder / d;
            remainder = remainder - quotient * d;
            _st_math_strcat(output, quotient);
        }
        return remainder;
    }

    /// <summary>
    /// Gives 1 when (p,q) is within minDistance of the segment from (x1,y1) to (x2,y2) and the foot
    /// of its perpendicular falls between the ends; otherwise 0. A zero-length segment always gives
    /// 0.
    /// </summary>
    internal static int _st_IsPointCloseToLine(int x1, int y1, int x2, int y2, int p, int q, double minDistance)
    {
        int lineLengthSquared = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2);
        if (lineLengthSquared == 0)
        {
            return 0;
        }
        double lineLength = sqrt(lineLengthSquared);
        int distance1Squared = (x1 - p) * (x1 - p) + (y1 - q) * (y1 - q);
        int distance2Squared = (x2 - p) * (x2 - p) + (y2 - q) * (y2 - q);
        // By the law of cosines, this is how far along the segment from the first end the foot
        // lies. distance1Squared minus its square is the squared perpendicular distance, truncated
        // to int. For (0,0)-(10,0) and point (5,3): L²=100, d1²=d2²=34, projection 5,
        // perpendicular 3.
        double projection = (distance1Squared - distance2Squared + lineLengthSquared) / (2.0 * lineLength);
        int perpendicularSquared = (int)(distance1Squared - projection * projection);
        double distance = sqrt(perpendicularSquared);
        if (distance > minDistance)
        {
            return 0;
        }
        // If d1² exceeds L² plus the perpendicular², the foot lies past the second end; the next
        // test does the same for the first end. Point (12,1) against the segment above is only 1
        // away, but d1²=145 > 101, so the result is 0.
        if (distance1Squared > lineLengthSquared + perpendicularSquared)
        {
            return 0;
        }
        if (distance2Squared > lineLengthSquared + perpendicularSquared)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Unpacks one row into buffer, one byte per bit, most significant bit first. Each output byte
    /// is the masked bit itself (128, 64 ... 1) or 0, so callers must test for non-zero. buffer
    /// needs widthBytes * 8 bytes, padding bits included, and row must lie within the bitmap.
    /// </summary>
    internal static unsafe void load_row(tagBITMAP* pBitmap, int row, byte* buffer)
    {
        int widthBytes = *(int*)((byte*)pBitmap + BitmapWidthBytesOffset);
        byte* rowBits = (byte*)*(int*)((byte*)pBitmap + BitmapBitsOffset) + row * widthBytes;
        int position = 0;
        for (int column = 0; column < widthBytes; column++)
        {
            for (byte mask = 128; mask != 0; mask >>= 1)
            {
                buffer[position++] = (byte)(rowBits[column] & mask);
            }
        }
    }

    /// <summary>
    /// Decrements the count at byte 4 but never below zero; nothing is freed here, whatever the
    /// count reaches.
    /// </summary>
    internal static unsafe void ReleaseReference(XMLSTR* str)
    {
        int* referenceCount = (int*)((byte*)str + ReferenceCountOffset);
        if (*referenceCount != 0)
        {
            *referenceCount = *referenceCount - 1;
        }
    }

    /// <summary>
    /// Trims isspace bytes at both ends in place by moving the kept bytes to the front, so "  ab "
    /// becomes "ab". For an all-blank string, start reaches length and end reaches -1, so nothing
    /// is copied and val[0] becomes 0.
    /// </summary>
    internal static unsafe void TrimString(sbyte* val)
    {
        int length = (int)strlen(val);
        int start = 0;
        while (start < length && isspace(val[start]) != 0)
        {
            start++;
        }
        int end = length - 1;
        while (end >= 0 && isspace(val[end]) != 0)
        {
            end--;
        }
        int i;
        for (i = start; i <= end; i++)
        {
            val[i - start] = val[i];
        }
        val[i - start] = 0;
    }

    /// <summary>
    /// Walks next links from the node that the state's first field points to, appends a copy of the
    /// last node and makes that copy the state's node. Returns 0, or -1 when malloc fails.
    /// </summary>
    internal static unsafe int CloneProperties(void* hBarcode)
    {
        tagST_BARCODE_STATE* state = (tagST_BARCODE_STATE*)hBarcode;
        byte* current = (byte*)*(int*)state;
        while (*(int*)(current + PropertiesNextOffset) != 0)
        {
            current = (byte*)*(int*)(current + PropertiesNextOffset);
        }
        byte* copy = (byte*)malloc(PropertiesSize);
        *(int*)(current + PropertiesNextOffset) = (int)copy;
        if (copy == null)
        {
            return -1;
        }
        // The copy also takes the tail's next field, which by now points to the copy itself. That
        // is why the following lines clear next and set previous to the old tail.
        memcpy(copy, current, PropertiesSize);
        *(int*)(copy + PropertiesNextOffset) = 0;
        *(int*)(copy + PropertiesPreviousOffset) = (int)current;
        *(int*)state = (int)copy;
        return 0;
    }

    /// <summary>
    /// Copies what precedes the last '/' or '\' into output. "C:\dir\f.txt" gives "C:\dir" and
    /// needs len of at least 7; "/f" gives an empty string. With no separator, output gets the
    /// current directory from _getcwd. -1 means output is too small or _getcwd failed.
    /// </summary>
    internal static unsafe int GetDirectoryPart(sbyte* input, sbyte* output, int len)
    {
        int lastSeparator = -1;
        for (int i = 0; i < (int)strlen(input); i++)
        {
            if (input[i] == '/' || input[i] == '\\')
            {
                lastSeparator = i;
            }
        }
        if (lastSeparator < 0)
        {
            return _getcwd(output, len) != null ? 0 : -1;
        }
        if (len <= lastSeparator)
        {
            return -1;
        }
        strncpy(output, input, (uint)lastSeparator);
        output[lastSeparator] = 0;
        return 0;
    }

    /// <summary>
    /// Copies what follows the last '/' or '\' into output. With no separator the loop ends at -1
    /// and the whole string is taken; a trailing separator gives an empty name. len must exceed the
    /// name length to leave room for the terminator, so "a/bc" needs at least 3, else the result is
    /// -1.
    /// </summary>
    internal static unsafe int GetFileNamePart(sbyte* input, sbyte* output, int len)
    {
        int separator;
        for (separator = (int)strlen(input) - 1; separator >= 0; separator--)
        {
            if (input[separator] == '/' || input[separator] == '\\')
            {
                break;
            }
        }
        int nameLength = (int)strlen(input) - separator - 1;
        if (nameLength >= len)
        {
            return -1;
        }
        strncpy(output, input + separator + 1, (uint)nameLength);
        output[nameLength] = 0;
        return 0;
    }

    /// <summary>
    /// Acts only when the string starts with a quote: it drops that quote by shifting left, then
    /// drops the old last byte too if it is a quote. "ab" with both quotes becomes ab, "ab with
    /// only the opening quote also becomes ab, a lone quote becomes empty, and ab" is left alone.
    /// </summary>
    internal static unsafe void StripQuotes(sbyte* ptr)
    {
        int length = (int)strlen(ptr);
        if (*ptr == '"')
        {
            for (int i = 0; i < length - 1; i++)
            {
                ptr[i] = ptr[i + 1];
            }
            ptr[length - 1] = 0;
            if (length > 1 && ptr[length - 2] == '"')
            {
                ptr[length - 2] = 0;
            }
        }
    }

    /// <summary>
    /// Gives 1 when runs[1] to runs[3] each lie within a tolerance of runs[0]; runs needs four
    /// values. The tolerance is 30% of runs[0], rounded down and at least 3, so 20 allows 6 and 5
    /// allows 3.
    /// </summary>
    internal static unsafe int AreRunsUniform(ushort* runs)
    {
        int minimumTolerance = 3;
        ushort tolerance = (ushort)(runs[0] * 3);
        tolerance = (ushort)(tolerance / 10);
        if (tolerance < minimumTolerance)
        {
            tolerance = (ushort)minimumTolerance;
        }
        for (int i = 1; i < 4; i++)
        {
            if (abs(runs[i] - runs[0]) > tolerance)
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Applies the same tolerance test, but measures runs[2] to runs[5] against runs[1], and also
    /// requires runs[0] &gt;= runs[1] + runs[2]; runs needs six values. For {25, 10, 11, 9, 10,
    /// 12}: the tolerance is 3, all values fall within it and 25 &gt;= 21, so the result is 1.
    /// </summary>
    internal static unsafe int IsStartGuardRuns(ushort* runs)
    {
        int minimumTolerance = 3;
        ushort tolerance = (ushort)(runs[1] * 3);
        tolerance = (ushort)(tolerance / 10);
        if (tolerance < minimumTolerance)
        {
            tolerance = (ushort)minimumTolerance;
        }
        for (int i = 2; i < 6; i++)
        {
            if (abs(runs[i] - runs[1]) > tolerance)
            {
                return 0;
            }
        }
        return runs[0] < runs[1] + runs[2] ? 0 : 1;
    }

    private static bool IsUtf8Continuation(byte value)
    {
        return 0x80 <= value && value <= 0xBF;
    }

    /// <summary>
    /// Gives 1 only for a non-empty, well-formed UTF-8 string whose single bytes are tab, LF, CR or
    /// 0x20 to 0x7E; other control bytes, null and an empty string give 0. The byte ranges follow
    /// RFC 3629, so overlong forms, surrogates (ED A0-BF) and values above U+10FFFF are rejected.
    /// </summary>
    internal static unsafe int _st_is_utf8(sbyte* @string)
    {
        if (@string == null)
        {
            return 0;
        }
        byte* bytes = (byte*)@string;
        if (*bytes == 0)
        {
            return 0;
        }
        while (*bytes != 0)
        {
            byte first = bytes[0];
            // Bytes are tested left to right with &&, so a sequence cut short by the terminator
            // fails at that 0 byte and nothing past it is read.
            if (first == 9 || first == 10 || first == 13 || (32 <= first && first <= 126))
            {
                bytes += 1;
            }
            else if (0xC2 <= first && first <= 0xDF && IsUtf8Continuation(bytes[1]))
            {
                bytes += 2;
            }
            else if ((first == 0xE0 && 0xA0 <= bytes[1] && bytes[1] <= 0xBF && IsUtf8Continuation(bytes[2]))
                || (((0xE1 <= first && first <= 0xEC) || first == 0xEE || first == 0xEF)
                    && IsUtf8Continuation(bytes[1]) && IsUtf8Continuation(bytes[2]))
                || (first == 0xED && 0x80 <= bytes[1] && bytes[1] <= 0x9F && IsUtf8Continuation(bytes[2])))
            {
                bytes += 3;
            }
            else if ((first == 0xF0 && 0x90 <= bytes[1] && bytes[1] <= 0xBF
                    && IsUtf8Continuation(bytes[2]) && IsUtf8Continuation(bytes[3]))
                || (0xF1 <= first && first <= 0xF3 && IsUtf8Continuation(bytes[1])
                    && IsUtf8Continuation(bytes[2]) && IsUtf8Continuation(bytes[3]))
                || (first == 0xF4 && 0x80 <= bytes[1] && bytes[1] <= 0x8F
                    && IsUtf8Continuation(bytes[2]) && IsUtf8Continuation(bytes[3])))
            {
                bytes += 4;
            }
            else
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Appends code point v as UTF-8 over ptr's current terminator and writes a new one, so ptr
    /// needs room for four more bytes. For example, 0xE9 gives C3 A9. v = 0 falls to the two-byte
    /// branch and is written as C0 80; v of 0x200000 or more adds nothing.
    /// </summary>
    internal static unsafe void _st_encode_add_utf8(byte* ptr, int v)
    {
        int length = (int)strlen((sbyte*)ptr);
        if (v > 0 && v < 0x80)
        {
            ptr[length++] = (byte)v;
        }
        else if (v < 0x800)
        {
            ptr[length++] = (byte)(v >> 6 | 0xC0);
            ptr[length++] = (byte)(v & 0x3F | 0x80);
        }
        else if (v < 0x10000)
        {
            ptr[length++] = (byte)(v >> 12 | 0xE0);
            ptr[length++] = (byte)(v >> 6 & 0x3F | 0x80);
            ptr[length++] = (byte)(v & 0x3F | 0x80);
        }
        else if (v < 0x200000)
        {
            ptr[length++] = (byte)(v >> 18 | 0xF0);
            ptr[length++] = (byte)(v >> 12 & 0x3F | 0x80);
            ptr[length++] = (byte)(v >> 6 & 0x3F | 0x80);
            ptr[length++] = (byte)(v & 0x3F | 0x80);
        }
        ptr[length] = 0;
    }

    /// <summary>
    /// Each byte of str becomes a code point from 0 to 255, so byte 0xE9 is written as C3 A9.
    /// </summary>
    internal static unsafe void _st_encode_add_str_utf8(byte* ptr, sbyte* str)
    {
        for (uint i = 0; i < strlen(str); i++)
        {
            _st_encode_add_utf8(ptr, (byte)str[i]);
        }
    }

    /// <summary>
    /// Decodes the sequence at *p within the first sz bytes, returns its value and moves *p past
    /// it. The result is -1, with *p unchanged, when *p is already at sz or the sequence would run
    /// past sz. Continuation bytes are not checked and only their low six bits are used, so C3 A9
    /// gives (3 &lt;&lt; 6) | 0x29 = 0xE9.
    /// </summary>
    internal static unsafe int ReadUtf8Char(byte* ptr, int* p, int sz)
    {
        int position = *p;
        if (position >= sz)
        {
            return -1;
        }
        int current = ptr[position++];
        int value;
        // The longest form is tested first because a 4-byte lead such as F0 also passes the E0 and
        // C0 masks. A byte that passes none, whether ASCII or a stray continuation byte, is
        // returned as it is.
        if ((current & 0xF0) == 0xF0)
        {
            if (position + 2 >= sz)
            {
                return -1;
            }
            value = current & 0x07;
            value = (value << 6) | (ptr[position++] & 0x3F);
            value = (value << 6) | (ptr[position++] & 0x3F);
            value = (value << 6) | (ptr[position++] & 0x3F);
        }
        else if ((current & 0xE0) == 0xE0)
        {
            if (position + 1 >= sz)
            {
                return -1;
            }
            value = current & 0x0F;
            value = (value << 6) | (ptr[position++] & 0x3F);
            value = (value << 6) | (ptr[position++] & 0x3F);
        }
        else if ((current & 0xC0) == 0xC0)
        {
            if (position >= sz)
            {
                return -1;
            }
            value = current & 0x1F;
            value = (value << 6) | (ptr[position++] & 0x3F);
        }
        else
        {
            value = current;
        }
        *p = position;
        return value;
    }

    /// <summary>
    /// Passes each byte of str, as a value from 0 to 255, to _st_encode_add_qp_byte with the same
    /// ptr, in order.
    /// </summary>
    internal static unsafe void _st_encode_add_qp_str(sbyte* ptr, sbyte* str)
    {
        for (uint i = 0; i < strlen(str); i++)
        {
            _st_encode_add_qp_byte(ptr, (byte)str[i]);
        }
    }

    /// <summary>
    /// Gives the 1-based row of RowAddressPatterns whose six widths all equal s[0] to s[5], taking
    /// the first match, or -1 when no row matches; s needs six ints.
    /// </summary>
    internal static unsafe int _st_micropdf417_cluster_lr(int* s)
    {
        for (int pattern = 0; pattern < RowAddressPatterns.GetLength(0); pattern++)
        {
            int element = 0;
            while (element < 6 && s[element] == RowAddressPatterns[pattern, element])
            {
                element++;
            }
            if (element == 6)
            {
                return pattern + 1;
            }
        }
        return -1;
    }
}
