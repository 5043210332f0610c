// Stand-in for Softek's barcode SDK (SoftekBarcodeLib2.BarcodeReader, its managed class), a
// commercial library that can't be had here. Only the members that BarcodeReader calls.
// ZXing.Net does the decoding. The Read* settings (-1 on, 0 off) choose the formats (ReadCode25 is
// interleaved 2 of 5), MinLength and MaxLength bound the value's length, MultipleRead (non-zero)
// finds more than one barcode, and ScanDirection's bits (1 left to right, 2 top to bottom, 4 right
// to left, 8 bottom to top) choose the directions tried: for each, the page is turned so that way
// reads left to right, and only barcodes that read left to right there are taken. The rectangle of
// a barcode bounds the points ZXing gives (for a linear barcode, the row where it was read).
// QuietZoneSize, LineJump, SkewTolerance, ColorThreshold and MedianFilter are only stored.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using ZXing;

namespace SoftekBarcodeLib2
{
    public class BarcodeReader
    {
        private static readonly int[] Directions = { 1, 2, 4, 8 };

        private readonly List<Found> found = new List<Found>();

        public int ReadCode128 { get; set; }
        public int ReadCode39 { get; set; }
        public int ReadCode25 { get; set; }
        public int ReadEAN13 { get; set; }
        public int ReadEAN8 { get; set; }
        public int ReadUPCA { get; set; }
        public int ReadUPCE { get; set; }
        public int ReadCodabar { get; set; }
        public int ReadPDF417 { get; set; }
        public int MultipleRead { get; set; }
        public int QuietZoneSize { get; set; }
        public int LineJump { get; set; }
        public int ScanDirection { get; set; } = 15;
        public int SkewTolerance { get; set; }
        public int ColorThreshold { get; set; }
        public int MinLength { get; set; }
        public int MaxLength { get; set; } = 999;
        public int MedianFilter { get; set; }

        /// <summary>Reads every page of the file; the number of barcodes found, or -1 when the file
        /// can't be read as an image.</summary>
        public int ScanBarCode(string file)
        {
            found.Clear();
            Image image;
            try
            {
                image = Image.FromFile(file);
            }
            catch (Exception)
            {
                return -1;
            }
            using (image)
            {
                int pages = image.GetFrameCount(FrameDimension.Page);
                for (int page = 1; page <= pages && !Done(); page++)
                {
                    image.SelectActiveFrame(FrameDimension.Page, page - 1);
                    using (Bitmap bitmap = new Bitmap(image))
                        Scan(bitmap, page);
                }
            }
            return found.Count;
        }

        public int ScanBarCodeFromBitmap(Bitmap bitmap)
        {
            found.Clear();
            using (Bitmap copy = new Bitmap(bitmap))
                Scan(copy, 1);
            return found.Count;
        }

        public string GetBarString(int index)
        {
            return found[index - 1].Text;
        }

        public string GetBarStringType(int index)
        {
            return found[index - 1].Type;
        }

        public int GetBarStringDirection(int index)
        {
            return found[index - 1].Direction;
        }

        public int GetBarStringPage(int index)
        {
            return found[index - 1].Page;
        }

        public Rectangle GetBarStringRect(int index)
        {
            return found[index - 1].Rect;
        }

        private bool Done()
        {
            return MultipleRead == 0 && found.Count > 0;
        }

        private void Scan(Bitmap page, int pageNumber)
        {
            Dictionary<BarcodeFormat, string> types = Types();
            if (types.Count == 0)
                return;
            ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
            reader.AutoRotate = false;
            reader.Options.TryHarder = true;
            reader.Options.PossibleFormats = types.Keys.ToList();
            if (ReadCode25 != 0 && MinLength <= Math.Min(MaxLength, 100))
                reader.Options.AllowedLengths = Enumerable.Range(MinLength, Math.Min(MaxLength, 100) - MinLength + 1).ToArray();
            int width = page.Width, height = page.Height;
            foreach (int direction in Directions)
            {
                if ((ScanDirection & direction) == 0 || Done())
                    continue;
                using (Bitmap turned = new Bitmap(page))
                {
                    turned.RotateFlip(Turn(direction));
                    Result[] results = MultipleRead != 0 ? reader.DecodeMultiple(turned) : Single(reader.Decode(turned));
                    foreach (Result result in results ?? new Result[0])
                    {
                        if (!ReadsLeftToRight(result) || result.Text.Length < MinLength || result.Text.Length > MaxLength)
                            continue;
                        PointF[] points = result.ResultPoints.Select(p => Back(direction, p.X, p.Y, width, height)).ToArray();
                        float left = points.Min(p => p.X), top = points.Min(p => p.Y);
                        Rectangle rect = new Rectangle((int)Math.Round(left), (int)Math.Round(top),
                            (int)Math.Round(points.Max(p => p.X) - left), (int)Math.Round(points.Max(p => p.Y) - top));
                        found.Add(new Found { Text = result.Text, Type = types[result.BarcodeFormat], Direction = direction, Page = pageNumber, Rect = rect });
                        if (Done())
                            break;
                    }
                }
            }
        }

        private static Result[] Single(Result result)
        {
            return result == null ? null : new[] { result };
        }

        private Dictionary<BarcodeFormat, string> Types()
        {
            Dictionary<BarcodeFormat, string> types = new Dictionary<BarcodeFormat, string>();
            if (ReadCode128 != 0) types[BarcodeFormat.CODE_128] = "CODE128";
            if (ReadCode39 != 0) types[BarcodeFormat.CODE_39] = "CODE39";
            if (ReadCode25 != 0) types[BarcodeFormat.ITF] = "CODE25";
            if (ReadEAN13 != 0) types[BarcodeFormat.EAN_13] = "EAN13";
            if (ReadEAN8 != 0) types[BarcodeFormat.EAN_8] = "EAN8";
            if (ReadUPCA != 0) types[BarcodeFormat.UPC_A] = "UPCA";
            if (ReadUPCE != 0) types[BarcodeFormat.UPC_E] = "UPCE";
            if (ReadCodabar != 0) types[BarcodeFormat.CODABAR] = "CODABAR";
            if (ReadPDF417 != 0) types[BarcodeFormat.PDF_417] = "PDF417";
            return types;
        }

        // The turn that makes a barcode read in the given direction read left to right.
        private static RotateFlipType Turn(int direction)
        {
            switch (direction)
            {
                case 2: return RotateFlipType.Rotate270FlipNone;
                case 4: return RotateFlipType.Rotate180FlipNone;
                case 8: return RotateFlipType.Rotate90FlipNone;
                default: return RotateFlipType.RotateNoneFlipNone;
            }
        }

        // A point of the turned page on the page as it was (width and height of the page as it was).
        private static PointF Back(int direction, float u, float v, int width, int height)
        {
            switch (direction)
            {
                case 2: return new PointF(width - 1 - v, u);
                case 4: return new PointF(width - 1 - u, height - 1 - v);
                case 8: return new PointF(v, height - 1 - u);
                default: return new PointF(u, v);
            }
        }

        // ZXing tells when it read the page turned (its points are then on the turned page); it gives
        // a linear barcode's start before its end, and PDF417's top left corner first and its top
        // right third.
        private static bool ReadsLeftToRight(Result result)
        {
            object orientation;
            if (result.ResultMetadata != null && result.ResultMetadata.TryGetValue(ResultMetadataType.ORIENTATION, out orientation)
                && Convert.ToInt32(orientation) != 0)
                return false;
            ResultPoint[] points = result.ResultPoints;
            if (points == null || points.Length < 2)
                return false;
            ResultPoint end = result.BarcodeFormat == BarcodeFormat.PDF_417 && points.Length > 2 ? points[2] : points[1];
            float dx = end.X - points[0].X, dy = end.Y - points[0].Y;
            return dx > 0 && dx >= Math.Abs(dy);
        }

        private class Found
        {
            public string Text;
            public string Type;
            public int Direction;
            public int Page;
            public Rectangle Rect;
        }
    }
}
