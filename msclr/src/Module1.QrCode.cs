/*
 * Decodes QR Code symbols: it tests mask bits and reserved corner regions, and turns the segment
 * bitstream read through ReadBits into text appended to qr->outbuf. It also checks finder and
 * alignment geometry in the image, and manages per-symbol state plus a linked list of copies of
 * decoded symbols kept in the barcode state. DecodeDataStream drives the segment decoders, which
 * share qr's read position and output buffer. init_qrcode must run before AppendStateCopy builds
 * the list, FreeAllStates releases the list, and ResetDecodeState/FreeDecodeState bracket one
 * symbol's allocations. Small helpers back up linear-search buffers, compare keys, run a regex
 * test and wrap an owned pointer.
 */
using System.Text.RegularExpressions;

unsafe partial class Module1
{
    internal static unsafe int GetMaskBit(void* hBarcode, tabqrCode* qr, int i, int j)
    {
        // Stays 0 when maskingNumber is outside 0..7, so an unknown mask reports every module as
        // masked.
        int a = default(int);
        // Each case computes a pattern value and the module is masked only when it is 0. Example
        // with mask 0, i=1, j=2: (1+2)%2 = 1, so the result is 0 (not masked).
        switch (qr->maskingNumber)
        {
            case 0:
                a = (i + j) % 2;
                break;
            case 1:
                a = i % 2;
                break;
            case 2:
                a = j % 3;
                break;
            case 3:
                a = (i + j) % 3;
                break;
            case 4:
                // Integer division gives floor(i/2) + floor(j/3). Example: i=5, j=7 gives 2+2 = 4,
                // 4%2 = 0, so the module is masked.
                a = i / 2;
                a = a + j / 3;
                a = a % 2;
                break;
            case 5:
                // Unlike cases 6 and 7 there is no final %2, so a is 0 only when i*j is divisible
                // by both 2 and 3.
                a = (i * j % 2) + (i * j % 3);
                break;
            case 6:
                a = (i * j % 2) + (i * j % 3);
                a = a % 2;
                break;
            case 7:
                a = (i * j % 3) + ((i + j) % 2);
                a = a % 2;
                break;
        } 
        int b;
        // Collapses the pattern value to a flag: 1 when a is 0, otherwise 0.
        if (a != 0)
        {
            b = 0 /*FALSE*/;
        }
        else
        {
            b = 1 /*TRUE*/;
        } 
        return b;
    }

    /// <summary>
    /// Returns -1 for modules inside the three 9-module corner regions and 0 elsewhere. Example
    /// with size 21: x &gt;= 13 and y &lt; 9 is the top-right region, so (15, 3) gives -1. hBarcode
    /// is not used.
    /// </summary>
    internal static unsafe int IsFunctionModule(void* hBarcode, tabqrCode* qr, int x, int y)
    {
        int a;
        if ((x < 9) && (y < 9))
        {
            a = -1;
        }
        else
        {
            // With qr->size - 8 as the bound, the right and bottom regions are 8 modules wide, one
            // fewer than the 9-wide top-left region.
            if ((x >= qr->size - 8) && (y < 9))
            {
                a = -1;
            }
            else
            {
                if ((x < 9) && (y >= qr->size - 8))
                {
                    a = -1;
                }
                else
                {
                    a = 0;
                }
            }
        } 
        return a;
    }

    /// <summary>
    /// Maps a value 0..44 to its character code: 0-9 become digits, 10-35 become 'A'-'Z', and 36-44
    /// index the symbol table below. Negative or larger values give -1. Example: v=12 gives
    /// 12+65-10 = 67, which is 'C'.
    /// </summary>
    internal static int ToAlphanumericChar(int v)
    {
        int a;
        if (v < 0)
        {
            a = -1 /*EOF*/;
        }
        else
        {
            if (v < 10)
            {
                a = v + 48 /*'0'*/;
            }
            else
            {
                if (v < 36)
                {
                    a = v + 65 /*'A'*/ - 10;
                }
                else
                {
                    // Offsets 0..8 pick the nine symbol characters in order. Example: v=37 gives
                    // offset 1, which is '$'.
                    switch (v - 36)
                    {
                        case 0:
                            a = 32 /*' '*/;
                            break;
                        case 1:
                            a = 36 /*'$'*/;
                            break;
                        case 2:
                            a = 37 /*'%'*/;
                            break;
                        case 3:
                            a = 42 /*'*'*/;
                            break;
                        case 4:
                            a = 43 /*'+'*/;
                            break;
                        case 5:
                            a = 45 /*'-'*/;
                            break;
                        case 6:
                            a = 46 /*'.'*/;
                            break;
                        case 7:
                            a = 47 /*'/'*/;
                            break;
                        case 8:
                            a = 58 /*':'*/;
                            break;
                        default:
                            a = -1 /*EOF*/;
                            break;
                    } 
                }
            }
        } 
        return a;
    }

    internal static unsafe int DecodeByteSegment(void* hBarcode, tabqrCode* qr)
    {
        int bitLength;
        // The character count field is 8 bits below version 10 and 16 bits from version 10 up.
        if (qr->version < 10)
        {
            bitLength = 8;
        }
        else
        {
            bitLength = 16;
        } 
        // A negative count (failed read) skips the loop, and the segment is treated as
        // successfully empty.
        int count = ReadBits(hBarcode, qr, bitLength);
        int i = 0;
        while (i < count)
        {
            // Each data byte is 8 bits. A negative read aborts the whole stream with -1.
            int c = ReadBits(hBarcode, qr, 8);
            if (c < 0)
            {
                return -1;
            }
            _st_encode_add_utf8((byte*)&qr->outbuf[0], c);
            // Length is recounted with strlen after each append, so outbuf must stay
            // NUL-terminated. Reaching outbufSize fails rather than risking an overrun.
            qr->outbufLen = (int)(strlen(&qr->outbuf[0]));
            if (qr->outbufLen >= qr->outbufSize)
            {
                return -1;
            }
            {
                i = i + 1;
            }
        }

        return 0;
    }

    internal static unsafe int DecodeKanjiSegment(void* hBarcode, tabqrCode* qr)
    {
        int a;
        int i;
        int bitLength;
        // The count field is 8, 10 or 12 bits: below version 10, from 10 through 26, and from 27
        // up.
        if (qr->version < 10)
        {
            bitLength = 8;
        }
        else
        {
            if (qr->version < 27)
            {
                bitLength = 10;
            }
            else
            {
                bitLength = 12;
            }
        } 
        int c = ReadBits(hBarcode, qr, bitLength);
        i = 0;
        while (i < c)
        {
            // Each character is a 13-bit value. It is split into a high part r = d/192 and a
            // remainder, recombined as 256*r + remainder, and then offset into one of two ranges.
            int d = ReadBits(hBarcode, qr, 13);
            if (d < 0)
            {
                return -1;
            }
            int r = d / 192;
            int d1 = d - (192 * r);
            a = (256 * r) + d1;
            // Worked example: d = 200 gives r = 1, d1 = 8, a = 264. That is below 7936, so a
            // becomes 264 + 33088 = 33352.
            if (a >= 7936)
            {
                a += 49472;
            }
            else
            {
                a += 33088;
            } 
            // The rebuilt code goes through convertShiftJISUnicode and is appended to outbuf, with
            // the same length check as in byte mode.
            int s = convertShiftJISUnicode(a);
            _st_encode_add_utf8((byte*)&qr->outbuf[0], s);
            qr->outbufLen = (int)(strlen(&qr->outbuf[0]));
            if (qr->outbufLen >= qr->outbufSize)
            {
                return -1;
            }
            {
                i = i + 1;
            }
        }

        return 0 /*SS_NO_ERROR*/;
    }

    /// <summary>
    /// Reads a 1-, 2- or 3-byte designator and stores the result in qr-&gt;extendedECI. It always
    /// returns 0, because read failures are not checked.
    /// </summary>
    internal static unsafe int DecodeEciSegment(void* hBarcode, tabqrCode* qr)
    {
        int i = ReadBits(hBarcode, qr, 8);
        int q;
        // If the top bit is clear, the byte itself is the value (0..127).
        if ((i & 128) != 0)
        {
            int r = ReadBits(hBarcode, qr, 8);
            // With bits 7 and 6 both set, the low 6 bits plus two more bytes form a 22-bit value.
            // With only bit 7 set, the low 6 bits plus one byte form a 14-bit value. Example:
            // i=129, r=5 gives (1<<8)+5 = 261.
            if ((i & 64) != 0)
            {
                int n = ReadBits(hBarcode, qr, 8);
                i &= 63;
                q = (i << 16) + (r << 8) + n;
            }
            else
            {
                i &= 63;
                q = (i << 8) + r;
            }
        }
        else
        {
            q = i;
        } 
        qr->extendedECI = q;
        return 0 /*SS_NO_ERROR*/;
    }

    /// <summary>
    /// Resets the structured-append fields and output buffer, then reads 4-bit mode indicators
    /// until one is &lt;= 0 or unrecognised. Each indicator goes to its segment decoder. Returns -1
    /// as soon as a decoder fails, otherwise 0 with the text in outbuf.
    /// </summary>
    internal static unsafe int DecodeDataStream(void* hBarcode, tabqrCode* qr)
    {
        qr->Structured_Append_Count = 0;
        qr->Structured_Append_Index = 0;
        qr->Structured_Append_Parity = 0;
        qr->bufferLen = 0;
        qr->bufferSize = 128;
        // Empties outbuf before the segment decoders append to it and measure it with strlen.
        qr->outbuf[0] = 0;
        qr->outbufLen = 0;
        qr->outbufSize = 4086 /*ST_MAX_INPUT*/;
        while (true)
        {
            int mode = ReadBits(hBarcode, qr, 4);
            // Covers both a 0 indicator and a failed read, which both end the stream normally.
            if (mode <= 0)
            {
                break;
            }
            if (mode == 4)
            {
                if (DecodeByteSegment(hBarcode, qr) < 0)
                {
                    return -1 /*SS_ERROR*/;
                }
            }
            else
            {
                if (mode == 1)
                {
                    if (DecodeNumericSegment(hBarcode, qr) < 0)
                    {
                        return -1 /*SS_ERROR*/;
                    }
                }
                else
                {
                    if (mode == 2)
                    {
                        if (DecodeAlphanumericSegment(hBarcode, qr) < 0)
                        {
                            return -1 /*SS_ERROR*/;
                        }
                    }
                    else
                    {
                        if (mode == 3)
                        {
                            // Mode 3 reads an index (4 bits), count-minus-one (4 bits) and parity
                            // (8 bits). Example: a count field of 3 stores a count of 4.
                            qr->Structured_Append_Index = ReadBits(hBarcode, qr, 4);
                            qr->Structured_Append_Count = ReadBits(hBarcode, qr, 4) + 1;
                            qr->Structured_Append_Parity = ReadBits(hBarcode, qr, 8);
                        }
                        else
                        {
                            if (mode == 8)
                            {
                                if (DecodeKanjiSegment(hBarcode, qr) < 0)
                                {
                                    return -1 /*SS_ERROR*/;
                                }
                            }
                            else
                            {
                                if (mode == 7)
                                {
                                    if (DecodeEciSegment(hBarcode, qr) < 0)
                                    {
                                        return -1 /*SS_ERROR*/;
                                    }
                                }
                                else
                                {
                                    // Mode 5 is skipped without reading any further bits. Every
                                    // other unhandled mode value stops decoding but still returns
                                    // success.
                                    if (mode == 5)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return 0 /*SS_NO_ERROR*/;
    }

    /// <summary>
    /// Measures two runs along direction (dx, dy) from (x, y), limited to st steps. *d receives the
    /// length of the leading run of nonzero pixels. The return value is the index of the first
    /// nonzero pixel after the following run of zero pixels, or -1 if either run reaches the limit.
    /// </summary>
    internal static unsafe int FindRunLength(void* hBarcode, tabqrCode* qr, int x, int y, int dx, int dy, int* d)
    {
        int st, end = default(int), result = default(int);

        // The limit is four cells in the larger dimension, rounded. Example: cellWidth 2.6 gives
        // 10, cellHeight 2.0 gives 8, so st = 10.
        int s = (int)(qr->cellWidth * 4.0 + 0.5);
        int b2 = (int)(qr->cellHeight * 4.0 + 0.5);
        if (s > b2)
        {
            st = s;
        }
        else
        {
            st = b2;
        } 
        int i = 0;
        while (i < st)
        {
            if (GetPixel(hBarcode, x + (i * dx), y + (i * dy)) == 0)
            {
                break;
            }
            {
                i = i + 1;
            }
        }

        *d = i;

        // A first run that reaches st leaves no room to find a second run, so the result is -1. *d
        // has already been set even in that case.
        if (i == st)
        {
            result = -1;
        }
        else
        {
            int j = i;
            while (j < st)
            {
                if (GetPixel(hBarcode, x + (j * dx), y + (j * dy)) != 0)
                {
                    break;
                }
                {
                    j = j + 1;
                }
            }

            if (j == st)
            {
                end = -1;
            }
            else
            {
                end = j;
            } 

            result = end;
        } 
        return result;
    }

    /// <summary>
    /// Samples a 5x5 grid of points spaced one cell apart and centred on (x, y). The outer ring
    /// must be nonzero, the inner ring zero and the centre nonzero. Returns 1 only if all 25
    /// samples match, and 0 at the first mismatch.
    /// </summary>
    internal static unsafe int MatchesAlignmentPattern(void* hBarcode, tabqrCode* qr, int x, int y)
    {
        int i;

        int k = -2;
        while (k < 3)
        {
            i = -2;
            while (i < 3)
            {
                // The sample coordinate is x + k*cellWidth, truncated toward zero to an int pixel
                // position.
                int pixel = GetPixel(hBarcode, (int)(((float)x) + ((double)k) * (qr->cellWidth)), (int)(((float)y) + ((double)i) * (qr->cellHeight)));
                if ((abs(k) == 2) || (abs(i) == 2))
                {
                    if (pixel == 0)
                    {
                        return 0 /*FALSE*/;
                    }
                }
                else
                {
                    if ((abs(k) == 1) || (abs(i) == 1))
                    {
                        if (pixel != 0)
                        {
                            return 0 /*FALSE*/;
                        }
                    }
                    else
                    {
                        if (pixel == 0)
                        {
                            return 0 /*FALSE*/;
                        }
                    }
                }
                {
                    i = i + 1;
                }
            }

            {
                k = k + 1;
            }
        }

        return 1 /*TRUE*/;
    }

    /// <summary>
    /// Clears the allocation fields so FreeDecodeState sees nothing to free, and sets eccLevel to 6
    /// as the starting level. It does not free anything, so calling it on live allocations loses
    /// them.
    /// </summary>
    internal static unsafe void ResetDecodeState(void* hBarcode, tabqrCode* qr)
    {
        qr->data = 0;
        qr->ecc_blocks = 0;
        qr->blocks = 0;
        qr->level0bc = 0;
        qr->matrix = 0;
        qr->mirrored = 0;
        qr->extendedECI = 0;
        qr->eccLevel = 6 /*ECC_Q*/;
        qr->buffer[0] = 0;
    }

    /// <summary>
    /// Frees each non-zero allocation, then resets the fields to 0 so a repeated call does not free
    /// them twice.
    /// </summary>
    internal static unsafe void FreeDecodeState(void* hBarcode, tabqrCode* qr)
    {
        if (qr->level0bc != 0)
        {
            free((void*)qr->level0bc);
        }
        if (qr->data != 0)
        {
            free((void*)qr->data);
        }
        if (qr->ecc_blocks != 0)
        {
            free((void*)qr->ecc_blocks);
        }
        if (qr->blocks != 0)
        {
            free((void*)qr->blocks);
        }
        if (qr->matrix != 0)
        {
            free((void*)qr->matrix);
        }
        ResetDecodeState(hBarcode, qr);
    }

    /// <summary>
    /// Returns 1 when the frame format entry's errCorr exceeds the allowed error count, and 0
    /// otherwise. The allowance is 2 up to 41 bits, then bits/7 - 3. Example: 56 bits gives 8-3 =
    /// 5, and 42 bits gives 3.
    /// </summary>
    internal static unsafe byte CheckFinderRatio(void* hBarcode, tabqrCode* qr, int fIndex)
    {
        byte ret;

        int max_allowed_errors_count = 2;

        if (((tagST_BARCODE_STATE*)hBarcode)->mFrameFormatTable[fIndex].bits > 41)
        {
            max_allowed_errors_count = ((tagST_BARCODE_STATE*)hBarcode)->mFrameFormatTable[fIndex].bits / 7 - 3;
        } 
        if (((tagST_BARCODE_STATE*)hBarcode)->mFrameFormatTable[fIndex].errCorr > max_allowed_errors_count)
        {
            ret = 1;
        }
        else
        {
            ret = 0 /*FALSE*/;
        } 
        return ret;
    }

    /// <summary>
    /// Clears the best-format tracking and sets the symbol list head to 0, which AppendStateCopy
    /// reads as an empty list. Always returns 0.
    /// </summary>
    internal static unsafe int init_qrcode(void* hBarcode)
    {
        int ret;

        ((tagST_BARCODE_STATE*)hBarcode)->mBestFormatScore = 0;
        ((tagST_BARCODE_STATE*)hBarcode)->mBestFormatIndex = 0;
        ((tagST_BARCODE_STATE*)hBarcode)->mTableBarcodes = 0;
        ret = 0 /*SS_NO_ERROR*/;
        return ret;
    }


    // there are more than 1 symbol in this image, decoded symbols are saved for futher merging
    internal static unsafe void AppendStateCopy(void* hBarcode, tabqrCode* qr)
    {
        // The list is singly linked through the int-valued next field, with its head stored in
        // mTableBarcodes.
        tabqrCode* new_qr, prev_qr;

        // When allocation fails, the symbol is silently not added.
        new_qr = (tabqrCode*)(malloc(8716u /*sizeof(tabqrCode)*/));
        if (new_qr != null)
        {
            // memcpy copies every field, including the int-valued allocation fields such as data
            // and matrix. FreeAllStates frees only the list nodes, not these fields.
            memcpy(new_qr, qr, 8716u /*sizeof(tabqrCode)*/);
            // The copy becomes the new tail, so its next must be 0. bh is also cleared.
            new_qr->next = 0;
            new_qr->bh = 0;
            if (((tagST_BARCODE_STATE*)hBarcode)->mTableBarcodes == 0)
            {
                ((tagST_BARCODE_STATE*)hBarcode)->mTableBarcodes = (int)(new_qr);
            }
            else
            {
                prev_qr = (tabqrCode*)(((tagST_BARCODE_STATE*)hBarcode)->mTableBarcodes);
                // Walks to the tail on every append, so adding n symbols costs O(n^2) steps.
                while (prev_qr->next != 0)
                {
                    prev_qr = (tabqrCode*)(prev_qr->next);
                }
                prev_qr->next = (int)(new_qr);
            }
        }
    }

    // free list of  decoded symbols in QRCode family.
    internal static unsafe void FreeAllStates(void* hBarcode)
    {
        void* p, next;

        // Repeats bmb until it returns 0 before the list is freed.
        while (bmb(hBarcode) != 0)
        {
        }
        p = (void*)(((tagST_BARCODE_STATE*)hBarcode)->mTableBarcodes);
        while (p != null)
        {
            // next is read before free(p), because the node's memory is no longer valid
            // afterwards.
            next = (void*)(((tabqrCode*)p)->next);
            free(p);
            p = next;
        }
    }

    // check to merge symbol or not
    internal static unsafe int IsStateReady(void* hBarcode)
    {
        // Returns 1 only when mScanType is 1, neither PDF417mode nor MicroPDFmode is set, and both
        // sl and sr have includeInDecoding set.
        int ready;

        if (((tagST_BARCODE_STATE*)hBarcode)->mScanType != 1)
        {
            ready = 0 /*FALSE*/;
        }
        else
        {
            if (((tagST_BARCODE_STATE*)hBarcode)->PDF417mode != 0)
            {
                ready = 0 /*FALSE*/;
            }
            else
            {
                if (((tagST_BARCODE_STATE*)hBarcode)->MicroPDFmode != 0)
                {
                    ready = 0 /*FALSE*/;
                }
                else
                {
                    if (((tagST_BARCODE_STATE*)hBarcode)->sl.includeInDecoding == 0)
                    {
                        ready = 0 /*FALSE*/;
                    }
                    else
                    {
                        if (((tagST_BARCODE_STATE*)hBarcode)->sr.includeInDecoding == 0)
                        {
                            ready = 0 /*FALSE*/;
                        }
                        else
                        {
                            ready = 1 /*TRUE*/;
                        }
                    }
                }
            }
        } 
        return ready;
    }

    // copy the backup data in barInfo to the current data
    internal static unsafe void RestoreLinearSearch(taglinearSearch* barInfo)
    {
        // Only the pointer and its heap flag are restored, not the buffer contents. Whichever
        // field holds the heap flag is the one that ReleaseCurrentBuffer or _linear_resync_free
        // will free.
        barInfo->data_char = barInfo->data_char_bkup;
        barInfo->data_index = barInfo->data_index_bkup;
        barInfo->allocate_data_char_from_heap = (sbyte)barInfo->allocate_data_char_from_heap_bkup;
    }
    // save barSymbol in barInfo to barInfo_bkup
    internal static unsafe void SaveLinearSearch(taglinearSearch* barInfo)
    {
        // Copies the pointer rather than the buffer, so afterwards the current and backup fields
        // refer to the same memory.
        barInfo->data_index_bkup = barInfo->data_index;
        barInfo->data_char_bkup = barInfo->data_char;
        barInfo->allocate_data_char_from_heap_bkup = (sbyte)barInfo->allocate_data_char_from_heap;
    }
    // cleanup the barInfo
    internal static unsafe void ReleaseCurrentBuffer(taglinearSearch* barInfo)
    {
        // Frees only when the heap flag is set, then clears the flag. data_char is left pointing
        // at the freed memory, so later frees must rely on the flag.
        if (barInfo->allocate_data_char_from_heap != 0)
        {
            free(barInfo->data_char);
        }
        barInfo->allocate_data_char_from_heap = 0;
    }

    // cleanup barInfo_bkup
    internal static unsafe void _linear_resync_free(taglinearSearch* barInfo)
    {
        // Same rule for the backup buffer: freed only when its heap flag is set, and the flag is
        // cleared but the pointer is kept.
        if (barInfo->allocate_data_char_from_heap_bkup != 0)
        {
            free(barInfo->data_char_bkup);
        }
        barInfo->allocate_data_char_from_heap_bkup = 0;
    }



    /// <summary>
    /// Returns thisRef unchanged and ignores _G.
    /// </summary>
    internal static std._Container_base_aux* ToContainerBase(std._Container_base_aux* thisRef, std._Container_base_aux* _G)
    {
        return thisRef;
    }

    /// <summary>
    /// Forwards to the C runtime _time64, which returns the current time and also stores it through
    /// _Time when that pointer is non-null.
    /// </summary>
    internal static unsafe long GetTime(long* _Time)
    {
        return _time64(_Time);
    }


    /// <summary>
    /// Compares 16 bytes of k in four groups of four, at offsets 0-3, 8-11, 16-19 and 24-27,
    /// against fixed values. Returns 1 only if all match, and &amp;&amp; stops at the first
    /// mismatch. The bytes at 4-7, 12-15 and 20-23 are never examined.
    /// </summary>
    internal static unsafe int CheckKeyA(sbyte* k)
    {
        return ((((((((((((((((*k == 57) && (*(sbyte*)(&k[1]) == 81)) && (*(sbyte*)(&k[2]) == 83)) && (*(sbyte*)(&k[3]) == 54)) && (*(sbyte*)(&k[8]) == 84)) && (*(sbyte*)(&k[9]) == 82)) && (*(sbyte*)(&k[10]) == 86)) && (*(sbyte*)(&k[11]) == 53)) && (*(sbyte*)(&k[16]) == 78)) && (*(sbyte*)(&k[17]) == 55)) && (*(sbyte*)(&k[18]) == 57)) && (*(sbyte*)(&k[19]) == 49)) && (*(sbyte*)(&k[24]) == 65)) && (*(sbyte*)(&k[25]) == 83)) && (*(sbyte*)(&k[26]) == 81)) && (*(sbyte*)(&k[27]) == 80)) ? 1 : 0;
    }


    /// <summary>
    /// Same 16-offset comparison as CheckKeyA against a different set of values.
    /// </summary>
    internal static unsafe int CheckKeyB(sbyte* k)
    {
        return ((((((((((((((((*k == 53) && (*(sbyte*)(&k[1]) == 85)) && (*(sbyte*)(&k[2]) == 55)) && (*(sbyte*)(&k[3]) == 56)) && (*(sbyte*)(&k[8]) == 67)) && (*(sbyte*)(&k[9]) == 52)) && (*(sbyte*)(&k[10]) == 83)) && (*(sbyte*)(&k[11]) == 68)) && (*(sbyte*)(&k[16]) == 76)) && (*(sbyte*)(&k[17]) == 55)) && (*(sbyte*)(&k[18]) == 69)) && (*(sbyte*)(&k[19]) == 82)) && (*(sbyte*)(&k[24]) == 81)) && (*(sbyte*)(&k[25]) == 50)) && (*(sbyte*)(&k[26]) == 66)) && (*(sbyte*)(&k[27]) == 66)) ? 1 : 0;
    }


    /// <summary>
    /// Same 16-offset comparison against a third set of values.
    /// </summary>
    internal static unsafe int CheckKeyC(sbyte* k)
    {
        return ((((((((((((((((*k == 65) && (*(sbyte*)(&k[1]) == 65)) && (*(sbyte*)(&k[2]) == 87)) && (*(sbyte*)(&k[3]) == 50)) && (*(sbyte*)(&k[8]) == 48)) && (*(sbyte*)(&k[9]) == 68)) && (*(sbyte*)(&k[10]) == 67)) && (*(sbyte*)(&k[11]) == 57)) && (*(sbyte*)(&k[16]) == 54)) && (*(sbyte*)(&k[17]) == 84)) && (*(sbyte*)(&k[18]) == 87)) && (*(sbyte*)(&k[19]) == 88)) && (*(sbyte*)(&k[24]) == 88)) && (*(sbyte*)(&k[25]) == 51)) && (*(sbyte*)(&k[26]) == 53)) && (*(sbyte*)(&k[27]) == 71)) ? 1 : 0;
    }



    /// <summary>
    /// Same 16-offset comparison against a fourth set of values.
    /// </summary>
    internal static unsafe int CheckKeyD(sbyte* k)
    {
        return ((((((((((((((((*k == 80) && (*(sbyte*)(&k[1]) == 55)) && (*(sbyte*)(&k[2]) == 66)) && (*(sbyte*)(&k[3]) == 65)) && (*(sbyte*)(&k[8]) == 54)) && (*(sbyte*)(&k[9]) == 72)) && (*(sbyte*)(&k[10]) == 69)) && (*(sbyte*)(&k[11]) == 69)) && (*(sbyte*)(&k[16]) == 80)) && (*(sbyte*)(&k[17]) == 48)) && (*(sbyte*)(&k[18]) == 51)) && (*(sbyte*)(&k[19]) == 88)) && (*(sbyte*)(&k[24]) == 49)) && (*(sbyte*)(&k[25]) == 90)) && (*(sbyte*)(&k[26]) == 83)) && (*(sbyte*)(&k[27]) == 87)) ? 1 : 0;
    }


    /// <summary>
    /// Same 16-offset comparison against a fifth set of values.
    /// </summary>
    internal static unsafe int CheckKeyE(sbyte* k)
    {
        return ((((((((((((((((*k == 80) && (*(sbyte*)(&k[1]) == 55)) && (*(sbyte*)(&k[2]) == 72)) && (*(sbyte*)(&k[3]) == 52)) && (*(sbyte*)(&k[8]) == 48)) && (*(sbyte*)(&k[9]) == 67)) && (*(sbyte*)(&k[10]) == 88)) && (*(sbyte*)(&k[11]) == 89)) && (*(sbyte*)(&k[16]) == 76)) && (*(sbyte*)(&k[17]) == 88)) && (*(sbyte*)(&k[18]) == 66)) && (*(sbyte*)(&k[19]) == 66)) && (*(sbyte*)(&k[24]) == 57)) && (*(sbyte*)(&k[25]) == 70)) && (*(sbyte*)(&k[26]) == 53)) && (*(sbyte*)(&k[27]) == 53)) ? 1 : 0;
    }


    /// <summary>
    /// Builds .NET strings from the two NUL-terminated buffers and tests them with a Singleline
    /// regex, in which '.' also matches newlines. Returns 1 when the pattern does not match the
    /// barcode and 0 when it does. An invalid pattern makes the Regex constructor throw
    /// ArgumentException.
    /// </summary>
    internal static unsafe int regex_check(sbyte* pPattern, sbyte* pBarcode)
    {
        string pattern = null;
        string barcode;


        Regex r = null;
        barcode = null;

        pattern = new string(pPattern);
        r = new Regex(pattern, RegexOptions.Singleline);

        barcode = new string(pBarcode);
            
        if (!r.IsMatch(barcode)) 
        {
            return 1; /* TRUE */
        }

        return 0; /* FALSE */
    }

    /// <summary>
    /// Overwrites _Ptr without releasing what it held, so the caller must release or take the old
    /// pointer first.
    /// </summary>
    internal static unsafe UniquePtr* AssignPointer(UniquePtr* thisRef, sbyte* _Ptr)
    {
        thisRef->_Ptr = _Ptr;
        return thisRef;
    }
    /// <summary>
    /// Deletes a non-null _Ptr but leaves the field set, so a second call would delete it again
    /// unless ReleaseOwnership or AssignPointer runs in between.
    /// </summary>
    internal static unsafe void ReleasePointer(UniquePtr* thisRef)
    {
        if (thisRef->_Ptr != null)
        {
            delete(thisRef->_Ptr);
        }
    }

    /// <summary>
    /// Returns the held pointer while the wrapper keeps ownership.
    /// </summary>
    internal static unsafe sbyte* GetPointer(UniquePtr* thisRef)
    {
        return thisRef->_Ptr;
    }
    /// <summary>
    /// Hands the pointer to the caller and clears _Ptr, so a later ReleasePointer does nothing and
    /// the caller becomes responsible for deleting it.
    /// </summary>
    internal static unsafe sbyte* ReleaseOwnership(UniquePtr* thisRef)
    {
        sbyte* _Ptr = thisRef->_Ptr;
        thisRef->_Ptr = null;
        return _Ptr;
    }

}
