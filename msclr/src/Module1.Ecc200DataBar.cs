/*
 * Static helpers for several barcode decoders, sharing state only through the pointers passed in.
 * The ECC200 part fills an nrow by ncol int grid so each cell holds codeword*10+bit. It walks
 * diagonals and calls the corner and Utah placers, which all write through PlaceModule's
 * wraparound. The RSS helpers turn edge distances into element widths and widths into a value via
 * Combinations, and keep per-character weighted sums in tabData so a later call can test the
 * checksum; the Expanded ones read 12-bit characters bit by bit. Code 93 checks, full-ASCII shift
 * decoding, UTF-8 aware file opening and QR sampling and version estimation complete the set.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Solves an upper-triangular system: b is row-major with 37 columns per row and column size
    /// holds the right-hand side. Each a[i] is found from the last row upward because it needs
    /// every a[j] with j &gt; i already set.
    /// </summary>
    internal static unsafe void BackSubstitute(tagDMEC *dmec, int size)
    {
        for (int i = size - 1; i >= 0; i--)
        {
            // Start from the right-hand side of row i.
            int tmp = dmec->b[size + i * 37];
            for (int j = size - 1; j > i; j--)
            {
                // Known terms are combined with XOR, which serves as both addition and subtraction
                // in the field.
                tmp ^= GaloisMultiply(dmec, dmec->a[j], dmec->b[j + i * 37]);
            }
            // Dividing by the diagonal entry b[i][i] finishes a[i].
            dmec->a[i] = GaloisDivide(dmec, tmp, dmec->b[i + i * 37]);
        }
    }
    /// <summary>
    /// Writes one module as chr*10+bit, so cell 35 is bit 5 of codeword 3, with the bit (1..8)
    /// always in the units digit. A negative row wraps to the bottom and shifts the column; a
    /// negative column wraps to the right edge and shifts the row. E.g. with nrow 10, row -1
    /// becomes 9 and col changes by 4 - 14 % 8 = -2.
    /// </summary>
    internal static unsafe void PlaceModule(int *array, int nrow, int ncol, int row, int col, int chr, int bit)
    {
        if(row < 0)
        {
            row += nrow;
            col += 4 - (nrow + 4) % 8;
        }
        if(col < 0)
        {
            col += ncol;
            row += 4 - (ncol + 4) % 8;
        }
        // Row-major index; wrapped coordinates are expected to land inside the grid.
        array[row * ncol + col] = chr * 10 + bit;
    }
    /// <summary>
    /// Places one codeword's eight bits in a fixed shape with bit 8 at (row, col), bits 1-2 two
    /// rows up, bits 3-5 one row up and bits 6-7 to its left; any part above or left of the grid
    /// wraps through PlaceModule.
    /// </summary>
    internal static unsafe void PlaceUtah(int *array, int nrow, int ncol, int row, int col, int chr)
    {
        PlaceModule(array, nrow, ncol, row - 2, col - 2, chr, 1);
        PlaceModule(array, nrow, ncol, row - 2, col - 1, chr, 2);
        PlaceModule(array, nrow, ncol, row - 1, col - 2, chr, 3);
        PlaceModule(array, nrow, ncol, row - 1, col - 1, chr, 4);
        PlaceModule(array, nrow, ncol, row - 1, col, chr, 5);
        PlaceModule(array, nrow, ncol, row, col - 2, chr, 6);
        PlaceModule(array, nrow, ncol, row, col - 1, chr, 7);
        PlaceModule(array, nrow, ncol, row, col, chr, 8);
    }
    /// <summary>
    /// Each corner placer puts one codeword's eight bits in a fixed pattern split between the
    /// bottom-left and top-right of the grid; the sweep picks which one applies from nrow, ncol and
    /// its position.
    /// </summary>
    internal static unsafe void PlaceCorner1(int *array, int nrow, int ncol, int chr)
    {
        PlaceModule(array, nrow, ncol, nrow - 1, 0, chr, 1);
        PlaceModule(array, nrow, ncol, nrow - 1, 1, chr, 2);
        PlaceModule(array, nrow, ncol, nrow - 1, 2, chr, 3);
        PlaceModule(array, nrow, ncol, 0, ncol - 2, chr, 4);
        PlaceModule(array, nrow, ncol, 0, ncol - 1, chr, 5);
        PlaceModule(array, nrow, ncol, 1, ncol - 1, chr, 6);
        PlaceModule(array, nrow, ncol, 2, ncol - 1, chr, 7);
        PlaceModule(array, nrow, ncol, 3, ncol - 1, chr, 8);
    }
    internal static unsafe void PlaceCorner2(int *array, int nrow, int ncol, int chr)
    {
        PlaceModule(array, nrow, ncol, nrow - 3, 0, chr, 1);
        PlaceModule(array, nrow, ncol, nrow - 2, 0, chr, 2);
        PlaceModule(array, nrow, ncol, nrow - 1, 0, chr, 3);
        PlaceModule(array, nrow, ncol, 0, ncol - 4, chr, 4);
        PlaceModule(array, nrow, ncol, 0, ncol - 3, chr, 5);
        PlaceModule(array, nrow, ncol, 0, ncol - 2, chr, 6);
        PlaceModule(array, nrow, ncol, 0, ncol - 1, chr, 7);
        PlaceModule(array, nrow, ncol, 1, ncol - 1, chr, 8);
    }
    internal static unsafe void PlaceCorner3(int *array, int nrow, int ncol, int chr)
    {
        PlaceModule(array, nrow, ncol, nrow - 3, 0, chr, 1);
        PlaceModule(array, nrow, ncol, nrow - 2, 0, chr, 2);
        PlaceModule(array, nrow, ncol, nrow - 1, 0, chr, 3);
        PlaceModule(array, nrow, ncol, 0, ncol - 2, chr, 4);
        PlaceModule(array, nrow, ncol, 0, ncol - 1, chr, 5);
        PlaceModule(array, nrow, ncol, 1, ncol - 1, chr, 6);
        PlaceModule(array, nrow, ncol, 2, ncol - 1, chr, 7);
        PlaceModule(array, nrow, ncol, 3, ncol - 1, chr, 8);
    }
    internal static unsafe void PlaceCorner4(int *array, int nrow, int ncol, int chr)
    {
        PlaceModule(array, nrow, ncol, nrow - 1, 0, chr, 1);
        PlaceModule(array, nrow, ncol, nrow - 1, ncol - 1, chr, 2);
        PlaceModule(array, nrow, ncol, 0, ncol - 3, chr, 3);
        PlaceModule(array, nrow, ncol, 0, ncol - 2, chr, 4);
        PlaceModule(array, nrow, ncol, 0, ncol - 1, chr, 5);
        PlaceModule(array, nrow, ncol, 1, ncol - 3, chr, 6);
        PlaceModule(array, nrow, ncol, 1, ncol - 2, chr, 7);
        PlaceModule(array, nrow, ncol, 1, ncol - 1, chr, 8);
    }
    /// <summary>
    /// Builds the placement map, first clearing the grid so 0 marks a free cell. The position then
    /// sweeps diagonals, up-right then down-left, placing a Utah codeword at each free cell in
    /// range and numbering codewords from 1 in placement order.
    /// </summary>
    internal static unsafe void _st_ecc200_array(int *array, int nrow, int ncol)
    {
        int row, col;
        for(row = 0; row < nrow; row++)
            for(col = 0; col < ncol; col++)
                array[row * ncol + col] = 0;
        int chr = 1;
        row = 4;
        col = 0;
        do
        {
            // Corner patterns are tested before each diagonal pair, and each takes the next
            // codeword number.
            if(row == nrow && col == 0)
            {
                PlaceCorner1(array, nrow, ncol, chr);
                chr ++;
            }
            if(row == nrow - 2 && col == 0 && ncol % 4 != 0)
            {
                PlaceCorner2(array, nrow, ncol, chr);
                chr ++;
            }
            // ncol % 8 == 4 implies ncol % 4 == 0, so this case and the previous one never both
            // fire.
            if(row == nrow - 2 && col == 0 && ncol % 8 == 4)
            {
                PlaceCorner3(array, nrow, ncol, chr);
                chr ++;
            }
            // Row nrow+4 is a point only the sweep's overshoot past the bottom reaches.
            if(row == nrow + 4 && col == 2 && ncol % 8 == 0)
            {
                PlaceCorner4(array, nrow, ncol, chr);
                chr ++;
            }
            do
            {
                // Cells outside the grid or already taken are skipped, but the diagonal still
                // advances.
                if(row < nrow && col >= 0 && array[row * ncol + col] == 0)
                {
                    PlaceUtah(array, nrow, ncol, row, col, chr);
                    chr ++;
                }
                row -= 2;
                col += 2;
            } while(row >= 0 && col < ncol);
            // Steps from the end of an up-right diagonal to the start of the next down-left one.
            row ++;
            col += 3;
            do
            {
                if(row >= 0 && col < ncol && array[row * ncol + col] == 0)
                {
                    PlaceUtah(array, nrow, ncol, row, col, chr);
                    chr ++;
                }
                row += 2;
                col -= 2;
            } while(row < nrow && col >= 0);
            row += 3;
            col ++;
        } while(row < nrow || col < ncol);
        // If the bottom-right cell was never reached, it and the cell at (nrow-2, ncol-2) get 1, a
        // value no placed module can have since chr*10+bit is at least 11.
        if(array[nrow * ncol - 1] == 0)
        {
            array[nrow * ncol - ncol - 2] = 1;
            array[nrow * ncol - 1] = 1;
        }
    }

	/// <summary>
	/// Accepts a run set unless the longest run is over 20 times the shortest, by integer division:
	/// runs 3 and 60 give 20 and pass, while 2 and 45 give 22 and fail. An empty set returns 0.
	/// </summary>
	internal static unsafe int IsRunRatioAcceptable(ushort *runs, int count)
	{
   		int max_val, min_val, j; 
	    if (count == 0)                                                           // zero count, zero runs
	        return 0;
    	max_val = *runs;                                                          // fill max and min with the 1st run
    	min_val = max_val;

    	for (j = 1; j < count; j++)                                               // loop through runs finding maximum
                                                                                    // and minimum runs
	    {
	        if (runs[j] < min_val)                                              // if current is < than most min found
	            min_val = runs[j];                                              // take it as min
	        if (runs[j] > max_val)                                              // ditto for max
	            max_val = runs[j];
	    }

	    int ret;
	    if (max_val / min_val > 20 )
	        ret = 0;                                                              // consider the scan not clear
	    else
	        ret = 1;                                                              // found it!
   		return ret;
	}
	/// <summary>
	/// Computes n choose r by multiplying n, n-1, ... down to just above the larger of r and n-r
	/// while dividing by 1, 2, ... on the way. Each division is exact because a product of k
	/// consecutive integers divides by k!. E.g. n 5, r 2: 5/1 = 5, then 20/2 = 10.
	/// </summary>
	internal static int Combinations(int n, int r)
	{
	    int i, j = 1, ans=1, delta, max;
	    if (n - r > r){
			max = r; delta = n - r;
		} else {
			max = n - r; delta = r;
		}
	    for(i=n; i > delta; i--){
	        ans *= i;
	        if (j <= max){
	            ans /= j;
	            j++;
	        }
	    }
	    for(; j <= max; j++)
	        ans /= j;

	    return ans;
	}
	/// <summary>
	/// Ranks a width pattern: for every element but the last, each smaller width it could have had
	/// adds the number of ways to split the remaining width among the remaining elements. noNarrow
	/// 0 drops splits where no element is width 1, and maxWidth drops splits with any wider
	/// element. E.g. two elements 3,2 with noNarrow 1: 1,4 and 2,3 come first, giving 2.
	/// </summary>
	internal static unsafe int WidthsToValue(int *widths, int elements, int maxWidth, int noNarrow)
	{
		int len, narrowMask, lead, combin = 0, i, cWidth, elm, j;
		// cWidth is the total width still to share among elements lead onward.
		for (cWidth = 0, elm = 0; elm < elements; elm++)
			cWidth += widths[elm];
		narrowMask = 0;
		for (lead = 0; lead < elements - 1; lead++){
			// The bit for lead is set while elm is 1 and cleared afterwards, so it survives only
			// when this element really is width 1; a zero mask means no element so far was narrow.
			for (elm = 1, narrowMask |= (1 << lead); elm<widths[lead]; elm++, narrowMask &= ~(1 << lead)){
				j = Combinations(cWidth - elm - 1, elements - lead - 2 );
				// Removes the splits in which no remaining element would be narrow.
				if(noNarrow == 0 && narrowMask == 0 && cWidth - elm - (elements - lead - 1) >= (elements - lead - 1) )
			  		j -= Combinations(cWidth - elm - (elements - lead), elements - lead - 2 );
				if (elements - lead - 1 > 1){
			  		// Removes the splits in which a remaining element would exceed maxWidth.
			  		for (i=0, len = cWidth - elm - (elements - lead - 2); len > maxWidth; len--)
				  		i += Combinations(cWidth - elm - len - 1, elements - lead - 3 );

			  		j -= i * (elements - 1 - lead);
		    	} else if (cWidth - elm > maxWidth)
		      		j--;
		  		combin += j;
			}
			// After the loop elm equals widths[lead], leaving cWidth for the rest.
			cWidth -= elm;
	  	}
		return combin;
	}
	/// <summary>
	/// Rebuilds 2K widths from distances each spanning two neighbours (eDist[i] = widths[i] +
	/// widths[i+1]) and a total n. The first width is assumed 1, each next one is its distance
	/// minus the previous width, and the last is what remains of n.
	/// </summary>
	internal static unsafe void EdgesToWidths(int *eDist, int *widths, int n, int K)
	{
		int i, minWidth = 10, lenSum = 1;
        *widths = 1;
		for (i = 1; i < (K * 2 - 2); i += 2){
			widths[i] = eDist[i - 1] - widths[i - 1];
			widths[i + 1] = eDist[i] - widths[i];
			lenSum += (widths[i] + widths[i + 1]);
			// Only odd-indexed widths feed the minimum, which starts at 10.
			if (widths[i] < minWidth) minWidth = widths[i];
		}
        widths[K * 2 - 1] = n - lenSum;						// Last width
		if (widths[K * 2 - 1] < minWidth) minWidth = widths[K * 2 - 1];
		// Moving minWidth-1 from each odd element to the even one before it keeps every pair sum
		// and the total while the narrowest odd element becomes 1. E.g. K 2, n 7, eDist 3,4:
		// 1,2,2,2 becomes 2,1,3,1.
		if (minWidth > 1){
			for (i = 0; i < (K * 2); i += 2){
				widths[i] += (minWidth - 1);
			    widths[i + 1] -= (minWidth - 1);
			}
		}
	}
	/// <summary>
	/// Same rebuild, but the first width starts at 8 and the minimum covers the even elements after
	/// the first; minSpace-1 then moves from each even element to the next odd one. E.g. k 2, n 15,
	/// eDist 10,5: 8,2,3,2 becomes 6,4,1,4.
	/// </summary>
	internal static unsafe void EdgesToWidthsFromMargin(int *eDist, int *widths, int n, int k)
	{
		int i, lenSum = 8, minSpace = 8;
		*widths = 8;
		for (i = 1; i < (k * 2 - 2); i += 2){
			widths[i] = eDist[i - 1] - widths[i - 1];
			widths[i + 1] = eDist[i] - widths[i];
			lenSum += (widths[i] + widths[i + 1]);
			if (widths[i + 1] < minSpace) minSpace = widths[i + 1];
		}
		// The last width takes no part in the minimum.
		widths[k * 2 - 1] = n - lenSum;						// Last width
		if (minSpace > 1){
			for (i = 0; i < (k * 2); i += 2){
				widths[i] -= (minSpace - 1);					// Distribute space 
			    widths[i + 1] += (minSpace - 1);				//  up to margin
			}
		}
	}
	/// <summary>
	/// Accepts four runs when the first two make 171/216 (about 0.792) to 25/28 (about 0.893) of
	/// their sum; e.g. 8,3,1,1 gives 11/13, about 0.846. All-zero runs give 0/0, NaN, which fails
	/// both tests.
	/// </summary>
	internal static unsafe int IsFinderRatioValid(void *hBarcode, ushort *runs)
	{
	    int res;
		double ratioMin = 171.0 / 216;
		double ratioMax = 25.0 / 28;
		double ratio;
		long wideNarrowSize = (long)(runs[0] + runs[1]);
		long totalSize = wideNarrowSize + runs[2] + runs[3];
		ratio = (double)wideNarrowSize / totalSize;
		if (ratioMin <= ratio && ratio <= ratioMax)
			res = 1;
		else
			res = 0;
		return res;
	}
	/// <summary>
	/// Stores one character's weighted sum of eight widths in tabData[7..10] for cIndex 1..4.
	/// Weights start at 4^(cIndex-1) and each next is three times the last modulo 79; for cIndex 1
	/// they run 1,3,9,27,2,6,18,54.
	/// </summary>
	internal static unsafe void ComputeRss14ChecksumPart(void *hBarcode, tagRSS14Barcode *pBarcode, int *e, int cIndex)
	{
		int i, K, l = 0;
		K = 1;
		for (i = 1; i < cIndex; i++){ 
			K *= 4;
		}
		for (i = 0; i < 8; i++){
			l += e[i] * K;
			K *= 3;
			K %= 79;
		}
		pBarcode->tabData[7 + (cIndex - 1)] = l;
	}
	/// <summary>
	/// Adds the four stored sums modulo 79 and steps the result past 8 and 72. The quotient and
	/// remainder by 9 must then equal l and r; e.g. 10 becomes 11, so l 1 and r 2.
	/// </summary>
	internal static unsafe int IsRss14ChecksumValid(void *hBarcode, tagRSS14Barcode *pBarcode)
	{
		int j, res;
		j = pBarcode->tabData[7] + pBarcode->tabData[8] + pBarcode->tabData[9] + pBarcode->tabData[10];
		j %= 79;
		if (j >= 8)
			j += 1;
		if (j >= 72)
			j += 1;
 
		if (pBarcode->l == j / 9 && pBarcode->r == j % 9){
			res = 1;
		} else {
			res = 0;
		}
		return res;
	}
	/// <summary>
	/// Computes a mod-10 check digit over the 13 ASCII digits in type1, weighting even positions by
	/// 3 and odd ones by 1. It is written at index 13 with a terminator after it; the second modulo
	/// turns 10 into 0.
	/// </summary>
	internal static unsafe void SetRss14CheckDigit(void *hBarcode, tagRSS14Barcode *pBarcode)
	{
		int i, c = 0;
		for (i = 0; i < 13; i++){
			if (i % 2 != 0)
				c += pBarcode->type1[i] - '0';
			else
				c += (pBarcode->type1[i] - '0') * 3;
		}
		c = 10 - c % 10;
		c %= 10;
		pBarcode->type1[13] = (sbyte)(c + '0');
		pBarcode->type1[14] = 0;
	}
	/// <summary>
	/// Like the RSS-14 sum but over 14 elements with weights modulo 89, starting at 1 for cIndex 1
	/// and 20 otherwise; the result goes to tabData[4 + cIndex - 1].
	/// </summary>
	internal static unsafe void ComputeRssLimitedChecksumPart(void *hBarcode, tagRSSLimitedBarcode *pBarcode, int *e, int cIndex)
	{
		int j, i, d = 0;
		if (cIndex == 1)
			j = 1;
		else
			j = 20;
		for (i = 0; i < 14; i++){
			d += e[i] * j;
			j *= 3;
			j %= 89;
		}
		pBarcode->tabData[4 + (cIndex - 1)] = d;
	}
	/// <summary>
	/// Needs at least 45 runs from index and sums three windows of 14 runs (1-14, 15-28, 29-42).
	/// The middle sum must lie between 18/27.5 and 18/24.5 of each outer one; e.g. an outer 49
	/// allows 32 to 36.
	/// </summary>
	internal static unsafe int IsSegmentSizeConsistent(void *hBarcode, uint iRow, uint iPos, ushort *runs, uint index, uint length, uint quiet_size, uint bar_count) 
	{
		if ((length - index) < 45)
			return 0;
		int i;
		int moduleSize1, moduleSize2, moduleSize3;
		moduleSize1 = 0;
		for (i = 1; i < 15; i++)
			moduleSize1 += runs[index + i];
		moduleSize2 = 0;
		for (i = 15; i < 29; i++)
			moduleSize2 += runs[index + i];
		moduleSize3 = 0;
		for (i = 29; i < 43; i++)
			moduleSize3 += runs[index + i];

		int LODMIN = (int)(moduleSize1 * 18 / 24.5);	//24.5
		int HIDMIN = (int)(moduleSize1 * 18 / 27.5);	//27.5
		if (HIDMIN > moduleSize2)
			return 0;
		if (LODMIN < moduleSize2)
			return 0;
		LODMIN = (int)(moduleSize3 * 18 / 24.5);		//24.5
		HIDMIN = (int)(moduleSize3 * 18 / 27.5);		//27.5
		if (HIDMIN > moduleSize2)
			return 0;
		if (LODMIN < moduleSize2)
			return 0;
		return 1;
    }
	/// <summary>
	/// Same weighting and placement as the RSS-14 check digit.
	/// </summary>
	internal static unsafe void SetRssLimitedCheckDigit(void *hBarcode, tagRSSLimitedBarcode *pBarcode)
	{
		int i, c = 0;
		for (i = 0; i < 13; i++){
			if (i % 2 != 0)
				c += pBarcode->type1[i] - '0';
			else
				c += (pBarcode->type1[i] - '0') * 3;
		}
		c = 10 - c % 10;
		c %= 10;
		pBarcode->type1[13] = (sbyte)(c + '0');
		pBarcode->type1[14] = 0;
	}
	/// <summary>
	/// Reads runs at offsets 0, dir, 2*dir and 3*dir and accepts when the first two make 95/120 to
	/// 125/140 of the four, the same band as IsFinderRatioValid. Cross-multiplying keeps the test
	/// in integers.
	/// </summary>
	internal static unsafe int IsGuardRatioValid(void *hBarcode, ushort *runs, int dir)
	{
  		int s1, s2;

  		s1 = runs[0]+runs[dir];
  		s2 = runs[0]+runs[dir]+runs[dir<<1]+runs[dir*3];

		if (s1 * 120 < s2 * 95) return 0;
		if (s1 * 140 > s2 * 125) return 0;

		return 1;
	}
	/// <summary>
	/// Counts from the top bit of twelve per character, starting at character 1, so bit 13 is mask
	/// 1024 of d[2]. A bit in d[a_Chars] reads 0, and one past it also reads 0 but sets iRow to 1.
	/// </summary>
	internal static unsafe int GetBit(void *hBarcode, tagRSSExpandedBarcode *pBarcode, int bit)
	{
		int res;
		int i = bit / 12 + 1;
		int j = 2048 >> bit % 12;
		if (i == pBarcode->a_Chars){
			res = 0;
		} else if (i > pBarcode->a_Chars){
			pBarcode->iRow = 1;
			res = 0;
		} else if (((pBarcode->d[i]) & j) != 0){
			res = 1;
  		}else{
			res = 0;
		}
		return res;
	}
	/// <summary>
	/// Collects bits most significant first, so 1,0,1 gives 5.
	/// </summary>
	internal static unsafe int GetBits(void *hBarcode, tagRSSExpandedBarcode *pBarcode, int offset, int length)
	{
  		int i, j = 0;
  		for (i = offset; i < (offset + length); i++){
    		j <<= 1; 
    		j += GetBit(hBarcode, pBarcode, i);
		}
  		return j;
	}
	/// <summary>
	/// Returns the digit that makes the weighted sum a multiple of 10. Weights are 3 at even and 1
	/// at odd absolute indices, so they follow offset's parity.
	/// </summary>
	internal static unsafe int ComputeCheckDigit(void *hBarcode, tagRSSExpandedBarcode *pBarcode, int offset, int count)
	{
  		int i, j;
  		for (i = offset, j = 0; i < (offset + count); i++){
    		if (i % 2 != 0)
				j += pBarcode->tabData3[i] - '0';
    		else
				j += (pBarcode->tabData3[i] - '0') * 3;
		}
		int isum;
		if (j % 10 != 0){
			isum = 10 - j % 10;
		}else{
			isum = 0;
		}
  		return isum;
	}
	/// <summary>
	/// Subtracts 8 from a 7-bit value and splits it by 11 into two digits: 45 gives 37, so '3' and
	/// '4'. A part equal to 10 stays 0, e.g. 127 gives pc1 0 and pc2 '9'.
	/// </summary>
	internal static unsafe void DecodeDigitPair(void *hBarcode, tagRSSExpandedBarcode *pBarcode, int offset, sbyte *pc1, sbyte *pc2)
	{
		int c = GetBits(hBarcode, pBarcode, offset, 7);
		int b = (c - 8) / 11;

		int a = (c - 8) % 11;

		*pc2 = 0;
		*pc1 = 0;

		if (b < 10)
		{
			*pc1 = (sbyte)(b + '0');
		}
		if (a < 10)
		{
			*pc2 = (sbyte)(a + '0');
		}
	}
	/// <summary>
	/// Sums tabData2 over characters 1..a_Chars-1 and accepts when it matches d[0] modulo 211.
	/// </summary>
	internal static unsafe int IsExpandedChecksumValid(void *hBarcode, tagRSSExpandedBarcode *pBarcode)
	{
		int i;
		int isum = 0;
		for (i = 1; i < pBarcode->a_Chars; i++){
			isum += pBarcode->tabData2[i];
		}
		int res;
		if (isum % 211 == pBarcode->d[0] % 211)
			res = 1;
		else
			res = 0;

  		return res;
	}
	/// <summary>
	/// Skips index 0 and checks two trailing values. The first is the sum from sz-3 down with
	/// weights 1..20 repeating, modulo 47; the second includes the first check value and uses
	/// weights 1..15.
	/// </summary>
	internal static unsafe int IsCode93CheckValid(void *hBarcode, sbyte *barcode, int sz)
	{
		int weight = 1, i, res, sum = 0;
  		for (i = sz - 3; i > 0; i--){
    		sum += barcode[i] * weight;
    		weight += 1;
    		if (weight > 20)
		    	weight = 1;
  		}

  		if ((sum % 47) != barcode[sz - 2]){
    		res = 0;
  		}else{
			weight = 1;
			sum = 0;
			for (i = sz - 2; i > 0; i--){
				sum += barcode[i] * weight;
				weight += 1;
				if (weight > 15)
					weight = 1;
			}
			if (sum % 47 != barcode[sz - 1] ){
				res = 0;
			}else{
				res = 1;
      		}
  		}
		return res;
	}
	/// <summary>
	/// Applies a pending shift to ch, then clears *mode so only one character shifts. '+' subtracts
	/// '@' ('A' gives 1) and '.' adds 32 ('A' gives 'a'); unlisted characters or modes pass
	/// through.
	/// </summary>
	internal static unsafe int DecodeFullAscii(int ch, int *mode)
	{
		if (*mode == (int)'+'){
    		ch -= '@';
  		}
		else if (*mode == (int)',')
		{
		    // E.g. 'A' gives 27, 'F' 59, 'K' 91 and 'P' 123.
		    if (ch>='A' && ch<='E')
		        ch -= 38;
		    else if (ch>='F' && ch<='J')
		        ch -= 11;
		    else if (ch>='K' && ch<='O')
		        ch += 16;
		    else if (ch>='P' && ch<='S')
		        ch += 43;
		    else if (ch == 'U')
		        ch = 0;
		    else if (ch == 'V')
		        ch = '@';
		    else if (ch == 'W')
		        ch = 0x60;
		}
		else if (*mode ==  (int)'-')
  		{
		    // E.g. 'A' gives 0x21, 'O' gives '/' and 'Z' gives ':'.
		    if ((ch) >= 'A' && (ch) <= 'L')
		        ch = (ch) - 0x20;
		    else if ((ch) == 'O')
		        ch = 0x2F;
		    else if ((ch) == 'Z')
		        ch = 0x3A;
		}
		else if (*mode == (int)'.')
		{
		    ch = ch + 32;
		}
  		*mode = 0;
  		return ch;
	}

	/// <summary>
	/// First call with a null buffer returns the length including the terminator, since the input
	/// length is -1; the buffer is then allocated and filled. An empty string gives 1 and a failure
	/// 0, both returning null; the caller frees the result.
	/// </summary>
	internal static unsafe char *Utf8ToWide(sbyte *utf8)
	{
		const uint CP_UTF8 = 65001;
  		char *wc_str;
  		wc_str = null;
  		int len = MultiByteToWideChar(CP_UTF8, 0, utf8, -1, null, 0);
  		if (len > 1){
    		wc_str = (char*)malloc((uint)(len * sizeof(char)));
    		if (wc_str != null)
      			MultiByteToWideChar(CP_UTF8, 0, utf8, -1, wc_str, len);
  		}
		return wc_str;
	}
	/// <summary>
	/// In UTF-8 mode the path is widened for _wopen and the copy freed straight away; an empty or
	/// unconvertible path gives -1, like a failed open.
	/// </summary>
	internal static unsafe int _st_open(void *hBarcode, sbyte *filePath, int mode)
	{
		int res;
		tagST_BARCODE_STATE *pState = (tagST_BARCODE_STATE*)hBarcode;
    	if (pState->m_bIsUtf8 != 0){
			char *wpFilePath = Utf8ToWide(filePath);
      		if (wpFilePath == null){
        		res = -1;
      		}else{
				int h = _wopen(wpFilePath, mode, 0);
				free(wpFilePath);
				res = h;
      		}
    	}else{
			res = open(filePath, mode);
    	}
		return res;
	}
	/// <summary>
	/// Widens both path and mode for _wfopen_s and frees whichever copies exist on every branch; a
	/// failed conversion returns -1 without touching *fp.
	/// </summary>
	internal static unsafe int _st_fopen_s(void *hBarcode, _iobuf **fp, sbyte *filePath, sbyte *mode)
	{
		int res;
		tagST_BARCODE_STATE *pState = (tagST_BARCODE_STATE*)hBarcode;
		if (pState->m_bIsUtf8 != 0){
			char *wpFilePath = Utf8ToWide(filePath);
      		if (wpFilePath == null){
        		res = -1;
      		}else{
				char *wmode = Utf8ToWide(mode);
        		if (wmode == null){
          			free(wpFilePath);
          			res = -1;
        		}else{
					int f = _wfopen_s(fp, wpFilePath, wmode);
          			free(wpFilePath);
					free(wmode);
					res = f;
        		}
      		}
    	}else{
			res = fopen_s(fp, filePath, mode);
    	}
		return res;
	}
	/// <summary>
	/// Same as _st_fopen_s but returns the stream, or null when conversion fails.
	/// </summary>
	internal static unsafe _iobuf *_st_fopen(void *hBarcode, sbyte *filePath, sbyte *mode)
	{
		_iobuf *res;
		tagST_BARCODE_STATE *pState = (tagST_BARCODE_STATE*)hBarcode;
		if (pState->m_bIsUtf8 != 0){
			char *wpFilePath = Utf8ToWide(filePath);
      		if (wpFilePath == null){
        		res = null;
      		}else{
				char *wmode = Utf8ToWide(mode);
        		if (wmode == null){
          			free(wpFilePath);
          			res = null;
        		}else{
					_iobuf *wfp = _wfopen(wpFilePath, wmode);
          			free(wpFilePath);
					free(wmode);
					res = wfp;
        		}
      		}
    	}else{
			res = fopen(filePath, mode);
    	}
		return res;
	}

	/// <summary>
	/// With SingleSample set, one pixel decides. With black nonzero, a zero pixel still counts if
	/// the next pixel along (dx, dy) is nonzero and so is one of those one or two steps across;
	/// with black zero both the pixel and the next one along must be nonzero.
	/// </summary>
	internal static unsafe int SampleModule(void *hBarcode, tabqrCode *qr, int x, int y, int dx, int dy, int black)
	{
		int res;
		if (qr->SingleSample != 0) {
			res = GetPixel(hBarcode, x, y);
		} else {
			if (black != 0) {
				if (GetPixel(hBarcode, x, y) != 0)
					res = 1;
				else {
					if (GetPixel(hBarcode, x + dx, y + dy) != 0 &&
						(GetPixel(hBarcode, x + dy, y - dx) != 0 ||
						 GetPixel(hBarcode, x - dy, y + dx) != 0 ||
						 GetPixel(hBarcode, x + dy * 2, y - dx * 2) != 0 ||
						 GetPixel(hBarcode, x - dy * 2, y + dx * 2) != 0))
						res = 1;
					else
						res = 0;
				}
			} else {
				if (GetPixel(hBarcode, x, y) != 0 && GetPixel(hBarcode, x + dx, y + dy) != 0)
					res = 1;
				else
					res = 0;
			}
		}
		return res;
	}
	/// <summary>
	/// Counts pixels from (x, y) along (dx, dy) sharing its value, stopping at a change or the
	/// edge; the start counts, so same, same, different gives 2.
	/// </summary>
	internal static unsafe int MeasureRun(void *hBarcode, tabqrCode *qr, int x, int y, int dx, int dy)
	{
		int i = 0, s0;
		tagST_BARCODE_STATE *pState = (tagST_BARCODE_STATE*)hBarcode;
		int res;
		s0 = GetPixel(hBarcode, x, y);
		do{
			x += dx; y += dy; i++;
		} while (x >= 0 && y >= 0 && x < pState->m_iWidth && y < pState->m_iHeight && GetPixel(hBarcode, x, y) == s0);
		res = i;
		return res;
	}
	/// <summary>
	/// Works on the axis where points 0 and 3 lie further apart: dividing their distance by the
	/// projected module size gives 4V+10 modules. Version is round((count - 10)/4), capped at 40,
	/// unless V is given.
	/// </summary>
	internal static unsafe int EstimateVersion(void *hBarcode, tabqrCode *qr, int V)
	{
		double m, cosi, tani;
		int res;
		double dx1dx2 = abs(qr->x[0] - qr->x[3]);
		double dy1dy2 = abs(qr->y[0] - qr->y[3]);
		double dist = dx1dx2 * dx1dx2 + dy1dy2 * dy1dy2;
		dist = sqrt(dist);

		if (abs(qr->x[0] - qr->x[3]) > abs(qr->y[0] - qr->y[3])) {
			// Each sum of two lengths over 14 is their mean over 7.
			qr->XMmm = (float)((qr->tl[1] + qr->tl[2]) / 14.0);
			qr->XTab = qr->XMmm;
			qr->YMmm = (float)((qr->tl[0] + qr->tl[3]) / 14.0);
			qr->YTab = qr->YMmm;
			qr->GridMarker = 0;
		} else {
			qr->GridMarker = 1;
			qr->YMmm = (float)((qr->tl[1] + qr->tl[2]) / 14.0);
			qr->XTab = qr->YMmm;
			qr->XMmm = (float)((qr->tl[0] + qr->tl[3]) / 14.0);
			qr->YTab = qr->XMmm;
		}
		m = (qr->tl[0] + qr->tl[1] + qr->tl[2] + qr->tl[3]) / 28.0;
		if (dx1dx2 != 0) {
			tani = atan(dy1dy2 / dx1dx2);
			// About pi/4: below it the line is nearer horizontal and cosine applies, above it
			// sine.
			if (tani < 0.785398175)
			{
				m = (qr->tl[1] + qr->tl[2]) / 14.0;
				cosi = m * cos(tani);
			} else {
				m = (qr->tl[0] + qr->tl[3]) / 14.0;
				cosi = m * sin(tani);
			}
		} else {
			m = (qr->tl[0] + qr->tl[3]) / 14.0;
			cosi = m;
		}
		qr->Distance = (int)(dist + 0.5);
		if (V != 0) {
			qr->Version = V;
		} else {
			if (cosi == 0) return -1;
			// E.g. Distance 300 and cosi 3 give 100 modules, (100-10)/4 = 22.5, rounded to 23, so
			// Stride is 109.
			qr->VerExc = (float)(((qr->Distance / cosi) - 10.0) / 4.0);
			qr->Version = (int)(qr->VerExc + 0.5);
			if (qr->Version > 40) qr->Version = 40;
		}
		qr->Stride = qr->Version * 4 + 17;
		if (qr->Stride == 7)
			return -1;
		// Module sizes are recomputed from point separations over Stride-7, the same 4V+10 count.
		if (qr->GridMarker != 0)
		{
			qr->YMmm = (float)(fabs(qr->y[0] - qr->y[3]) / (qr->Stride - 7));
			qr->XTab = qr->YMmm;
			qr->XMmm = (float)(fabs(qr->x[0] - qr->x[1]) / (qr->Stride - 7));
			qr->YTab = qr->XMmm;
		} else {
			qr->XMmm = (float)(fabs(qr->x[0] - qr->x[3]) / (qr->Stride - 7));
			qr->XTab = qr->XMmm;
			qr->YMmm = (float)(fabs(qr->y[0] - qr->y[1]) / (qr->Stride - 7));
			qr->YTab = qr->YMmm;
		}
		// A caller-given V over 40 is rejected here.
		if (qr->Version > 40)
			return -1;
		else
			res = qr->Version;
		return res;
	}
}
