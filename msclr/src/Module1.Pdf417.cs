/*
 * Geometry, bitmap and codeword helpers for reading PDF417 symbols. Rectangle routines merge,
 * compare and remap found regions through _st_rowMap and the handle's mirror and rotation
 * settings. Bitmap routines guess and flip the polarity of 1-bit images. Column routines gather
 * per-column cluster entries in growable buffers that FreeColumns releases. Fraction and check
 * routines do arithmetic modulo 929, the PDF417 codeword field, to test that a codeword set passes
 * its error-correction checks.
 */
using System;

internal partial class Module1
{
	internal unsafe static void UnionRect(void* hBarcode, BARCODE_RECT* rect1, BARCODE_RECT* rect2)
	{
		// Each edge of rect2 is tested against both sides of rect1, so rect1 still grows to cover
		// rect2 even if rect2's left/right or top/bottom are swapped.
		if (rect2->left < rect1->left) rect1->left = rect2->left;
		if (rect2->right < rect1->left) rect1->left = rect2->right;
		if (rect2->left > rect1->right) rect1->right = rect2->left;
		if (rect2->right > rect1->right) rect1->right = rect2->right;
		if (rect2->top < rect1->top) rect1->top = rect2->top;
		if (rect2->bottom < rect1->top) rect1->top = rect2->bottom;
		if (rect2->top > rect1->bottom) rect1->bottom = rect2->top;
		if (rect2->bottom > rect1->bottom) rect1->bottom = rect2->bottom;
	}

	internal unsafe static int _st_add_2d_bar_code(void* hBarcode, sbyte* barcode, sbyte* type, BARCODE_RECT rect, uint nRow)
	{
		// Forwards with 0 as the final argument.
		return Module1._st_add_2d_bar_codex(hBarcode, barcode, type, rect, nRow, 0);
	}

	internal unsafe static int RectContains(BARCODE_RECT* pRect1, BARCODE_RECT* pRect2)
	{
		int result;
		// Returns 1 when rect1 lies inside rect2, edges included; top is taken as the smaller y.
		if (pRect1->bottom <= pRect2->bottom && pRect1->top >= pRect2->top && pRect1->right <= pRect2->right && pRect1->left >= pRect2->left)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static int Min(int a, int b)
	{
		int result;
		// On a tie b is returned; for ints this makes no difference.
		if (a < b)
		{
			result = a;
		}
		else
		{
			result = b;
		}
		return result;
	}

	internal static int Max(int a, int b)
	{
		int result;
		if (a > b)
		{
			result = a;
		}
		else
		{
			result = b;
		}
		return result;
	}

	internal unsafe static int _st_rectcmp_overlap(BARCODE_RECT* pRect1, BARCODE_RECT* pRect2, int* pcnt1, int* pcnt2)
	{
		int num4;
		// Returns 0 for rectangles that do not touch; the counts are then left unwritten.
		if (pRect1->bottom < pRect2->top)
		{
			num4 = 0;
		}
		else if (pRect1->top > pRect2->bottom)
		{
			num4 = 0;
		}
		else if (pRect1->right < pRect2->left)
		{
			num4 = 0;
		}
		else if (pRect1->left > pRect2->right)
		{
			num4 = 0;
		}
		else
		{
			int num = Module1.Min(pRect1->bottom, pRect2->bottom) - Module1.Max(pRect1->top, pRect2->top);
			int num2 = Module1.Min(pRect1->right, pRect2->right) - Module1.Max(pRect1->left, pRect2->left);
			// Rectangles that share only an edge have zero overlap, so both percentages are 0 but
			// the result is still 1.
			if (num2 == 0 || num == 0)
			{
				*pcnt1 = 0;
				*pcnt2 = 0;
				num4 = 1;
			}
			else
			{
				int num3 = Module1.abs(num2 * num);
				int num5 = (pRect1->right - pRect1->left) * (pRect1->bottom - pRect1->top);
				int num6 = (pRect2->right - pRect2->left) * (pRect2->bottom - pRect2->top);
				if (num5 == 0 || num6 == 0)
				{
					*pcnt1 = 0;
					*pcnt2 = 0;
					num4 = 1;
				}
				else
				{
					*pcnt1 = num3 * 100 / num5;
					*pcnt2 = num3 * 100 / num6;
					num4 = 1;
				}
			}
		}
		return num4;
	}

	internal unsafe static int MatchesWithWildcard(byte* str_a, byte* str_b)
	{
		int result;
		// Strings of different length never match, even with wildcards.
		if (Module1.strlen((sbyte*)str_a) != Module1.strlen((sbyte*)str_b))
		{
			result = 0;
		}
		else
		{
			for (int i = 0; i < (int)Module1.strlen((sbyte*)str_a); i++)
			{
				// Byte 129 in either string matches any byte at that position.
				if (str_a[i] != str_b[i] && str_a[i] != 129 && str_b[i] != 129)
				{
					result = 0;
					return result;
				}
			}
			result = 1;
		}
		return result;
	}

	internal unsafe static void FillWildcards(void* hBarcode, ushort index, byte* str_a, byte* str_b)
	{
		// Only str_a's length is walked, so str_b must be at least that long.
		for (int i = 0; i < (int)Module1.strlen((sbyte*)str_a); i++)
		{
			if (str_a[i] == 129 && str_b[i] != 129)
			{
				str_a[i] = str_b[i];
			}
		}
	}

	internal unsafe static int _st_check_trial_license(void* hBarcode)
	{
		int result = 0;
		return result;
	}

	internal unsafe static void _st_normaliseRect(void* hBarcode, BARCODE_RECT* rect)
	{
		tagST_BARCODE_STATE* ptr = (tagST_BARCODE_STATE*)hBarcode;
		// _st_rowMap gets the x edge together with each y edge, so left goes with top and right
		// with bottom.
		rect->top = (int)Module1._st_rowMap(hBarcode, (uint)rect->left, (uint)rect->top);
		rect->bottom = (int)Module1._st_rowMap(hBarcode, (uint)rect->right, (uint)rect->bottom);
		if (ptr->SysBoundX != 0)
		{
			int left = rect->left;
			// Mirrors across SysBoundX and swaps the sides so left stays smaller. Example:
			// SysBoundX 100, left 10, right 30 gives left 70, right 90.
			rect->left = ptr->SysBoundX - rect->right;
			rect->right = ptr->SysBoundX - left;
		}
		// The rotation runs on the already mirrored coordinates: the old left becomes top and the
		// old right becomes bottom, while top and bottom are taken from ppic_h.
		if (ptr->rotate_90 == 10)
		{
			int left = rect->left;
			rect->left = ptr->ppic_h - rect->bottom;
			int top = rect->top;
			rect->top = left;
			left = rect->right;
			rect->right = ptr->ppic_h - top;
			rect->bottom = left;
		}
	}

	internal unsafe static ushort _STAssessPhotoMetric(void* hBarcode, tagBITMAP* pBitmap, ushort bOneIsBlack)
	{
		ushort result;
		// Only 1-bit bitmaps are assessed; deeper ones return the caller's flag unchanged.
		if (pBitmap->bmBitsPixel > 1)
		{
			result = bOneIsBlack;
		}
		else
		{
			byte* ptr2 = (byte*)pBitmap->bmBits;
			uint num = (uint)(pBitmap->bmHeight * pBitmap->bmWidthBytes);
			uint num2 = 0u;
			uint num3 = 0u;
			for (uint i = 0u; i < num; i++)
			{
				// Only bytes that are all 1s or all 0s are counted; mixed bytes count toward
				// neither share.
				if (*ptr2 == 255)
				{
					num3 += 1u;
				}
				else if (*ptr2 == 0)
				{
					num2 += 1u;
				}
				ptr2++;
			}
			uint num6 = num2 * 100u / num;
			uint num7 = num3 * 100u / num;
			// More than 70% zero bytes gives 0. Example: 750 of 1000 bytes zero is 75%, so the
			// result is 0 whatever the flag says.
			if (num6 > 70u)
			{
				result = 0;
			}
			else if (num7 > 70u)
			{
				result = 1;
			}
			else
			{
				// With no clear majority, the low bit of the caller's flag decides.
				result = Convert.ToUInt16((uint)bOneIsBlack & 1u);
			}
		}
		return result;
	}

	internal unsafe static void _STFixPhotoMetric(void* hBarcode, tagBITMAP* pBitmap)
	{
		if (pBitmap->bmBitsPixel > 1)
		{
			return;
		}
		byte* ptr = (byte*)pBitmap->bmBits;
		uint num = (uint)(pBitmap->bmHeight * pBitmap->bmWidthBytes);
		// Every byte of the buffer is inverted in place, including any row padding beyond bmWidth.
		for (uint i = 0u; i < num; i++)
		{
			*ptr = (byte)~*ptr;
			ptr++;
		}
	}

	internal unsafe static void FreeColumns(tagpdf417Column* pColumnData, int n)
	{
		for (int i = 0; i < n; i++)
		{
			// Columns with clustersUsed 0 never received a buffer from AddClusterEntry, so only
			// used ones are freed.
			if (pColumnData[i].clustersUsed != 0)
			{
				Module1.free(pColumnData[i].data);
			}
		}
		Module1.free(pColumnData);
	}

	internal unsafe static int AddClusterEntry(void* hBarcode, tagpdf417Barcode* pdf, tagpdf417Column* pColumnData, int nColumn, int value, int K, int row, int pos)
	{
		int result;
		if (value < 0)
		{
			// Negative values are skipped without error.
			result = 0;
		}
		else
		{
			// Buffers grow 10 entries at a time, each 28 bytes. Example: the first entry allocates
			// 280 bytes; the eleventh, with 10 used and 10 allocated, grows it to 560 bytes.
			int num = 10;
			if (pColumnData[nColumn].clustersUsed == 0)
			{
				pColumnData[nColumn].clustersUsed = 1;
				pColumnData[nColumn].clustersAlloc = num;
				pColumnData[nColumn].data = Module1.malloc((uint)(pColumnData[nColumn].clustersAlloc * 28));
			}
			else if (pColumnData[nColumn].clustersUsed >= pColumnData[nColumn].clustersAlloc)
			{
				pColumnData[nColumn].clustersUsed++;
				pColumnData[nColumn].data = Module1.myRealloc(pColumnData[nColumn].data, (uint)(pColumnData[nColumn].clustersAlloc * 28), (uint)((pColumnData[nColumn].clustersAlloc + num) * 28));
				pColumnData[nColumn].clustersAlloc += num;
			}
			else
			{
				pColumnData[nColumn].clustersUsed++;
			}
			if (pColumnData[nColumn].data == null)
			{
				result = -1;
			}
			else
			{
				tagpdf417Cluster* ptr = (tagpdf417Cluster*)pColumnData[nColumn].data + (pColumnData[nColumn].clustersUsed - 1);
				ptr->pos = (int)Module1._st_rowMap(hBarcode, (uint)pos, (uint)row);
				// -1 marks that no column has been assigned to the entry yet.
				ptr->col = -1;
				ptr->value = value;
				ptr->K = K;
				// patt keeps the raw pos, while pos holds the _st_rowMap result.
				ptr->patt = pos;
				ptr->rows = pdf->rows;
				result = 0;
			}
		}
		return result;
	}

	internal unsafe static void SumColumnRuns(void* hBarcode, tagpdf417Barcode* pdf, tagpdf417Column* pColumnData, int nColumn, ushort* runs, int index, int micro)
	{
		// Width is set only once per column, from the first call that reaches it.
		if (pColumnData[nColumn].width != 0)
		{
			return;
		}
		int num = 0;
		// Sums 8 run lengths, or 6 when micro is nonzero, starting at runs[index].
		int num2 = 8;
		if (micro != 0)
		{
			num2 = 6;
		}
		for (int i = 0; i < num2; i++)
		{
			num += (int)runs[index + i];
		}
		pColumnData[nColumn].width = num;
	}

	internal unsafe static int SmoothUnknownCodewords(void* hBarcode, tagpdf417Barcode* pdf, int* data, int* data_count, int count, int unknown_count, int limit)
	{
		int result;
		int* ptr;
		// The working copy covers width × col_count ints, so count must not exceed that.
		if ((ptr = (int*)Module1.malloc((uint)(pdf->width * 4 * pdf->col_count))) == null)
		{
			result = -1;
		}
		else
		{
			Module1.memcpy(ptr, data, (uint)(pdf->width * 4 * pdf->col_count));
			for (int i = 0; i < count; i++)
			{
				// A codeword seen only once is dropped when the cell one row above or below
				// (col_count away) is unknown. Marks go into the copy so that new -1s in this pass
				// do not spread to further cells.
				if (data[i] >= 0 && data_count[i] == 1 && ((i >= pdf->col_count && data[i - pdf->col_count] == -1) || (i < count - pdf->col_count && data[i + pdf->col_count] == -1)))
				{
					ptr[i] = -1;
				}
			}
			Module1.memcpy(data, ptr, (uint)(pdf->width * 4 * pdf->col_count));
			Module1.free(ptr);
			// The passed unknown_count is ignored; the result is recounted from the smoothed data.
			unknown_count = 0;
			for (int i = 0; i < count; i++)
			{
				if (data[i] == -1)
				{
					unknown_count++;
				}
			}
			result = unknown_count;
		}
		return result;
	}

	internal unsafe static void CopyFraction(tagFraction* a, tagFraction* b)
	{
		a->n = b->n;
		a->d = b->d;
	}

	internal unsafe static void MultiplyFraction(tagFraction* a, tagFraction* b)
	{
		a->n *= b->n;
		a->d *= b->d;
		// Numerator and denominator are reduced on their own; the fraction is not brought to
		// lowest terms.
		Module1.ReduceModulo929(a);
	}

	internal unsafe static void DivideFraction(tagFraction* a, tagFraction* b)
	{
		a->n *= b->d;
		a->d *= b->n;
		Module1.ReduceModulo929(a);
	}

	internal unsafe static void SubtractScaledFraction(tagFraction* a, tagFraction* b, tagFraction* c)
	{
		// Computes a − b·c over the common denominator a.d·b.d·c.d.
		a->n = a->n * b->d * c->d - b->n * a->d * c->n;
		a->d = a->d * b->d * c->d;
		Module1.ReduceModulo929(a);
	}

	internal unsafe static void AddFraction(tagFraction* a, tagFraction* b)
	{
		a->n = a->n * b->d + b->n * a->d;
		a->d *= b->d;
		Module1.ReduceModulo929(a);
	}

	internal unsafe static void SetFraction(tagFraction* a, int t, int b)
	{
		a->n = t;
		a->d = b;
	}

	internal unsafe static void ReduceModulo929(tagFraction* a)
	{
		// C#'s % keeps the sign of the dividend, so a negative numerator from subtraction stays
		// negative.
		a->n %= 929;
		a->d %= 929;
	}

	internal unsafe static int ValidateCoefficients(int* data, int count, int s)
	{
		int result;
		for (int i = 0; i < count; i++)
		{
			// Any unknown (negative) codeword fails the check at once.
			if (data[i] < 0)
			{
				result = -1;
				return result;
			}
		}
		int num2 = 1;
		// For each i from 1 to s, evaluates the codeword polynomial at 3^i mod 929; any nonzero
		// result fails.
		for (int i = 1; i <= s; i++)
		{
			int num = 0;
			num2 *= 3;
			num2 %= 929;
			int num3 = 1;
			for (int j = 0; j < count; j++)
			{
				num += data[j] * num3;
				num %= 929;
				// Subtracting 929 keeps num negative and bounded; the final % test still sees zero
				// when the sum is a multiple of 929. Example: a single codeword 5 gives -924,
				// which is nonzero, so the result is -1.
				num -= 929;
				num3 *= num2;
				num3 %= 929;
			}
			if (num % 929 != 0)
			{
				result = -1;
				return result;
			}
		}
		result = 0;
		return result;
	}

	internal static int ComputeRowIndex(int value, int K)
	{
		// Example: value 65 and K 6 give 2×3 + 2 = 8.
		int num = value / 30;
		num *= 3;
		num += K / 3;
		return num;
	}

	internal unsafe static int GetRowIndicatorValue(tagpdf417Barcode* pdf)
	{
		int result;
		// Fixed lookup by mode and width; any pair not listed falls through to -1.
		if (pdf->mode == 1)
		{
			switch (pdf->width)
			{
			case 11:
			case 14:
			case 17:
				result = 7;
				return result;
			case 20:
			case 24:
			case 28:
				result = 8;
				return result;
			}
		}
		else if (pdf->mode == 2)
		{
			switch (pdf->width)
			{
			case 8:
				result = 8;
				return result;
			case 11:
			case 14:
				result = 9;
				return result;
			case 17:
				result = 10;
				return result;
			case 20:
				result = 11;
				return result;
			case 23:
				result = 13;
				return result;
			case 26:
				result = 15;
				return result;
			}
		}
		else if (pdf->mode == 3)
		{
			switch (pdf->width)
			{
			// For widths 6 to 44 in modes 3 and 4, the result is width + 6.
			case 6:
				result = 12;
				return result;
			case 8:
				result = 14;
				return result;
			case 10:
				result = 16;
				return result;
			case 12:
				result = 18;
				return result;
			case 15:
				result = 21;
				return result;
			case 20:
				result = 26;
				return result;
			case 26:
				result = 32;
				return result;
			case 32:
				result = 38;
				return result;
			case 38:
				result = 44;
				return result;
			case 44:
				result = 50;
				return result;
			}
		}
		else if (pdf->mode == 4)
		{
			switch (pdf->width)
			{
			case 3:
				result = 4;
				return result;
			case 4:
				result = 8;
				return result;
			case 6:
				result = 12;
				return result;
			case 8:
				result = 14;
				return result;
			case 10:
				result = 16;
				return result;
			case 12:
				result = 18;
				return result;
			case 15:
				result = 21;
				return result;
			case 20:
				result = 26;
				return result;
			case 26:
				result = 32;
				return result;
			case 32:
				result = 38;
				return result;
			case 38:
				result = 44;
				return result;
			case 44:
				result = 50;
				return result;
			}
		}
		result = -1;
		return result;
	}

	internal static int IsValueInRange(int x, int l, int h)
	{
		int result;
		// Negative x, an unknown value, counts as in range.
		if (x < 0)
		{
			result = 1;
		}
		else
		{
			bool flag = h > l;
			int num;
			if (flag)
			{
				num = ((x >= l && x <= h) ? 1 : 0);
			}
			else
			{
				// When h is not above l, the range wraps and only values strictly between h and l
				// fail. Example: l 900, h 10 accepts 5 and 10 but rejects 500. With h equal to l,
				// every value passes.
				flag = (x > h && x < l);
				if (flag)
				{
					num = 0;
				}
				else
				{
					num = 1;
				}
			}
			result = num;
		}
		return result;
	}

	internal unsafe static int _st_pdf417_cluster(int K, int* s)
	{
		int result;
		// Only the clusters K = 0, 3 and 6 are decoded; any other K returns -1.
		switch (K)
		{
		case 0:
			result = Module1.Pdf417Cluster0Codeword(s);
			break;
		case 3:
			result = Module1.Pdf417Cluster3Codeword(s);
			break;
		case 6:
			result = Module1.Pdf417Cluster6Codeword(s);
			break;
		default:
			result = -1;
			break;
		}
		return result;
	}
}
