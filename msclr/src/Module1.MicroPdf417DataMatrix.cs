internal partial class Module1
{
    /// <summary>
    /// Looks up the six values s[0..5] in a fixed nested table and returns the code stored at the
    /// matching leaf, from 1 to 52. Only sequences with s[0] equal to 1 and each later value from 1
    /// to 4 can match; any other sequence falls through to -1. Exactly six ints are read, so s must
    /// point at six or more. Example: 1,1,1,1,2,4 returns 45, and 1,4,2,1,1,1 returns 9.
    /// </summary>
    internal unsafe static int _st_micropdf417_cluster_c(int* s)
    {
int clust;
if ((*s) == (1))
{
if ((*(s+1)) == (1))
{
if ((*(s+2)) == (1))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (4))
{
clust = (45);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (3))
{
clust = (44);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (4))
{
clust = (46);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (3))
{
clust = (43);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (2))
{
clust = (42);
return clust;
}
}
}
if ((*(s+3)) == (3))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (2))
{
clust = (41);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (1))
{
clust = (40);
return clust;
}
}
}
if ((*(s+3)) == (4))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (39);
return clust;
}
}
}
}
if ((*(s+2)) == (2))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (4))
{
clust = (47);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (2))
{
clust = (51);
return clust;
}
}
if ((*(s+4)) == (4))
{
if ((*(s+5)) == (1))
{
clust = (52);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (3))
{
clust = (35);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (2))
{
clust = (36);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (1))
{
clust = (1);
return clust;
}
}
}
if ((*(s+3)) == (3))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (2))
{
clust = (37);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (38);
return clust;
}
}
}
if ((*(s+3)) == (4))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (25);
return clust;
}
}
}
}
if ((*(s+2)) == (3))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (3))
{
clust = (34);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (2))
{
clust = (29);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (2))
{
clust = (28);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (27);
return clust;
}
}
}
if ((*(s+3)) == (3))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (26);
return clust;
}
}
}
}
if ((*(s+2)) == (4))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (18);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (17);
return clust;
}
}
}
}
}
if ((*(s+1)) == (2))
{
if ((*(s+2)) == (1))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (4))
{
clust = (48);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (3))
{
clust = (49);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (2))
{
clust = (50);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (1))
{
clust = (2);
return clust;
}
}
}
if ((*(s+3)) == (3))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (23);
return clust;
}
}
}
if ((*(s+3)) == (4))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (24);
return clust;
}
}
}
}
if ((*(s+2)) == (2))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (3))
{
clust = (33);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (2))
{
clust = (30);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (1))
{
clust = (3);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (2))
{
clust = (21);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (22);
return clust;
}
}
}
if ((*(s+3)) == (3))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (13);
return clust;
}
}
}
}
if ((*(s+2)) == (3))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (2))
{
clust = (20);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (19);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (14);
return clust;
}
}
}
}
if ((*(s+2)) == (4))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (15);
return clust;
}
}
}
}
}
if ((*(s+1)) == (3))
{
if ((*(s+2)) == (1))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (3))
{
clust = (32);
return clust;
}
}
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (2))
{
clust = (31);
return clust;
}
}
if ((*(s+4)) == (3))
{
if ((*(s+5)) == (1))
{
clust = (4);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (5);
return clust;
}
}
}
if ((*(s+3)) == (3))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (12);
return clust;
}
}
}
}
if ((*(s+2)) == (2))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (6);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (11);
return clust;
}
}
}
}
if ((*(s+2)) == (3))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (10);
return clust;
}
}
}
}
}
if ((*(s+1)) == (4))
{
if ((*(s+2)) == (1))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (2))
{
if ((*(s+5)) == (1))
{
clust = (7);
return clust;
}
}
}
if ((*(s+3)) == (2))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (8);
return clust;
}
}
}
}
if ((*(s+2)) == (2))
{
if ((*(s+3)) == (1))
{
if ((*(s+4)) == (1))
{
if ((*(s+5)) == (1))
{
clust = (9);
return clust;
}
}
}
}
}
}
clust = -1;
return clust;
}

/// <summary>
/// Picks the four largest of the nine widths and returns a 9-bit mask in which position a of the
/// array sets bit 8-a. Because every comparison is a strict greater-than, ties go to the lower
/// index. Example: for widths {1,5,2,7,3,1,4,1,1} the ranking is index 3, then 1, then 6, then 4.
/// With alt zero, bits 5, 7 and 2 are set, giving 164. With alt nonzero, the fourth-largest index 4
/// replaces the third, giving 176.
/// </summary>
internal unsafe static int ComputeClusterPattern(int* width, int alt)
{
int ret = default(int);
int a;
int b = 0;
int index1 = -1;
int index2 = default(int);
int index3 = default(int);
int index4 = default(int);
int max;
// index1 holds the running maximum and index2 its position. Later passes skip positions already
// chosen, so each pass finds the next-largest width.
for (a=(0);a<(9);a++)
{
if ((*(width+a)) > (index1))
{
{
index1 = (*(width+a));
index2 = (a);
}
}
}

max = -1;
for (a=(0);a<(9);a++)
{
if ((a) == (index2))
{
continue;
}
if ((*(width+a)) > (max))
{
{
max = (*(width+a));
index3 = (a);
}
}
}

max = -1;
for (a=(0);a<(9);a++)
{
if ((a) == (index2))
{
continue;
}
if ((a) == (index3))
{
continue;
}
if ((*(width+a)) > (max))
{
{
max = (*(width+a));
index4 = (a);
}
}
}

max = -1;
for (a=(0);a<(9);a++)
{
if ((a) == (index2))
{
continue;
}
if ((a) == (index3))
{
continue;
}
if ((a) == (index4))
{
continue;
}
if ((*(width+a)) > (max))
{
{
max = (*(width+a));
ret = (a);
}
}
}

// alt chooses which three positions set bits: the first, second and fourth largest when nonzero,
// else the first, second and third largest. Shifting before each test leaves position 0 in the
// highest bit.
if (alt != 0)
{
	for (a=0;a<9;a++)
	{
		b <<= 1;
		if ((a == index2) || (a == index3) ||
					(a == ret))
			b |= 1;
	}
}
else
{
	for (a=0;a<9;a++)
	{
		b <<= 1;
		if ((a == index2) || (a == index3) ||
				(a == index4))
			b |= 1;
	}
}
return (b);
}

/// <summary>
/// Scans outward from one row pair: row with direction -1 fills bottomLine, then row+1 with
/// direction +1 fills topLine. Both calls share the same width and count outputs, so the second
/// call sees what the first left there.
/// </summary>
internal unsafe static void ScanBarcodeEdges(void* hBarcode, uint iPos, ushort* runs, uint row, int target_width, int tolerance, int nModules, int* width, int* count, int max_run, int* topLine, int* bottomLine)
{
ScanBarcodeEdge(hBarcode, iPos, runs, row, target_width, tolerance, -1, nModules, width, count,
		max_run, bottomLine);
ScanBarcodeEdge(hBarcode, iPos, runs, row + 1, target_width, tolerance, 1, nModules, width, count,
		max_run, topLine);
}

/// <summary>
/// Splits x into four bytes, with c the highest, and indexes four 256-entry sections of S. It
/// combines them as ((S0[c] + S1[d]) xor S2[e]) + S3[f], which is the Blowfish F function.
/// </summary>
internal unsafe static uint BlowfishRoundFunction(BLOWFISH_CTX* ctx, uint x)
{
uint a;
uint b;
ushort c;
ushort d;
ushort e;
ushort f;
f = (ushort)(x & 255);
x >>= 8;
e = (ushort)(x & 255);
x >>= 8;
d = (ushort)(x & 255);
x >>= 8;
c = (ushort)(x & 255);

a = (uint)(((ctx)->S[(c)]) + ((ctx)->S[256 + (d)]));
a ^= (uint)((ctx)->S[512 + (e)]);
a += (uint)((ctx)->S[768 + (f)]);
b =  a;
return (b);
}


/// <summary>
/// Encrypts one 64-bit block in place as the halves *xl and *xr, using 16 Feistel rounds keyed by
/// P[0..15] and then whitening with P[16] and P[17].
/// </summary>
internal unsafe static void Blowfish_Encrypt(BLOWFISH_CTX* ctx, uint* xl, uint* xr)
{
uint Xl;
uint Xr;
uint temp;
short i;
Xl = (uint)(*(xl));
Xr = (uint)(*(xr));
for (i=(0);i<(16);++i)
{
Xl = (uint)((Xl) ^ ((ctx)->P[i]));
Xr = (uint)((BlowfishRoundFunction(ctx, Xl) ^ (Xr)));
temp = (uint)(Xl);
Xl = (uint)(Xr);
Xr = (uint)(temp);
}
// Undoes the swap made by the last round before the final whitening, as the Feistel structure
// requires.
temp = (uint)(Xl);
Xl = (uint)(Xr);
Xr = (uint)(temp);
Xr = (uint)((Xr) ^ ((ctx)->P[16]));
Xl = (uint)((Xl) ^ ((ctx)->P[17]));
*(xl) = Xl;
*(xr) = Xr;
}

/// <summary>
/// Mirrors Blowfish_Encrypt with the P entries in reverse order: rounds use P[17] down to P[2],
/// then P[1] and P[0] whiten. Decrypting a block that this key encrypted restores both halves.
/// </summary>
internal unsafe static void Blowfish_Decrypt(BLOWFISH_CTX* ctx, uint* xl, uint* xr)
{
uint Xl;
uint Xr;
uint temp;
short i;
Xl = (uint)(*(xl));
Xr = (uint)(*(xr));
for (i=(17);i>(1);--i)
{
Xl = (uint)((Xl) ^ ((ctx)->P[i]));
Xr = (uint)((BlowfishRoundFunction(ctx, Xl) ^ (Xr)));
temp = (uint)(Xl);
Xl = (uint)(Xr);
Xr = (uint)(temp);
}
temp = (uint)(Xl);
Xl = (uint)(Xr);
Xr = (uint)(temp);
Xr = (uint)((Xr) ^ ((ctx)->P[1]));
Xl = (uint)((Xl) ^ ((ctx)->P[0]));
*(xl) = Xl;
*(xr) = Xr;
}

/// <summary>
/// Loads the index-th 8-byte block of a NUL-terminated string into two 32-bit halves and returns 0
/// once the block would start at or past the end of the string. Within each half, the first byte
/// lands in the lowest byte. Bytes beyond the length are treated as zero, so "ABCDE" at index 0
/// yields xr holding only 'E'.
/// </summary>
internal unsafe static int strtolong(byte* ptr, int index, int* xl, int* xr)
{
int length;
int a;
int b;
length = (int)(strlen((sbyte*)(ptr)));
// Converts the block number to a byte offset.
index *= 8;
if ((index) >= (length))
{
return (0);
}
b = 0;
for (a=((index+3));a>=(index);a--)
{
b <<= 8;
if ((a) < (length))
{
b = (int)((b) + (*(ptr+a)));
}
}
*(xl) = b;
b = 0;
for (a=((index+7));a>=(index+4);a--)
{
b <<= 8;
if ((a) < (length))
{
b = (int)((b) + (*(ptr+a)));
}
}
*(xr) = b;
return (1);
}


/// <summary>
/// Builds the runs for a row counted from the bottom of the image, at height - row - 1, into the
/// shared dmPtr buffer, and returns how many runs were found.
/// </summary>
internal unsafe static int ScanRowRuns(void* hBarcode, tagDataMatrixBarcode* dmbar, int row)
{
tagST_BARCODE_STATE* bcp = (tagST_BARCODE_STATE*)(hBarcode);
int count;
count = _st_make_runs(hBarcode, (bcp->nPitch), ((bcp->height) - (row) - (1)), ((dmbar->dmPtr)), (1));
return (count);
}

/// <summary>
/// Accepts the three corner points only if every pairwise distance is at least 20 pixels (squared
/// distance 400), the two sides that meet at point 2 have a length ratio near 1, 2, 3 or 4, and the
/// angle between them lies between about 45 and 135 degrees.
/// </summary>
internal unsafe static int IsValidCornerAngle(void* hBarcode, tagDataMatrixBarcode* dmbar)
{
int side1;
int side2;
double cosine;
int p12;
int p23;
int p34;
p12 = ((dmbar->x1) - (dmbar->x2)) * ((dmbar->x1) - (dmbar->x2)) +
			((dmbar->y1) - (dmbar->y2)) * ((dmbar->y1) - (dmbar->y2));
if ((p12) < (400))
{
return (0);
}
p23 = ((dmbar->x0) - (dmbar->x2)) * ((dmbar->x0) - (dmbar->x2)) +
			((dmbar->y0) - (dmbar->y2)) * ((dmbar->y0) - (dmbar->y2));
if ((p23) < (400))
{
return (0);
}
p34 = ((dmbar->x0) - (dmbar->x1)) * ((dmbar->x0) - (dmbar->x1)) +
			((dmbar->y0) - (dmbar->y1)) * ((dmbar->y0) - (dmbar->y1));
if ((p34) < (400))
{
return (0);
}
side1 = (int)(sqrt((double)(p12)));
side2 = (int)(sqrt((double)(p23)));
if (((side1) == (0)) || ((side2) == (0)))
{
return (0);
}
// Each ratio check allows a difference of up to a third of side1. Example: side1 = 60 and side2 =
// 31 passes, because |2*31 - 60| = 2 is at most 20.
if (((abs((side1) - (side2))) > (side1 / 3)) &&
			((abs((2 * side2) - (side1))) > (side1 / 3)) &&
			((abs((3 * side2) - (side1))) > (side1 / 3)) &&
			((abs((4 * side2) - (side1))) > (side1 / 3)))
{
return (0);
}
// Uses the law of cosines at point 2. Because side1 and side2 are truncated to ints, the result
// can drift past ±1, and that drift is rejected before acos. Example: corners (0,0), (40,0) and
// (0,40) give a cosine of 0 and an angle of 1.57.
cosine = (double)((p23) - (p34) + (p12)) /
			(double)(2 * (side1) * (side2));
if ((fabs((cosine))) > (1.0))
{
return (0);
}
{
double angle = acos((cosine));
if ((angle) < (0.78))
{
return (0);
}
if ((angle) > (2.36))
{
return (0);
}
}

return (1);
}

/// <summary>
/// Removes the shift from all four corners, then scales the corners, left, right and the module
/// width by 2 when modules average under 4 pixels, else by 1. Once the factor is 2, later calls
/// return early. Once it is 1, a repeat subtracts the zeroed shifts and multiplies by 1, so it
/// changes nothing.
/// </summary>
internal unsafe static void NormalizeCornerCoordinates(void* hBarcode, tagDataMatrixBarcode* dmbar)
{
if ((dmbar->iXorY) > (1))
{
return;
}
if ((dmbar->avgModWidth) < (4.0))
{
dmbar->iXorY = (int)(2);
}
else
{
dmbar->iXorY = (int)(1);
}

(dmbar->x0) -= (dmbar->xshift1);
(dmbar->y0) -= (dmbar->yshift1);
(dmbar->x1) -= (dmbar->xshift1);
(dmbar->y1) -= (dmbar->yshift1);
(dmbar->x2) -= (dmbar->xshift1);
(dmbar->y2) -= (dmbar->yshift1);
(dmbar->x3) -= (dmbar->xshift1);
(dmbar->y3) -= (dmbar->yshift1);
(dmbar->x0) *= (dmbar->iXorY);
(dmbar->y0) *= (dmbar->iXorY);
(dmbar->x1) *= (dmbar->iXorY);
(dmbar->y1) *= (dmbar->iXorY);
(dmbar->x2) *= (dmbar->iXorY);
(dmbar->y2) *= (dmbar->iXorY);
(dmbar->x3) *= (dmbar->iXorY);
(dmbar->y3) *= (dmbar->iXorY);
(dmbar->left) *= (dmbar->iXorY);
(dmbar->right) *= (dmbar->iXorY);
(dmbar->avgModWidth) *= (dmbar->iXorY);
(dmbar->xshift1) = (int)(0);
(dmbar->yshift1) = (int)(0);
}

internal unsafe static void ReservedPlaceholderStep(void* hBarcode, tagDataMatrixBarcode* dmbar)
{
}

/// <summary>
/// Splits a two-byte value v into three base-40 digits with v - 1 = c0*1600 + c1*40 + c2. Example:
/// bytes 0x10 and 0x00 give v = 4096, and 4095 yields 2, 22, 15. Each digit falls within 0..39 only
/// for v from 1 to 64000.
/// </summary>
internal unsafe static void DecodeBase40Triple(void* hBarcode, tagDataMatrixBarcode* dmbar, byte* data, int* c)
{
int oval;
int k;
int l;
k = (*data);
l = (int)(*(data+1));
oval = (int)(((k) * (256)) + (l));
*(c+2) = (int)((oval - 1) % (40));
oval -= (int)(((*(c+2))) + (1));
oval /= (40);
*(c+1) = (int)(oval % (40));
oval -= (*(c+1));
*(c+0) = (int)(oval / (40));
}

/// <summary>
/// Splits three bytes, most significant bit first, into four 6-bit values. Example: FF 00 3F gives
/// 63, 48, 0, 63.
/// </summary>
internal unsafe static void UnpackSixBitGroups(void* hBarcode, tagDataMatrixBarcode* dmbar, byte* data, int* c)
{
*(c+0) = (int)((*data) >> (2));
*(c+1) = (int)((((((*data) & (0x3))) << (4))) | (((*(data+1)) >> (4))));
*(c+2) = (int)((((((*(data+1)) & (0xf))) << (2))) | (((*(data+2)) >> (6))));
*(c+3) = (int)((*(data+2)) & (0x3f));
}

/// <summary>
/// Subtracts a position-dependent mask ((pos*149) mod 255) + 1 and wraps negative results by adding
/// 256. Example: pos 1 gives mask 150, and a val of 100 becomes 206.
/// </summary>
internal static int UnrandomizeCodeword(int val, int pos)
{
int ret;
int mask;
mask = (((pos) * (149)) % (255)) + (1);
val -= (mask);
if ((val) >= (0))
{
ret = (val);
}
else
{
ret = (int)((val) + (256));
}
return (ret);
}

/// <summary>
/// Probes four row offsets above and four below iRow. The offsets run from ixs-4 to ixs-1, where
/// ixs is len clamped to the range 4..14. It returns 1 only when a pattern is found on exactly one
/// side. Example: len 10 probes offsets 6 to 9.
/// </summary>
internal unsafe static int HasNearbyPattern(void* hBarcode, tagDataMatrixBarcode* dmbar, uint iRow,
		int iPos, int len)
{
int ret;
int ixs;
int iFound;
int done;
int k;
ixs = (14);
if ((len) < (14))
{
{
ixs = (len);
if ((ixs) < (4))
{
ixs = (int)(4);
}
}
}

iFound = (int)(0);
for (k=((ixs-4));k<(ixs);k++)
{
if ((HasPatternAt(hBarcode, dmbar, iPos, (int)(iRow) - k)) != 0)
{
{
iFound = (int)(1);
break;
}
}
}

done = (int)(0);
for (k=((ixs-4));k<(ixs);k++)
{
if ((HasPatternAt(hBarcode, dmbar, iPos, (int)(iRow) + k)) != 0)
{
{
done = (int)(1);
break;
}
}
}

if (((done) != 0) && ((iFound) != 0))
{
ret = (int)(0);
}
else
{
if (((done) != 0) || ((iFound) != 0))
{
ret = (int)(1);
}
else
{
ret = (int)(0);
}
}

return (ret);
}

/// <summary>
/// Returns 0 for module counts that are even and between 8 and 26, or multiples of 4 between 32 and
/// 144, and -1 for everything else. Example: 28 and 30 are rejected, while 36 is accepted.
/// </summary>
internal unsafe static int ValidateModuleCount(void* hBarcode, int nModules)
{
int ret;
if (((nModules) < (8)) || ((nModules) > (144)))
{
ret = (int)(-1);
}
else
{
if (((nModules) % (2)) != (0))
{
ret = (int)(-1);
}
else
{
if ((((nModules) > (26))) && ((((nModules) < (32)) || (((nModules) % (4)) != (0)))))
{
ret = (int)(-1);
}
else
{
ret = (int)(0);
}
}
}
return (ret);
}

/// <summary>
/// Only dmPtr is allocated here. The other buffers start at zero, so FreeBarcodeBuffers frees them
/// only if they were later set. Setting iXorY to 1 lets NormalizeCornerCoordinates run.
/// </summary>
internal unsafe static void InitializeDmBarcode(void* hBarcode, tagDataMatrixBarcode* dmbar)
{
dmbar->dmNew = (int)(0);
dmbar->pixelNew = (int)(0);
dmbar->dmPtr = _st_allocRuns(hBarcode);
dmbar->pixelData = (int)(0);
dmbar->iFinderRow = (int)(0);
dmbar->iFinderColumn = (int)(0);
dmbar->iXorY = (int)(1);
dmbar->bFixup = (int)(0);
dmbar->iSectionsFound = (int)(0);
dmbar->iModuleWidth = (int)(-1);
dmbar->iRoughShift = (int)(0);
dmbar->avgModWidth = (double)(1);
dmbar->bRightBlackTest = (sbyte)(0);
}

/// <summary>
/// Must be paired with InitializeDmBarcode, because dmPtr is freed without checking it.
/// </summary>
internal unsafe static void FreeBarcodeBuffers(tagDataMatrixBarcode* dmbar)
{
free((dmbar->dmPtr));
if (((dmbar->pixelData)) != (0))
{
free((dmbar->pixelData));
}

if (((dmbar->dmNew)) != (0))
{
free((dmbar->dmNew));
}

if (((dmbar->pixelNew)) != (0))
{
free((dmbar->pixelNew));
}
}

/// <summary>
/// Multiplies in GF(256) by adding exponents mod 255. Zero has no exponent, so a zero operand
/// yields 0. Example: 2 * 4 gives exponents 1 + 2 = 3 and the result 8.
/// </summary>
internal unsafe static int GaloisMultiply(tagDMEC* dmec, int p1, int p2)
{
int ret;
int oval;
if (((p1) == (0)) || ((p2) == (0)))
{
return (0);
}
oval = (int)(((dmec->invLogTable[p1]) + (dmec->invLogTable[p2])));
if ((oval) > (254))
{
{
oval = (int)((oval) - (255));
}
}

ret = (int)(dmec->logTable[oval]);
return (ret);
}

/// <summary>
/// Divides by subtracting exponents and wrapping them into 0..254. A zero divisor or a zero
/// dividend both return 0.
/// </summary>
internal unsafe static int GaloisDivide(tagDMEC* dmec, int p1, int p2)
{
int ret;
int oval;
if ((p2) == (0))
{
return (0);
}
if ((p1) == (0))
{
return (0);
}
oval = (int)(((dmec->invLogTable[p1]) - (dmec->invLogTable[p2])));
if ((oval) < (0))
{
{
oval = (int)((oval) + (255));
}
}

if ((oval) > (254))
{
{
oval = (int)((oval) - (255));
}
}

ret = (int)(dmec->logTable[oval]);
return (ret);
}

/// <summary>
/// Fills logTable[i] with 2^i for i from 0 to 254, reducing by GEN + 256 whenever the value
/// overflows a byte. invLogTable maps each value back to its exponent, and entry 0 stays 0.
/// Example: the step after 128 gives 256 xor (GEN + 256) = GEN.
/// </summary>
internal unsafe static void InitGaloisTables(tagDMEC* dmec, int GEN)
{
int i;
int b;
for (i=(0);i<(256);i++)
{
dmec->invLogTable[i] = (int)(0);
}

b = (int)(1);
for (i=(0);i<(255);i++)
{
dmec->logTable[i] = (int)(b);
dmec->invLogTable[b] = (int)(i);
b <<= 1;
if ((b) > (255))
{
{
b = (int)((b) ^ ((GEN) + (256)));
}
}

}
}

/// <summary>
/// Reads size symbols from sym at stride isize starting at offset v, which picks one interleaved
/// block. It then computes 2*rssize syndromes in b. Syndrome j is the xor over k of sym[k] *
/// 2^((size-k)*(j+1)).
/// </summary>
internal unsafe static void ComputeErrorSyndromes(tagDMEC* dmec, byte* sym, int size, int rssize,
		int isize, int v)
{
int c1;
int k;
int ccc;
int cc1;
for (c1=(0);c1<(size);c1++)
{
int oval;
if ((*(sym+(v+c1*isize))) == (0))
{
// The value 255 marks a zero symbol, which is skipped in every sum because it has no exponent.
oval = (int)(255);
}
else
{
oval = (int)(dmec->invLogTable[*(sym+(v+c1*isize))]);
}

if ((oval) != (255))
{
oval += (int)((size) - (c1));
if ((oval) > (254))
{
{
oval = (int)((oval) - (255));
}
}
}

*(dmec->c1f+(c1)) = (int)(oval);
}

for (c1=(0);c1<(rssize*2);c1++)
{
*(dmec->b+(c1)) = (int)(0);
for (k=(0);k<(size);k++)
{
if (*(dmec->c1f+(k)) != (255))
{
{
*(dmec->b+(c1)) = (int)((*(dmec->b+(c1))) ^ (dmec->logTable[*(dmec->c1f+(k))]));
ccc = (int)((*(dmec->c1f+(k))) + ((size) - (k)));
if ((ccc) > (254))
{
{
ccc = (int)((ccc) - (255));
}
}

*(dmec->c1f+(k)) = (int)(ccc);
}
}
}
}

// Copies the syndromes into gg, whose rows are 37 ints apart. Row r gets b[r..r+rssize], giving
// rssize rows of rssize + 1 entries, so rssize must stay below 37.
for (ccc=(0),cc1=(0);(cc1)<((rssize)*(37));cc1+=(37))
{
for (k=(0);k<=rssize;k++)
{
*(dmec->gg+((cc1)+(k))) = (int)(*(dmec->b+((ccc)+(k))));
}
ccc++;
}
}

/// <summary>
/// Runs forward elimination over GF(256) on the first size rows of gg, each with size + 1 columns,
/// and returns the number of pivot rows found, which is the rank. Subtraction is xor.
/// </summary>
internal unsafe static int GaussianEliminate(tagDMEC* dmec, int size)
{
int c1 = 0;
int c2;
int c3;
int s = default(int);
int done;

for (;s<(size);s++,c1++)
{
// A zero pivot is replaced by swapping in the next row that is nonzero in column s.
if ((*(dmec->gg+((s)+(c1)*(37)))) == (0))
{
{
for (c2=(c1+1);c2<(size);c2++)
{
if ((*(dmec->gg+((s)+(c2)*(37)))) != (0))
{
{
for (c3=(s);c3<=(size);c3++)
{
done = (int)(*(dmec->gg+((c3)+(c2)*(37))));
*(dmec->gg+((c3)+(c2)*(37))) = (int)(*(dmec->gg+((c3)+(c1)*(37))));
*(dmec->gg+((c3)+(c1)*(37))) = (int)(done);
}
break;
}
}
}
// If no row can supply a pivot, column s is skipped. Decrementing c1 cancels the loop's increment,
// so the same row is tried on the next column.
if ((c2) == (size))
{
{
c1--;
continue;
}
}
}
}

for (c2=(c1+1);c2<(size);c2++)
{
if ((*(dmec->gg+((s)+(c2)*(37)))) != (0))
{
{
// Scales the pivot row by gg[c2][s] / gg[c1][s] and xors it into row c2, which clears row c2 below
// the pivot.
done = (int)(GaloisDivide(dmec, *(dmec->gg+((s)+(c2)*(37))), *(dmec->gg+((s)+(c1)*(37)))));
*(dmec->gg+((s)+(c2)*(37))) = (int)(0);
for (c3=(s+1);c3<=(size);c3++)
{
*(dmec->gg+((c3)+(c2)*(37))) = (int)((*(dmec->gg+((c3)+(c2)*(37)))) ^ (GaloisMultiply(dmec, done, *(dmec->gg+((c3)+(c1)*(37))))));
}
}
}
}
}
return (c1);
}

}
