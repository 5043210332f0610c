internal partial class Module1
{
    /// <summary>
    /// Reverses runs[0..length-1] in place. When length is even, it first writes a zero run at
    /// runs[length] and reverses length+1 entries, so the buffer must have one slot past length.
    /// The caller's own count stays as passed. Example: {5,7} becomes {5,7,0} and then {0,7,5}.
    /// </summary>
    internal static unsafe void _st_reverse_runs(ushort* runs, int length)
    {
        if (((uint)length % 2 == 0))
        {
            *(short *)((uint)runs + length * 2L) = ((short)0);
            length = length + 1;
        }

        uint front, back;
        ushort swap;
        // Each index front below length/2 is swapped with back = length-1-front, so the middle
        // element of the now odd count stays in place.
        uint half = (uint)length / 2;
        back = (uint)(length - 1);
        front = (uint)0;
        while ((front < half))
        {
            swap = *(ushort *)((uint)runs + (int)(front * 2L));
            *(ushort *)((uint)runs + (int)(front * 2L)) = *(ushort *)((uint)runs + (int)(back * 2L));
            *(ushort *)((uint)runs + (int)(back * 2L)) = swap;
            front = (uint)(front + (uint)1);
            back = (uint)(back - (uint)1);
        }
    }

    /// <summary>
    /// Frees each cached row and its runs buffer. runCache is left null, because p is null once the
    /// walk ends, so a later _st_runCacheAdd starts a new list.
    /// </summary>
    internal static unsafe void _st_runCacheClear(void* hBarcode)
    {
        rundata* tmpPointer;
        rundata* p = null;

        tagST_BARCODE_STATE* tmpBarcodeState = (tagST_BARCODE_STATE*)hBarcode;
        p = tmpBarcodeState->runCache;
        while ((p != null))
        {
            tmpPointer = p->next;
            free(p->runs);
            free(p);
            p = tmpPointer;
        }


        tmpBarcodeState->runCache = p;
    }

    /// <summary>
    /// Appends a copy of runs[0..length-1] for row to the tail of the session's run cache and
    /// returns 0. It returns -1 when either allocation fails, before anything is linked, so the
    /// cache is unchanged. The caller keeps its runs; the cache owns the copy until
    /// _st_runCacheClear.
    /// </summary>
    internal static unsafe int _st_runCacheAdd(void* hBarcode, ushort* runs, int length, int row)
    {
        rundata* cache;
        rundata* tmp;

        int cnt = 0;
        tagST_BARCODE_STATE* tmpBarcodeState;

        tmpBarcodeState = (tagST_BARCODE_STATE*)hBarcode;

        cache = (rundata*)malloc(16);
        if ((cache == null))
        {
            return -1;
        }

        // length*2 bytes, since each run is a ushort.
        cache->runs = (ushort*)malloc((uint)(length * 2));
        if ((cache->runs == null))
        {
            free(cache);
            return -1;
        }

        memcpy(cache->runs, runs, (uint)(length * 2));
        cache->length = length;
        cache->row = row;
        cache->next = null;
        tmp = tmpBarcodeState->runCache;
        // cnt counts the links walked, one less than the entries in the list, and tmp ends on the
        // tail.
        if ((tmp != null))
        {
            while ((tmp->next != null))
            {
                tmp = tmp->next;
                cnt = cnt + 1;
            }

            // Once the list holds more than 1001 rows (cnt above 1000), the whole cache is freed
            // and the new row becomes its only entry. This bounds the memory the cache can hold.
            if ((cnt > 1000))
            {
                _st_runCacheClear(hBarcode);
                tmpBarcodeState->runCache = cache;
            }
            else
            {
                tmp->next = cache;
            }
        }
        else
        {
            tmpBarcodeState->runCache = cache;
        }


        return 0;
    }

    /// <summary>
    /// Returns the runs of the first entry whose row equals row and writes its length to *pLength.
    /// On no match it returns null and leaves *pLength untouched. The pointer belongs to the cache,
    /// so it is invalid after _st_runCacheClear, including the clear that _st_runCacheAdd does past
    /// its limit.
    /// </summary>
    internal static unsafe ushort* _st_runCacheGet(void* hBarcode, int row, int* pLength)
    {
        rundata* p = null;

        tagST_BARCODE_STATE* tmpBarcodeState;

        tmpBarcodeState = (tagST_BARCODE_STATE*)hBarcode;

        p = tmpBarcodeState->runCache;
        if ((p != null))
        {
            while ((p != null))
            {
                if ((((uint)p->row == (uint)row)))
                {
                    *pLength = p->length;
                    return (ushort*)p->runs;
                }

                p = p->next;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a column on a scan row to the row it falls on along a sloped line: row minus col *
    /// RowMap_m / (8 * (RowMap_xres + 1)). Example: col 80, RowMap_m 0.5 and RowMap_xres 0 give 80
    /// * 0.5 / 8 = 5, so row 100 maps to 95.
    /// </summary>
    internal static unsafe uint _st_rowMap(void* hBarcode, uint col, uint row)
    {
        tagST_BARCODE_STATE* tmpBarcodeState;

        tmpBarcodeState = (tagST_BARCODE_STATE*)hBarcode;
        // A nonzero gRowMapInverse first mirrors the column about that value, so col is measured
        // from the other edge.
        if ((tmpBarcodeState->gRowMapInverse != 0))
        {
            col = tmpBarcodeState->gRowMapInverse - col;
        }

        return ((uint)(row - ((((double)col) * ((double)tmpBarcodeState->RowMap_m)) / (8.0 * (tmpBarcodeState->RowMap_xres + 1)))));
    }

    /// <summary>
    /// Returns 0 for an eight-digit ASCII barcode when every parity mark is 'e' and the weighted
    /// digit sum is a multiple of 10; otherwise -1.
    /// </summary>
    internal static unsafe int _st_ean8_check(void* hBarcode, sbyte* barcode, sbyte* parity)
    {
        int i;
        int sum = 0;

        for (i = 0; i < 8; i = i + 1)
        {
            if ((parity[i] != 101))  // '\u0065'
            {
                return -1;
            }
        }

        // Digits at even indices weigh 3 and at odd indices 1, check digit included. Example:
        // 96385074 gives 27+6+9+8+15+0+21+4 = 90, which passes.
        for (i = 0; i < 8; i = i + 1)
        {
            if ((i % 2 != 0))
            {
                sum = sum + (barcode[i] - 48);
            }
            else
            {
                sum = (sum + ((barcode[i] - 48) * 3));
            }
        }

        if ((sum % 10 != 0))
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Reads upc_table as 20 entries of 4 ints. Returns the first entry whose four ints equal
    /// runs[0..3] exactly, or -1.
    /// </summary>
    internal static unsafe int _st_upc_exact_match(void* hBarcode, int* upc_table, ushort* runs)
    {
        int entry, k;

        for (entry = 0; entry < 20; entry = entry + 1)
        {
            for (k = 0; k < 4; k = k + 1)
            {
                if ((upc_table[entry * 4 + k] != runs[k]))
                {
                    break;
                }
            }

            // k reaches 4 only when no element differed, since the break leaves it below 4.
            if ((k == 4))
            {
                return entry;
            }
        }

        return -1;
    }

    /// <summary>
    /// Tries azo then azp on odd rows, and the reverse order on even rows, keeping the first
    /// non-negative result. Results 0-9 go to *even_ch and 10 and up go to *odd_ch as p % 10 (13
    /// gives 3); the other output is set to -1. On failure both are -1. The raw p is returned.
    /// </summary>
    internal static unsafe int _st_upc_get_char(void* hBarcode, ushort* runs, uint iRow, uint index, float iModuleSize, uint length, int* upc_table, int* even_ch, int* odd_ch)
    {
        int p = 0;

        if ((iRow % 2 != 0))
        {
            p = azo(hBarcode, runs, iRow, index, iModuleSize, length, upc_table, even_ch, odd_ch);
            if ((p < 0))
            {
                p = azp(hBarcode, runs, iRow, index, iModuleSize, length, upc_table, even_ch, odd_ch);
            }
        }
        else
        {
            p = azp(hBarcode, runs, iRow, index, iModuleSize, length, upc_table, even_ch, odd_ch);
            if ((p < 0))
            {
                p = azo(hBarcode, runs, iRow, index, iModuleSize, length, upc_table, even_ch, odd_ch);
            }
        }

        if ((p < 0))
        {
            *even_ch = -1;
            *odd_ch = -1;
            return -1;
        }

        if ((p < 10))
        {
            *even_ch = p;
            *odd_ch = -1;
        }
        else
        {
            *even_ch = -1;
            *odd_ch = p % 10;
        }

        return p;
    }

    /// <summary>
    /// Returns the index of the first table entry whose four widths, given in modules and scaled by
    /// iModuleSize, match runs[index..index+3] within tolerance. Returns -1 when none matches.
    /// </summary>
    internal static unsafe int _st_upc_match_table(void* hBarcode, ushort* runs, uint iRow, uint index, float iModuleSize, uint length, int* upc_table, int table_size)
    {
        ushort i;
        float width, tolerance;
        ushort get_ch;
        int j;

        for (i = 0; i < table_size; i = (ushort)(i + 1))
        {
            get_ch = 1;
            for (j = 0; j < 4; j = (ushort)(j + 1))
            {
                width = upc_table[i * 4 + j];
                width = (float)((double)width * (double)iModuleSize);
                // Tolerance is 0.4 module plus half a pixel. With iModuleSize 3, a 2-module width
                // expects 6 pixels and allows 1.7 either way, as IsClose judges it.
                tolerance = (float)(iModuleSize * 0.4);
                tolerance = (float)(tolerance + 0.5);
                // A zero width in the table is not compared, so an entry can describe fewer than
                // four runs.
                if (width != 0)
                {
                    // Running out of runs fails the entry instead of reading past length.
                    if ((j + (int)index >= length))
                    {
                        get_ch = 0;
                        break;
                    }

                    if ((IsClose(width, (float)runs[j + (int)index], tolerance) == 0))
                    {
                        get_ch = 0;
                        break;
                    }
                }
            }

            if ((get_ch == 0))
            {
                continue;
            }

            return i;
        }

        return -1;
    }

    /// <summary>
    /// Returns 0 when the run at i is wider than 3.5 modules. Otherwise returns 1 when fewer than
    /// four runs remain from i or any of the next three runs reaches quiet_size, and 0 when none
    /// does.
    /// </summary>
    internal static unsafe int _st_check_quiet_zone(void* hBarcode, ushort* runs, uint i, uint length, uint quiet_size, double moduleWidth)
    {
        if ((((i < length) && ((double)runs[i]) > (moduleWidth * 3.5))))
        {
            return 0;
        }

        // An index at or past length also lands here, since the first test needs i < length, and
        // returns 1.
        if ((i + 3 >= length))
        {
            return 1;
        }

        if ((runs[i + 1] >= quiet_size))
        {
            return 1;
        }

        if ((runs[i + 2] >= quiet_size))
        {
            return 1;
        }

        if ((runs[i + 3] >= quiet_size))
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Turns DecodeCode25's status into 0 when it returned 0, and into 1 for any other value.
    /// </summary>
    internal static unsafe int _code25_check_for_barcode(void* hBarcode, uint iRow, uint iPos, ushort* runs, uint index, uint length, uint quiet_size, ushort interleaved, int bar_count)
    {
        if ((DecodeCode25(hBarcode, iRow, iPos, runs, index, length, quiet_size, interleaved, bar_count) == 0))
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Finds three wide runs among nine and returns a mask with 256 &gt;&gt; i set for each chosen
    /// index i. Returns -1 when any run is outside [min, max] or the pattern fails the final check.
    /// Example: wide runs at 0, 3 and 6 give 256|32|4 = 292.
    /// </summary>
    internal unsafe static int _st_code39_wide_mask(ushort* runs, ushort min, ushort max)
    {
        int i;
        int widest;
        int first;
        int second = 0;
        int third = 0;
        int parity = 0;
        int sameParity;

        widest = *runs;
        first = 0;

        if ((*runs < min || *runs > max))
        {
            return -1;
        }

        // Strict > keeps the earliest index among equal widest runs.
        for (i = 1; i < 9; i++)
        {
            if ((runs[i] < min || runs[i] > max))
            {
                return -1;
            }

            if ((runs[i] > widest))
            {
                first = i;
                widest = runs[i];
            }
        }

        parity = parity + first % 2;

        widest = -1;
        for (i = 0; i < 9; i++)
        {
            if (i == first)
                continue;

            if ((runs[i] > widest))
            {
                second = i;
                widest = runs[i];
            }
        }

        parity = parity + second % 2;
        parity = (parity + 1) % 2;
        // The third wide run is sought among odd indices when the first two share parity, and
        // among even indices when they differ.
        sameParity = first % 2 == second % 2 ? 1 : 0;

        widest = -1;
        // Here i % 2 always equals parity (both are 1 when sameParity is 1 and 0 otherwise), so an
        // equal width moves third to the later index.
        for (i = sameParity; i < 9; i = i + 2)
        {
            if ((i == first || i == second))
            {
                continue;
            }
            if ((runs[i] > widest))
            {
                third = i;
                widest = runs[i];
            }
            else if ((runs[i] == widest && i % 2 == parity))
            {
                third = i;
                widest = runs[i];
            }
        }

        // When the two widest runs are both odd, the third is odd too, and the result is rejected
        // if any even-index run is wider than it.
        if ((sameParity == 1 && first % 2 != 0))
        {
            for (i = 0; i < 9; i = i + 2)
            {
                if ((runs[third] < runs[i]))
                    return -1;
            }
        }

        return 256 >> first | 256 >> second | 256 >> third;
    }

    /// <summary>
    /// Sums count groups of ten runs from start_index, leaving out the tenth run of each, and
    /// averages that nine-run width per group. It compares the average with the sum of the nine
    /// runs that follow. Returns -1 when they differ by more than a sixth of the average, and 0
    /// otherwise, including when too few runs remain to check.
    /// </summary>
    internal unsafe static int _st_check_char_width(void* hBarcode, taglinearSearch* barInfo, ushort* runs, uint start_index, uint index, int count, uint length)
    {
        uint i;
        uint end;
        int total = 0;
        int nextSum = 0;
        int average;

        end = start_index + (uint)(count * 10);
        if (end >= length)
        {
            return 0;
        }

        for (i = start_index; i < end; i++)
        {
            total += (int)runs[i];
        }

        for (i = start_index + 9; i < end; i = i + 10)
        {
            total = (total - (int)runs[i]);
        }

        if ((end + 9 > length))
        {
            return 0;
        }

        for (i = end; i < end + 9; i++)
        {
            nextSum = nextSum + (int)runs[i];
        }

        // Example: count 2 and total 240 give an average of 120 and a margin of 20. A following
        // sum of 135 passes; 145 returns -1.
        average = total / count;
        if ((abs(nextSum - average) > average / 6))
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Moves the largest of ptr[start..8] into ptr[start] by swapping, one selection pass over nine
    /// elements. Calling it for start 0, 1, 2 in turn puts the three largest first, in descending
    /// order.
    /// </summary>
    internal static unsafe void _st_bubble_max(ushort* ptr, int start)
    {
        int i;
        short swap;

        for (i = start + 1; i < 9; i = i + 1)
        {
            if (ptr[i] > ptr[start])
            {
                swap = (short)ptr[start];
                ptr[start] = ptr[i];
                ptr[i] = (ushort)swap;
            }
        }
    }

    /// <summary>
    /// Reads seven runs from index as a seven-bit value, first run in bit 64. A run counts as 1
    /// when it, divided by WideModuleRatio, is close to iModuleSize, and as 0 when it is itself
    /// close. Anything else, or running out of runs, returns -1. Example: wide, narrow, narrow,
    /// wide, then three narrow gives 64+8 = 72.
    /// </summary>
    internal static unsafe int _st_module_bits(void* hBarcode, ushort* runs, uint index, float iModuleSize, int length, ushort start)
    {
        int result = 0;
        float tolerance;
        int i, weight;

        // Tolerance is iModuleSize * ModuleTolerance plus one pixel.
        tolerance = (float)((double)iModuleSize * (double)ModuleTolerance);
        tolerance = (float)(tolerance + 1.0);

        weight = 64;
        result = 0;

        for (i = 0; i < 7; i = i + 1)
        {
            if ((int)index + i >= length)
            {
                return -1;
            }

            // The wide test comes first, so a run that would pass both tests counts as wide.
            if (IsClose((float)((double)(float)runs[(int)index + i] / (double)WideModuleRatio), iModuleSize, tolerance) != 0)
            {
                result = result + weight;
            }
            else if (IsClose(runs[(int)index + i], iModuleSize, tolerance) == 0)
            {
                return -1;
            }

            weight = weight >> 1;
        }

        return result;
    }

    /// <summary>
    /// Picks three wide runs among seven, where even indices 0-6 give four elements and odd indices
    /// 1-5 give three. Returns their mask (256 &gt;&gt; i each), 0 when a tie makes the choice
    /// ambiguous, or -1 when any run is out of [min, max]. *pAltMask gets a two-element mask built
    /// the same way, or 0 on a tie.
    /// </summary>
    internal unsafe static int _st_wide_mask7(ushort* runs, ushort min, ushort max, int* pAltMask)
    {
        int i;
        int result;
        int oddIdx1 = -1, oddIdx2 = -1;
        int oddMax1 = 0, oddMax2 = 0;
        int evenIdx1 = -1, evenIdx2 = -1, evenIdx3 = -1;
        int evenMax1 = 0, evenMax2 = 0, evenMax3 = 0;
        int oddTie = 0;
        int evenTopTie = 0;
        int evenSecondTie = 0;
        int evenThirdTie = 0;

        for (i = 0; i < 7; i = i + 1)
        {
            if (runs[i] < min || runs[i] > max)
            {
                return -1;
            }

            if (i % 2 != 0)
            {
                if (runs[i] > oddMax1)
                {
                    oddIdx1 = i;
                    oddMax1 = runs[i];
                }
            }
            else if (runs[i] > evenMax1)
            {
                evenIdx1 = i;
                evenMax1 = runs[i];
            }
        }

        // Second-widest per parity class; strict > again prefers the earlier index on equal
        // widths.
        for (i = 0; i < 7; i = i + 1)
        {
            if (i % 2 != 0)
            {
                if (i != oddIdx1 && runs[i] > oddMax2)
                {
                    oddIdx2 = i;
                    oddMax2 = runs[i];
                }
            }
            else if (i != evenIdx1 && runs[i] > evenMax2)
            {
                evenIdx2 = i;
                evenMax2 = runs[i];
            }
        }

        for (i = 0; i < 7; i = i + 2)
        {
            if (i != evenIdx1 && i != evenIdx2 && runs[i] > evenMax3)
            {
                evenIdx3 = i;
                evenMax3 = runs[i];
            }
        }

        // oddTie is set when the remaining odd run is as wide as the second-widest odd run.
        for (i = 1; i < 7; i = i + 2)
        {
            if (i != oddIdx1 && i != oddIdx2 && runs[i] >= oddMax2)
            {
                oddTie = 1;
            }
        }

        // evenMax2 can only reach evenMax1 by equalling it, so this flags two equally widest even
        // runs; the next test works the same way one rank down.
        if (evenMax2 >= evenMax1)
        {
            evenTopTie = 1;
        }

        if (evenMax3 >= evenMax2)
        {
            evenSecondTie = 1;
        }

        for (i = 0; i < 7; i = i + 2)
        {
            if (i != evenIdx1 && i != evenIdx2 && i != evenIdx3 && runs[i] >= evenMax3)
            {
                evenThirdTie = 1;
            }
        }

        // When the widest odd run is at least as wide as the second-widest even run, the chosen
        // set mixes the widest even run with odd runs. Otherwise it takes even runs only.
        if (oddMax1 >= evenMax2)
        {
            if (evenTopTie != 0)
            {
                *pAltMask = 0;
            }
            else
            {
                *pAltMask = 256 >> evenIdx1 | 256 >> oddIdx1;
            }
        }
        else if (evenSecondTie != 0)
        {
            *pAltMask = 0;
        }
        else
        {
            *pAltMask = 256 >> evenIdx1 | 256 >> evenIdx2;
        }

        if (oddMax1 >= evenMax2)
        {
            if (oddTie != 0)
            {
                result = 0;
            }
            else
            {
                // Example: evenIdx1 0, oddIdx1 3 and oddIdx2 5 give 256|32|8 = 296.
                result = 256 >> evenIdx1 | 256 >> oddIdx1 | 256 >> oddIdx2;
            }
        }
        else if (evenThirdTie != 0)
        {
            result = 0;
        }
        else
        {
            result = 256 >> evenIdx1 | 256 >> evenIdx2 | 256 >> evenIdx3;
        }

        return result;
    }

    /// <summary>
    /// Frees the results head, then walks the properties copies through the next pointer at
    /// PropertiesNextOffset, freeing each one, and frees the last after the loop. properties must
    /// not be null, since the loop reads through it before any test.
    /// </summary>
    internal static unsafe void _st_free_properties(void* hBarcode)
    {
        tagST_PROPERTIES* tmpprops;
        tagST_PROPERTIES* tmpprops2;

        tagST_BARCODE_STATE* tmpBarcodeState = (tagST_BARCODE_STATE*)hBarcode;

        if ((tmpBarcodeState->barcodeResultsHead != null))
        {
            free(tmpBarcodeState->barcodeResultsHead);
            tmpBarcodeState->barcodeResultsHead = null;
        }

        tmpprops = tmpBarcodeState->properties;

        while (*(tagST_PROPERTIES**)((byte*)tmpprops + PropertiesNextOffset) != null)
        {
            tmpprops2 = *(tagST_PROPERTIES**)((byte*)tmpprops + PropertiesNextOffset);
            free(tmpprops);
            tmpprops = tmpprops2;
        }

        free(tmpprops);
    }

    /// <summary>
    /// Releases the mask image whose pointer sits at byte offset 1426788 when maskBitmapInitialized
    /// is set: its bits through _STFreeBitmap, then the BITMAP itself. It also frees the separate
    /// maskBitmap buffer when present. All three fields are reset afterwards, so a second call
    /// frees nothing.
    /// </summary>
    internal static unsafe void _st_free_mask_bitmap(void* hBarcode)
    {
        tagST_BARCODE_STATE* tmpBarcodeState = (tagST_BARCODE_STATE*)hBarcode;
        tagBITMAP** pMaskImage = (tagBITMAP**)((byte*)hBarcode + 1426788);

        if ((tmpBarcodeState->maskBitmapInitialized != 0))
        {
            _STFreeBitmap(hBarcode, *pMaskImage);
            free(*pMaskImage);
        }

        if ((tmpBarcodeState->maskBitmap != null))
        {
            free(tmpBarcodeState->maskBitmap);
        }

        *pMaskImage = null;

        tmpBarcodeState->maskBitmap = (tagBITMAP*)0;

        tmpBarcodeState->maskBitmapInitialized = (sbyte)0;

        return;
    }

    /// <summary>
    /// Sets each of the 18 disable flags of p to 1; the other fields of p are left as they are.
    /// </summary>
    internal unsafe static void disableAllBarcodeTypes(tagST_PROPERTIES* p)
    {
        p->disable_i2of5 = 1;
        p->disable_trioptic39 = 1;
        p->disable_upca = 1;
        p->disable_upce = 1;
        p->disable_ean8 = 1;
        p->disable_ean13 = 1;
        p->disable_pdf417 = 1;
        p->disable_code93 = 1;
        p->disable_code128 = 1;
        p->disable_code11 = 1;
        p->disable_databar = 1;
        p->disable_datamatrix = 1;
        p->disable_azteccode = 1;
        p->disable_qrcode = 1;
        p->disable_codablock = 1;
        p->disable_ean2 = 1;
        p->disable_ean5 = 1;
        p->disable_korean = 1;
        return;
    }

    /// <summary>
    /// Frees only the pixel buffer at bmBits. The BITMAP itself stays with the caller, as
    /// _st_free_mask_bitmap shows by freeing it next.
    /// </summary>
    internal unsafe static void _STFreeBitmap(void* hBarcode, tagBITMAP* pBitmap)
    {
        free(*(void**)((byte*)pBitmap + BitmapBitsOffset));
    }

    /// <summary>
    /// Returns -1 at once and leaves bar_codes and bar_codes_type unset; the descriptor, JPEG, PNG
    /// and GIF readers below do the same.
    /// </summary>
    internal static unsafe int STReadBarCodeFromTiff(void* hBarcode, sbyte* @file, sbyte*** bar_codes, sbyte*** bar_codes_type)
    {
        return -1;
    }

    internal static unsafe int STReadBarCodeFromFdTiff(void* hBarcode, int fd, sbyte*** bar_codes, sbyte*** bar_codes_type)
    {
        return -1;
    }

    internal static unsafe int STReadBarCodeFromJPEG(void* hBarcode, sbyte* @file, sbyte*** bar_codes, sbyte*** bar_codes_type)
    {
        return -1;
    }

    internal static unsafe int STReadBarCodeFromPNG(void* hBarcode, sbyte* @file, sbyte*** bar_codes, sbyte*** bar_codes_type)
    {
        return -1;
    }

    internal static unsafe int STReadBarCodeFromGIF(void* hBarcode, sbyte* @file, sbyte*** bar_codes, sbyte*** bar_codes_type)
    {
        return -1;
    }

    /// <summary>
    /// Tears down a session. It clears the result slots through _st_init_results and frees the five
    /// buffers held at fixed offsets. Then it frees the properties chain and the run cache, and
    /// frees the state block last, since every step before reads from it. hBarcode must not be used
    /// after this returns.
    /// </summary>
    internal static unsafe void STFreeBarCodeSession(void* hBarcode)
    {
        byte* state = (byte*)hBarcode;

        _st_init_results(hBarcode);

        if (*(void**)(state + 672616) != null)
        {
            free(*(void**)(state + 672616));
        }

        if (*(void**)(state + 672620) != null)
        {
            free(*(void**)(state + 672620));
        }

        if (*(void**)(state + 3058364) != null)
        {
            free(*(void**)(state + 3058364));
        }

        if (*(void**)(state + 1426740) != null)
        {
            free(*(void**)(state + 1426740));
        }

        if (*(void**)(state + 1426744) != null)
        {
            free(*(void**)(state + 1426744));
        }

        _st_free_properties(hBarcode);
        _st_runCacheClear(hBarcode);
        free(hBarcode);
    }

    /// <summary>
    /// Counts consecutive rows on which ScanRow sets the byte flag at 3058892. The flag is cleared
    /// before the scan; the byte counter at 3058893 grows by one when the flag comes back set, and
    /// returns to 0 when it does not. Being a byte, the counter wraps after 255.
    /// </summary>
    internal static unsafe int _st_scan_row_counted(void* hBarcode, int nRow, ushort* scan_direction)
    {
        byte* state = (byte*)hBarcode;
        int result;

        state[3058892] = 0;
        result = ScanRow(hBarcode, nRow, scan_direction);

        if (state[3058892] != 0)
        {
            state[3058893] = (byte)(state[3058893] + 1);
        }
        else
        {
            state[3058893] = 0;
        }

        return result;
    }

    /// <summary>
    /// Looks along one row for stretches of runs of near-equal width and hands each candidate to
    /// datamatrix with its start position, pixel span, run count and run index; it always returns
    /// 0. The int at 3058888 is a width threshold, used both to skip starts and to find a closing
    /// wide run.
    /// </summary>
    internal static unsafe int _st_datamatrix_scan_row(void* hBarcode, uint iRow, ushort* runs, uint length)
    {
        int i, j, k;
        int position = 0;
        int width, tolerance, sum;
        byte found;
        byte* state = (byte*)hBarcode;

        // The cast makes the bound negative when length is below 9, so short rows scan nothing.
        for (i = 0; i < (int)(length - 9u); i = i + 1)
        {
            sum = 0;

            // A start right after a run narrower than the threshold is skipped, except at i == 2
            // when runs[0] is 0. position still advances past the skipped run.
            if (i > 1 && runs[i - 1] < *(int*)(state + 3058888))
            {
                if (i != 2 || runs[0] != 0)
                {
                    position = position + runs[i];
                    continue;
                }
            }

            width = runs[i];
            // Neighbours may differ from the first width by a fifth of it, and never by less than
            // 5 pixels.
            tolerance = width / 5;
            if (tolerance < 5)
            {
                tolerance = 5;
            }

            if (width < 1)
            {
                position = position + runs[i];
                continue;
            }

            sum = runs[i];
            // j ends as the count of runs from i, up to 15, that stay within tolerance of the
            // first width. It stops at the first run that does not, or at the end of the row.
            for (j = 1; j < 15; j = j + 1)
            {
                if ((uint)(j + i) >= length)
                {
                    break;
                }

                if (abs(runs[j + i] - width) > tolerance)
                {
                    break;
                }

                sum = sum + runs[j + i];
            }

            // Narrow runs need longer stretches: width 4 needs j above 7, while any width over 6
            // needs only j above 5.
            if (j > 5 && (width > 6 || j > 11 - width))
            {
                found = 0;
                // The stretch must also reach a run at least as wide as the threshold, or the end
                // of the row, within 145 runs of its start.
                for (k = i; k <= i + 144; k = k + 1)
                {
                    if ((uint)k >= length || runs[k] >= *(int*)(state + 3058888))
                    {
                        found = 1;
                        break;
                    }
                }

                if (found != 0)
                {
                    datamatrix(hBarcode, iRow, position, sum + width, j + 1, i);
                }
            }

            position = position + runs[i];
        }

        return 0;
    }

    /// <summary>
    /// Grows the corners of t, eight ints at offset 52, with the segment x1..x2 on row y. Ints 0-1
    /// hold the topmost row and 4-5 the bottommost, each at the segment's midpoint; ints 2-3 hold
    /// the rightmost x2 and 6-7 the leftmost x1, each with its row. Example: segment 10..30 on a
    /// row above the current top sets the top to (20, y).
    /// </summary>
    internal static unsafe void _st_datamatrix_extend(void* hBarcode, datamatrixTarget* t, int x1, int x2, int y)
    {
        int* corners = (int*)((byte*)t + 52);

        if (x1 < corners[6])
        {
            corners[6] = x1;
            corners[7] = y;
        }

        if (x2 > corners[2])
        {
            corners[2] = x2;
            corners[3] = y;
        }

        if (y < corners[1])
        {
            corners[0] = (x1 + x2) / 2;
            corners[1] = y;
        }

        if (y > corners[5])
        {
            corners[4] = (x1 + x2) / 2;
            corners[5] = y;
        }
    }

    /// <summary>
    /// Returns the span between ints 4 and 5 of t times the span between ints 0 and 1, or 0 for a
    /// null t. Example: {0, 10, _, _, 3, 8} gives 5 * 10 = 50.
    /// </summary>
    internal static unsafe int _st_target_area(void* hBarcode, targetArea* t)
    {
        if (t == null)
        {
            return 0;
        }

        int* area = (int*)t;
        return abs(area[4] - area[5]) * abs(area[0] - area[1]);
    }

    /// <summary>
    /// Decodes each queued DataMatrix target from its corners, then frees the whole list. Nothing
    /// is done when the short at 3058874 is set or the list head at 3058860 is null.
    /// </summary>
    internal static unsafe void _st_datamatrix_process(void* hBarcode)
    {
        datamatrixTarget* target;
        byte* state = (byte*)hBarcode;
        tagST_BARCODE_STATE* tmpBarcodeState = (tagST_BARCODE_STATE*)hBarcode;

        if (*(ushort*)(state + 3058874) != 0)
        {
            return;
        }

        target = *(datamatrixTarget**)(state + 3058860);
        if (target == null)
        {
            return;
        }

        // Each pass lends the target's row (offset 4) to the int at 1426916 for the call and
        // restores it afterwards. It also clears gRowMapInverse so row mapping is not mirrored. A
        // timeout stops decoding early, but the list is still freed below.
        while (_STTimeout(hBarcode) == 0)
        {
            int savedValue = *(int*)(state + 1426916);
            *(int*)(state + 1426916) = *(int*)((byte*)target + 4);
            tmpBarcodeState->gRowMapInverse = 0;
            datamatrixFromCorners(hBarcode, (tagSTPOINT*)((byte*)target + 52));
            *(int*)(state + 1426916) = savedValue;
            target = *(datamatrixTarget**)((byte*)target + 84);
            if (target == null)
            {
                break;
            }
        }

        // The head is known non-null here, so the do-while frees each target with its buffer at
        // offset 88, and the head is then cleared.
        target = *(datamatrixTarget**)(state + 3058860);
        do
        {
            if (*(void**)((byte*)target + 88) != null)
            {
                free(*(void**)((byte*)target + 88));
            }

            datamatrixTarget* next = *(datamatrixTarget**)((byte*)target + 84);
            free(target);
            target = next;
        } while (target != null);

        *(datamatrixTarget**)(state + 3058860) = null;
    }

    /// <summary>
    /// Runs _st_noise_reduction over the bitmap's pixels, taking the width as bmWidthBytes * 8.
    /// Direction 10 works in place. Any other direction works on a rotated copy with swapped
    /// dimensions, and a second _st_rotate_image call with last argument 0 builds the buffer that
    /// replaces bmBits.
    /// </summary>
    internal static unsafe void _STNoiseReductionA(void* hBarcode, tagBITMAP* pBitmap, ushort direction)
    {
        byte* rotated;
        uint width, height;
        byte* state = (byte*)hBarcode;
        byte* bitmap = (byte*)pBitmap;

        if (direction == 10)
        {
            _st_noise_reduction(hBarcode, *(byte**)(bitmap + BitmapBitsOffset), (uint)(*(int*)(bitmap + BitmapWidthBytesOffset) * 8), (uint)(*(int*)(bitmap + 8)));
        }
        else
        {
            rotated = _st_rotate_image(hBarcode, *(byte**)(bitmap + BitmapBitsOffset), *(int*)(bitmap + BitmapWidthBytesOffset) * 8, *(int*)(bitmap + 8), 1);
            height = (uint)(*(int*)(bitmap + 8));
            width = (uint)(*(int*)(bitmap + BitmapWidthBytesOffset) * 8);
            _st_noise_reduction(hBarcode, rotated, height, width);

            // The byte at 1426772 marks bmBits as a buffer this routine set earlier, so the old
            // bits are freed only then; otherwise they are left as they are.
            if (state[1426772] != 0)
            {
                free(*(void**)(bitmap + BitmapBitsOffset));
            }

            *(byte**)(bitmap + BitmapBitsOffset) = _st_rotate_image(hBarcode, rotated, (int)height, (int)width, 0);
            state[1426772] = 1;
            // The rotated work copy is not needed once bmBits holds the result.
            free(rotated);
        }
    }

    /// <summary>
    /// Empties result slots start through end inclusive, each ResultSlotSize bytes from
    /// ResultSlots. The two buffers at the first two pointers and the alternative-character list at
    /// the third (next link at offset 8) are freed and nulled, and the hit count is zeroed. Slots
    /// already empty stay null, so repeating the call frees nothing twice.
    /// </summary>
    internal static unsafe void _st_freeTmpResults(void* hBarcode, int start, int end)
    {
        int i;
        byte* state = (byte*)hBarcode;

        for (i = start; i <= end; i = i + 1)
        {
            byte* result = state + ResultSlots + i * ResultSlotSize;

            if (*(void**)result != null)
            {
                free(*(void**)result);
                *(void**)result = null;
            }

            if (*(void**)(result + sizeof(void*)) != null)
            {
                free(*(void**)(result + sizeof(void*)));
                *(void**)(result + sizeof(void*)) = null;
            }

            if (*(void**)(result + 2 * sizeof(void*)) != null)
            {
                barcode_alt_chars* alt = *(barcode_alt_chars**)(result + 2 * sizeof(void*));
                while (alt != null)
                {
                    barcode_alt_chars* next = *(barcode_alt_chars**)((byte*)alt + 8);
                    free(alt);
                    alt = next;
                }

                *(void**)(result + 2 * sizeof(void*)) = null;
            }

            *(int*)(result + ResultHits) = 0;
        }
    }

    /// <summary>
    /// Resets a session for a new read. It empties all 2048 result slots (0 through 2047), zeroes
    /// ResultCount and several other ints, and sets the ints at 1426908 and 1426904 to -1. It
    /// records clock() at 3058868 as the start time and clears the short at 3058874 that
    /// _st_datamatrix_process checks.
    /// </summary>
    internal static unsafe void _st_init_results(void* hBarcode)
    {
        byte* state = (byte*)hBarcode;

        _st_freeTmpResults(hBarcode, 0, 2047);
        *(int*)(state + ResultCount) = 0;
        *(int*)(state + 864) = 0;
        *(int*)(state + 672624) = 0;
        *(int*)(state + 1426736) = 0;
        *(int*)(state + 1795564) = 0;
        *(int*)(state + 3057136) = 0;
        *(int*)(state + 8) = 0;
        *(int*)(state + 1426908) = -1;
        *(int*)(state + 1426904) = -1;
        state[3057148] = 0;
        *(int*)(state + 3058868) = clock();
        *(short*)(state + 3058872) = 0;
        *(short*)(state + 3058874) = 0;
    }

    /// <summary>
    /// Swaps result pointers i and i + 1 in the array at offset 872, so i + 1 must be a valid index
    /// too.
    /// </summary>
    internal static unsafe void _st_swap_results(void* hBarcode, int i)
    {
        barcodeResults** results = (barcodeResults**)((byte*)hBarcode + 872);
        barcodeResults* swap = results[i];
        results[i] = results[i + 1];
        results[i + 1] = swap;
    }

    /// <summary>
    /// Calls bcd with 1, and calls it again with 0 only when that first call returns 0.
    /// </summary>
    internal static unsafe void _st_best_bet(void* hBarcode)
    {
        if (bcd(hBarcode, 1) == 0)
        {
            bcd(hBarcode, 0);
        }
    }

    /// <summary>
    /// Passes the pattern first and the barcode second to regex_check and returns its result.
    /// </summary>
    internal unsafe static int _st_regex_match(void* hBarcode, sbyte* barcode, sbyte* pattern)
    {
        return regex_check(pattern, barcode);
    }

    /// <summary>
    /// Forwards to _st_add_bar_codex, passing nRow as both row arguments and 0 as the last
    /// argument.
    /// </summary>
    internal unsafe static int _st_add_bar_code(void* hBarcode, sbyte* barcode, sbyte* type, uint nRow, uint nStart, uint nEnd)
    {
        return _st_add_bar_codex(hBarcode, barcode, type, nRow, nRow, nStart, nEnd, 0);
    }
}
