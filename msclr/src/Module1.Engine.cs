// Engine routines that the code of Module1 calls and that no file of it holds, written from what
// their callers need of them.
using System.Text;

internal unsafe partial class Module1
{
    // _st_module_bits: a run counts as one module within iModuleSize * ModuleTolerance + 1
    // pixels, and as a wide element when it is WideModuleRatio modules.
    internal const float ModuleTolerance = 0.25f;
    internal const float WideModuleRatio = 2.0f;

    // Result slots: 2048 of 324 bytes from offset 9064 of the state, their count at 860. A slot
    // holds the text, the type and the alternative characters (pointers, in this order), the
    // area found at 24, the caller's flag at 40 and the number of reads at 308.
    private const int ResultCount = 860;
    private const int ResultSlots = 9064;
    private const int ResultSlotSize = 324;
    private const int ResultMax = 2048;
    private const int ResultRect = 24;
    private const int ResultFlag = 40;
    private const int ResultHits = 308;

    internal static int abs(int v) => v < 0 ? -v : v;

    internal static int IsClose(float a, float b, float tolerance) => fabs(a - b) < tolerance ? 1 : 0;

    internal static void* myRealloc(void* p, uint oldSize, uint newSize)
    {
        void* q = malloc(newSize);
        if (q != null && p != null)
        {
            memcpy(q, p, oldSize < newSize ? oldSize : newSize);
            free(p);
        }
        return q;
    }

    // One pixel of the image: 1 for black, 0 for white or outside.
    internal static int GetPixel(void* hBarcode, int x, int y)
    {
        tagST_BARCODE_STATE* s = (tagST_BARCODE_STATE*)hBarcode;
        if (x < 0 || y < 0 || x >= s->m_iWidth || y >= s->m_iHeight)
        {
            return 0;
        }
        return (s->bits[y * s->nPitch + (x >> 3)] >> (7 - (x & 7))) & 1;
    }

    // Room for the runs of one row: at most one per pixel, plus the leading white run.
    internal static ushort* _st_allocRuns(void* hBarcode)
    {
        tagST_BARCODE_STATE* s = (tagST_BARCODE_STATE*)hBarcode;
        return (ushort*)malloc((uint)((s->nPitch * 8 + 2) * sizeof(ushort)));
    }

    // Run lengths of one image row, white first (0 when the row starts black), then alternating.
    internal static int _st_make_runs(void* hBarcode, int pitch, int row, ushort* runs, int bOneIsBlack)
    {
        byte* line = ((tagST_BARCODE_STATE*)hBarcode)->bits + row * pitch;
        int count = 0, length = 0, black = 0;
        for (int x = 0; x < pitch * 8; x++)
        {
            int pixel = ((line[x >> 3] >> (7 - (x & 7))) & 1) == (bOneIsBlack != 0 ? 1 : 0) ? 1 : 0;
            if (pixel != black)
            {
                runs[count++] = (ushort)length;
                length = 0;
                black = pixel;
            }
            length++;
        }
        runs[count++] = (ushort)length;
        return count;
    }

    // Appends the decimal digits of v to the number text (one digit in long division).
    internal static void _st_math_strcat(sbyte* output, int v)
    {
        sbyte* end = output + strlen(output);
        foreach (char c in v.ToString())
        {
            *end++ = (sbyte)c;
        }
        *end = 0;
    }

    // Quoted-printable: printable ASCII stays, '=' and everything else becomes =XX.
    internal static void _st_encode_add_qp_byte(sbyte* ptr, byte b)
    {
        sbyte* end = ptr + strlen(ptr);
        if (b >= 33 && b <= 126 && b != '=')
        {
            *end++ = (sbyte)b;
        }
        else
        {
            const string hex = "0123456789ABCDEF";
            *end++ = (sbyte)'=';
            *end++ = (sbyte)hex[b >> 4];
            *end++ = (sbyte)hex[b & 15];
        }
        *end = 0;
    }

    // A two-byte Shift JIS code (as DecodeKanjiSegment builds it) to its Unicode code point.
    internal static int convertShiftJISUnicode(int sjis)
    {
        return Encoding.GetEncoding(932).GetString(new[] { (byte)(sjis >> 8), (byte)sjis })[0];
    }

    // 1 once the session's time is up; the flag at 3058874 then stays set until the results are
    // cleared.
    internal static int _STTimeout(void* hBarcode)
    {
        byte* state = (byte*)hBarcode;
        tagST_BARCODE_STATE* s = (tagST_BARCODE_STATE*)hBarcode;
        if (*(ushort*)(state + 3058874) == 0 && s->timeout > 0 && clock() - *(int*)(state + 3058868) > s->timeout)
        {
            *(ushort*)(state + 3058874) = 1;
        }
        return *(ushort*)(state + 3058874) != 0 ? 1 : 0;
    }

    // A 1-bit image of width x height, rows of (width + 7) / 8 bytes, turned a quarter: clockwise
    // for dir 1, back for dir 0. The new image, height x width, is the caller's to free.
    internal static byte* _st_rotate_image(void* hBarcode, byte* image, int width, int height, int dir)
    {
        int pitch = (width + 7) / 8, newPitch = (height + 7) / 8;
        byte* rotated = (byte*)malloc((uint)(newPitch * width));
        for (int i = 0; i < newPitch * width; i++)
        {
            rotated[i] = 0;
        }
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                if ((image[y * pitch + (x >> 3)] & (128 >> (x & 7))) != 0)
                {
                    int nx = dir != 0 ? height - 1 - y : y;
                    int ny = dir != 0 ? x : width - 1 - x;
                    rotated[ny * newPitch + (nx >> 3)] |= (byte)(128 >> (nx & 7));
                }
            }
        }
        return rotated;
    }

    // Along each row, a pixel unlike both its neighbours takes their colour.
    internal static void _st_noise_reduction(void* hBarcode, byte* image, uint width, uint height)
    {
        int pitch = (int)(width + 7) / 8;
        byte* line = (byte*)malloc((uint)pitch);
        for (int y = 0; y < height; y++)
        {
            byte* row = image + y * pitch;
            memcpy(line, row, (uint)pitch);
            for (int x = 1; x + 1 < width; x++)
            {
                int left = line[(x - 1) >> 3] & (128 >> ((x - 1) & 7));
                int right = line[(x + 1) >> 3] & (128 >> ((x + 1) & 7));
                int here = line[x >> 3] & (128 >> (x & 7));
                if ((left != 0) == (right != 0) && (left != 0) != (here != 0))
                {
                    row[x >> 3] ^= (byte)(128 >> (x & 7));
                }
            }
        }
        free(line);
    }

    // Next bits (up to 31) of the QR data stream, first bit highest; -1 past the data.
    internal static int ReadBits(void* hBarcode, tabqrCode* qr, int n)
    {
        if (qr->bufferLen + n > qr->bufferSize * 8)
        {
            return -1;
        }
        int v = 0;
        for (int i = 0; i < n; i++, qr->bufferLen++)
        {
            v = (v << 1) | ((qr->buffer[qr->bufferLen >> 3] >> (7 - (qr->bufferLen & 7))) & 1);
        }
        return v;
    }

    private static int AddQrChar(tabqrCode* qr, int c)
    {
        if (c < 0)
        {
            return -1;
        }
        _st_encode_add_utf8((byte*)&qr->outbuf[0], c);
        qr->outbufLen = (int)strlen(&qr->outbuf[0]);
        return qr->outbufLen >= qr->outbufSize ? -1 : 0;
    }

    // Numeric segment: three digits in 10 bits, a last two in 7 or one in 4.
    internal static int DecodeNumericSegment(void* hBarcode, tabqrCode* qr)
    {
        int count = ReadBits(hBarcode, qr, qr->version < 10 ? 10 : qr->version < 27 ? 12 : 14);
        if (count < 0)
        {
            return -1;
        }
        while (count > 0)
        {
            int digits = count >= 3 ? 3 : count;
            int v = ReadBits(hBarcode, qr, digits == 3 ? 10 : digits == 2 ? 7 : 4);
            if (v < 0 || v >= (digits == 3 ? 1000 : digits == 2 ? 100 : 10))
            {
                return -1;
            }
            for (int d = digits == 3 ? 100 : digits == 2 ? 10 : 1; d > 0; d /= 10)
            {
                if (AddQrChar(qr, '0' + v / d % 10) < 0)
                {
                    return -1;
                }
            }
            count -= digits;
        }
        return 0;
    }

    // Alphanumeric segment: two characters in 11 bits (45 * first + second), a last one in 6.
    internal static int DecodeAlphanumericSegment(void* hBarcode, tabqrCode* qr)
    {
        int count = ReadBits(hBarcode, qr, qr->version < 10 ? 9 : qr->version < 27 ? 11 : 13);
        if (count < 0)
        {
            return -1;
        }
        while (count > 0)
        {
            if (count >= 2)
            {
                int v = ReadBits(hBarcode, qr, 11);
                if (v < 0 || AddQrChar(qr, ToAlphanumericChar(v / 45)) < 0 || AddQrChar(qr, ToAlphanumericChar(v % 45)) < 0)
                {
                    return -1;
                }
                count -= 2;
            }
            else
            {
                if (AddQrChar(qr, ToAlphanumericChar(ReadBits(hBarcode, qr, 6))) < 0)
                {
                    return -1;
                }
                count--;
            }
        }
        return 0;
    }

    private static sbyte* CopyString(sbyte* s)
    {
        uint n = strlen(s) + 1;
        sbyte* copy = (sbyte*)malloc(n);
        memcpy(copy, s, n);
        return copy;
    }

    // Keeps a read in the result slots: a text and type already held widen that slot's area and
    // count once more, others take the next slot. Returns the slot, or -1 when all are taken.
    internal static int _st_add_2d_bar_codex(void* hBarcode, sbyte* barcode, sbyte* type, BARCODE_RECT rect, uint nRow, int flag)
    {
        byte* state = (byte*)hBarcode;
        int count = *(int*)(state + ResultCount);
        byte* slot;
        for (int i = 0; i < count; i++)
        {
            slot = state + ResultSlots + i * ResultSlotSize;
            if (new string(*(sbyte**)slot) == new string(barcode) && new string(*(sbyte**)(slot + sizeof(void*))) == new string(type))
            {
                UnionRect(hBarcode, (BARCODE_RECT*)(slot + ResultRect), &rect);
                *(int*)(slot + ResultHits) += 1;
                return i;
            }
        }
        if (count >= ResultMax)
        {
            return -1;
        }
        slot = state + ResultSlots + count * ResultSlotSize;
        *(sbyte**)slot = CopyString(barcode);
        *(sbyte**)(slot + sizeof(void*)) = CopyString(type);
        *(void**)(slot + 2 * sizeof(void*)) = null;
        *(BARCODE_RECT*)(slot + ResultRect) = rect;
        *(int*)(slot + ResultFlag) = flag;
        *(int*)(slot + ResultHits) = 1;
        *(int*)(state + ResultCount) = count + 1;
        return count;
    }

    // A linear read: rows nRow to nRowEnd, columns nStart to nEnd.
    internal static int _st_add_bar_codex(void* hBarcode, sbyte* barcode, sbyte* type, uint nRow, uint nRowEnd, uint nStart, uint nEnd, int flag)
    {
        BARCODE_RECT rect;
        rect.left = (int)nStart;
        rect.right = (int)nEnd;
        rect.top = (int)nRow;
        rect.bottom = (int)nRowEnd;
        return _st_add_2d_bar_codex(hBarcode, barcode, type, rect, nRow, flag);
    }
}
