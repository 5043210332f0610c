// The engine's structures, as the routines of Module1 use them: named fields where the code names
// them, and sizes where it reaches in by byte offset or copies a fixed number of bytes.
using System.Runtime.InteropServices;

// The session state. The code reaches most of it by byte offset (an int at 8, the result slots
// from 860 to 672616, the DataMatrix list at 3058860, the clock at 3058868 and so on), so a
// session takes SessionSize bytes; this struct names the fields the code names, between 16 and
// 860, with properties at offset 0, where CloneProperties looks.
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct tagST_BARCODE_STATE
{
    internal const int SessionSize = 3058900;
    private const int NamedFields = 16;

    [FieldOffset(0)] internal tagST_PROPERTIES* properties;
    [FieldOffset(NamedFields + 0)] internal rundata* runCache;
    [FieldOffset(NamedFields + 8)] internal barcodeResults* barcodeResultsHead;
    [FieldOffset(NamedFields + 16)] internal tagBITMAP* maskBitmap;
    // The image being read: 1 bit a pixel, nPitch bytes a row, height rows, a set bit black.
    [FieldOffset(NamedFields + 24)] internal byte* bits;
    [FieldOffset(NamedFields + 32)] internal double RowMap_m;
    [FieldOffset(NamedFields + 40)] internal uint gRowMapInverse;
    [FieldOffset(NamedFields + 44)] internal int RowMap_xres;
    [FieldOffset(NamedFields + 48)] internal int SysBoundX;
    [FieldOffset(NamedFields + 52)] internal int rotate_90;
    [FieldOffset(NamedFields + 56)] internal int ppic_h;
    [FieldOffset(NamedFields + 60)] internal int height;
    [FieldOffset(NamedFields + 64)] internal int nPitch;
    [FieldOffset(NamedFields + 68)] internal int m_iWidth;
    [FieldOffset(NamedFields + 72)] internal int m_iHeight;
    [FieldOffset(NamedFields + 76)] internal int m_bIsUtf8;
    [FieldOffset(NamedFields + 80)] internal int mScanType;
    [FieldOffset(NamedFields + 84)] internal int PDF417mode;
    [FieldOffset(NamedFields + 88)] internal int MicroPDFmode;
    [FieldOffset(NamedFields + 92)] internal int mBestFormatScore;
    [FieldOffset(NamedFields + 96)] internal int mBestFormatIndex;
    [FieldOffset(NamedFields + 100)] internal int mTableBarcodes;
    // Milliseconds a session may run (0: no limit); _STTimeout measures from the clock that
    // _st_init_results notes.
    [FieldOffset(NamedFields + 104)] internal int timeout;
    [FieldOffset(NamedFields + 108)] internal sbyte maskBitmapInitialized;
    [FieldOffset(NamedFields + 112)] internal taglinearSearch sl;
    [FieldOffset(NamedFields + 160)] internal taglinearSearch sr;
    [FieldOffset(NamedFields + 208)] internal frameFormatTable mFrameFormatTable;
}

internal struct frameFormat
{
    internal int bits;
    internal int errCorr;
}

internal unsafe struct frameFormatTable
{
    internal const int Count = 32;
    private fixed int entries[Count * 2];

    internal ref frameFormat this[int i]
    {
        get { fixed (int* p = entries) return ref ((frameFormat*)p)[i]; }
    }
}

// 440 bytes on the engine's side, with the next and previous copies at 432 and 436.
[StructLayout(LayoutKind.Sequential, Size = 440)]
internal unsafe struct tagST_PROPERTIES
{
    internal int disable_i2of5;
    internal int disable_trioptic39;
    internal int disable_upca;
    internal int disable_upce;
    internal int disable_ean8;
    internal int disable_ean13;
    internal int disable_pdf417;
    internal int disable_code93;
    internal int disable_code128;
    internal int disable_code11;
    internal int disable_databar;
    internal int disable_datamatrix;
    internal int disable_azteccode;
    internal int disable_qrcode;
    internal int disable_codablock;
    internal int disable_ean2;
    internal int disable_ean5;
    internal int disable_korean;
}

// The Windows BITMAP: bmHeight at 8, bmWidthBytes at 12 and bmBits at 20, as the code reads them.
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal unsafe struct tagBITMAP
{
    internal int bmType;
    internal int bmWidth;
    internal int bmHeight;
    internal int bmWidthBytes;
    internal ushort bmPlanes;
    internal ushort bmBitsPixel;
    internal void* bmBits;
}

internal struct BARCODE_RECT
{
    internal int left;
    internal int top;
    internal int right;
    internal int bottom;
}

internal struct tagSTPOINT
{
    internal int x;
    internal int y;
}

// 8716 bytes, the size AppendStateCopy allocates and copies.
[StructLayout(LayoutKind.Sequential, Size = 8716)]
internal unsafe struct tabqrCode
{
    internal fixed int x[4];
    internal fixed int y[4];
    internal fixed int tl[4];
    internal int size;
    internal int version;
    internal int Version;
    internal float VerExc;
    internal int Stride;
    internal int Distance;
    internal int GridMarker;
    internal float XMmm;
    internal float YMmm;
    internal float XTab;
    internal float YTab;
    internal float cellWidth;
    internal float cellHeight;
    internal int SingleSample;
    internal int maskingNumber;
    internal int eccLevel;
    internal int mirrored;
    internal int extendedECI;
    internal int Structured_Append_Count;
    internal int Structured_Append_Index;
    internal int Structured_Append_Parity;
    internal int data;
    internal int ecc_blocks;
    internal int blocks;
    internal int level0bc;
    internal int matrix;
    internal int next;
    internal int bh;
    // The data codewords; bufferLen is the next bit to read and bufferSize the bytes held.
    internal int bufferLen;
    internal int bufferSize;
    internal fixed byte buffer[4096];
    internal int outbufLen;
    internal int outbufSize;
    internal fixed sbyte outbuf[4096];
}

internal unsafe struct tagDataMatrixBarcode
{
    internal int x0, y0, x1, y1, x2, y2, x3, y3;
    internal int left;
    internal int right;
    internal int xshift1;
    internal int yshift1;
    internal int iXorY;
    internal double avgModWidth;
    internal ushort* dmPtr;
    internal int dmNew;
    internal int pixelNew;
    internal int pixelData;
    internal int iFinderRow;
    internal int iFinderColumn;
    internal int bFixup;
    internal int iSectionsFound;
    internal int iModuleWidth;
    internal int iRoughShift;
    internal sbyte bRightBlackTest;
}

// Reed-Solomon work space for DataMatrix: tables of GF(256), syndromes, and a 37-column matrix.
internal unsafe struct tagDMEC
{
    internal fixed int logTable[256];
    internal fixed int invLogTable[256];
    internal fixed int c1f[256];
    internal fixed int a[37];
    internal fixed int b[37 * 37];
    internal fixed int gg[37 * 37];
}

internal struct tagpdf417Barcode
{
    internal int mode;
    internal int width;
    internal int rows;
    internal int col_count;
}

internal unsafe struct tagpdf417Column
{
    internal int clustersUsed;
    internal int clustersAlloc;
    internal int width;
    internal void* data;
}

// One entry takes 28 bytes, as AddClusterEntry allocates them.
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct tagpdf417Cluster
{
    internal int pos;
    internal int col;
    internal int value;
    internal int K;
    internal int patt;
    internal int rows;
}

internal unsafe struct tagRSS14Barcode
{
    internal fixed int tabData[12];
    internal int l;
    internal int r;
    internal fixed sbyte type1[16];
}

internal unsafe struct tagRSSLimitedBarcode
{
    internal fixed int tabData[8];
    internal fixed sbyte type1[16];
}

internal unsafe struct tagRSSExpandedBarcode
{
    internal int a_Chars;
    internal int iRow;
    internal fixed int d[32];
    internal fixed int tabData2[32];
    internal fixed sbyte tabData3[128];
}

internal unsafe struct taglinearSearch
{
    internal sbyte* data_char;
    internal sbyte* data_char_bkup;
    internal int data_index;
    internal int data_index_bkup;
    internal sbyte allocate_data_char_from_heap;
    internal sbyte allocate_data_char_from_heap_bkup;
    internal int includeInDecoding;
}

internal struct tagFraction
{
    internal int n;
    internal int d;
}

internal unsafe struct BLOWFISH_CTX
{
    internal fixed uint P[18];
    internal fixed uint S[4 * 256];
}

internal unsafe struct UniquePtr
{
    internal sbyte* _Ptr;
}

// A cached row of runs; _st_runCacheAdd allocates 16 bytes for it.
internal unsafe struct rundata
{
    internal rundata* next;
    internal ushort* runs;
    internal int length;
    internal int row;
}

// Reached only through pointers and byte offsets.
[StructLayout(LayoutKind.Sequential, Size = 324)]
internal struct barcodeResults { }

// Next entry at offset 8.
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct barcode_alt_chars { }

// Row at 4, four corners (tagSTPOINT) at 52, next target at 84, a buffer at 88.
[StructLayout(LayoutKind.Sequential, Size = 96)]
internal struct datamatrixTarget { }

// Six ints; _st_target_area multiplies the spans of 0-1 and 4-5.
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct targetArea { }

// Reference count at offset 4.
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct XMLSTR { }

// The C library's FILE, only ever held by pointer.
internal struct _iobuf { }

namespace std
{
    internal struct _Container_base_aux { }
}
