// Stand-in: the engine's decoders (ScanRow, bcd, DecodeCode25, azo, azp, ScanBarcodeEdge,
// HasPatternAt, bmb, Pdf417Cluster0Codeword, Pdf417Cluster6Codeword, datamatrix,
// datamatrixFromCorners) are not part of these files. Each member here is a plain stand-in that
// lets the calling code run: it finds nothing, changes nothing and reports no match.
internal unsafe partial class Module1
{
    // Scans one row for linear barcodes: nothing found.
    internal static int ScanRow(void* hBarcode, int nRow, ushort* scan_direction) => 0;

    // Picks the best of the read results: none picked.
    internal static int bcd(void* hBarcode, int pass) => 0;

    // Code 2 of 5 read from the runs at index: no barcode.
    internal static int DecodeCode25(void* hBarcode, uint iRow, uint iPos, ushort* runs, uint index,
        uint length, uint quiet_size, ushort interleaved, int bar_count) => 0;

    // UPC/EAN character from the runs at index, on odd and on even rows: no character.
    internal static int azo(void* hBarcode, ushort* runs, uint iRow, uint index, float iModuleSize, uint length,
        int* upc_table, int* even_ch, int* odd_ch) => -1;

    internal static int azp(void* hBarcode, ushort* runs, uint iRow, uint index, float iModuleSize, uint length,
        int* upc_table, int* even_ch, int* odd_ch) => -1;

    // Follows a PDF417 column up or down from row: no line found.
    internal static void ScanBarcodeEdge(void* hBarcode, uint iPos, ushort* runs, uint row, int target_width,
        int tolerance, int dir, int nModules, int* width, int* count, int max_run, int* line)
    {
    }

    // DataMatrix finder pattern at (iPos, row): none.
    internal static int HasPatternAt(void* hBarcode, tagDataMatrixBarcode* dmbar, int iPos, int row) => 0;

    // Merges the next stored QR Code symbols: nothing left to merge.
    internal static int bmb(void* hBarcode) => 0;

    // PDF417 codeword values of clusters 0 and 6: no codeword.
    internal static int Pdf417Cluster0Codeword(int* s) => -1;

    internal static int Pdf417Cluster6Codeword(int* s) => -1;

    // DataMatrix candidate found on a row, and a DataMatrix read from its four corners: nothing read.
    internal static void datamatrix(void* hBarcode, uint iRow, int position, int width, int count, int index)
    {
    }

    internal static void datamatrixFromCorners(void* hBarcode, tagSTPOINT* corners)
    {
    }
}
