/*
 * Drives the BarcodeReader form end to end. Page draws a 600x500 white PNG, either blank or
 * holding two barcodes made with ZXing's BarcodeWriter. Read puts that path and the bitmap choice
 * into the form's controls and calls its private click handler. Each test then checks the text
 * left in Results, whose lines end in CR LF.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using BarcodeReader;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Tests
{
    public class BarcodeReaderTests
    {
        // Fills in the form as a user would and clicks Read; what the form wrote.
        private static string Read(string file, bool bitmap)
        {
            using (Form1 form = new Form1())
            {
                form.ImageFile.Text = file;
                form.CheckBitmap.Checked = bitmap;
                // The handler is private, so reflection needs Instance and NonPublic. The button
                // as sender and EventArgs.Empty match a real click, and an exception thrown by the
                // handler comes out wrapped in a TargetInvocationException.
                typeof(Form1).GetMethod("ReadBarcode_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { form.ReadBarcode, EventArgs.Empty });
                return form.Results.Text;
            }
        }

        private static Bitmap Barcode(BarcodeFormat format, string value)
        {
            BarcodeWriter writer = new BarcodeWriter { Format = format, Options = new EncodingOptions { Width = 400, Height = 80, Margin = 10 } };
            // The writer's bitmap is disposed by the using block, so a copy is returned. At 400x80
            // with a margin of 10, each barcode has a known size for the layout in Page.
            using (Bitmap written = writer.Write(value))
                return new Bitmap(written);
        }

        // A white page; with barcodes, a Code 128 one reading left to right and a Code 39 one turned
        // to read top to bottom.
        private static string Page(string dir, bool barcodes)
        {
            string path = Path.Combine(dir, barcodes ? "two.png" : "blank.png");
            using (Bitmap page = new Bitmap(600, 500))
            {
                using (Graphics graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    if (barcodes)
                    {
                        using (Bitmap code128 = Barcode(BarcodeFormat.CODE_128, "HELLO-128"))
                            graphics.DrawImage(code128, 20, 20);
                        using (Bitmap code39 = Barcode(BarcodeFormat.CODE_39, "CODE39X"))
                        {
                            // A quarter turn clockwise makes the Code 39 image 80 wide and 400
                            // tall with its start at the top, hence Top to Bottom. Drawn at x 480,
                            // it ends at x 560 and y 420: inside the page and clear of the Code
                            // 128 image, which spans x 20 to 420.
                            code39.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            graphics.DrawImage(code39, 480, 20);
                        }
                    }
                }
                page.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReadListsEachBarcodeWithValueTypeAndDirection(bool bitmap)
        {
            string results = Read(Page(TestFiles.NewFolder(), true), bitmap);
            // The bitmap notice must appear exactly when the bitmap path is chosen. The listings
            // are expected in the same form either way, with the Code 128 one as Barcode 1.
            Assert.Equal(bitmap, results.Contains("Loading image into a bitmap and calling ScanBarCodeFromBitmap\r\n"));
            Assert.Contains("Barcode 1:\r\nValue = HELLO-128\r\nType = CODE128\r\nDirection = Left to Right\r\nPage = 1\r\n", results);
            Assert.Contains("Barcode 2:\r\nValue = CODE39X\r\nType = CODE39\r\nDirection = Top to Bottom\r\nPage = 1\r\n", results);
            Assert.DoesNotContain("Barcode 3:", results);
        }

        [Theory]
        [InlineData(true, "Sorry - no barcodes were found in this image\r\n")]
        [InlineData(false, "ScanBarCode returned error number -")]
        public void ReadSaysWhenNothingWasFound(bool image, string expected)
        {
            string dir = TestFiles.NewFolder();
            // A text file named .tif sends the reader down its error path rather than to an empty
            // result. Only the start of the error-number line is fixed.
            string file = image ? Page(dir, false) : Path.Combine(dir, "notes.tif");
            if (!image)
                File.WriteAllText(file, "not an image");
            string results = Read(file, false);
            Assert.StartsWith("Using Managed Class Interface to read barcodes\r\n" + expected, results);
            Assert.DoesNotContain("Barcode 1:", results);
        }

        [Fact]
        public void ReadFromBitmapWithNoFileChosenSaysSo()
        {
            // With no file and the bitmap path, the whole output is fixed: the heading, the bitmap
            // notice and error -1.
            Assert.Equal("Using Managed Class Interface to read barcodes\r\nLoading image into a bitmap and calling ScanBarCodeFromBitmap\r\n"
                + "ScanBarCode returned error number -1\r\n", Read("", true));
        }
    }
}
