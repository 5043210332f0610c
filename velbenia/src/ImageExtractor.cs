/*
 * Pulls the bitmaps embedded in PDF pages out to numbered files. 1-bit images are saved as CCITT
 * Group 4 TIFF and all others as JPEG. For a page holding exactly one bitmap, it can also write an
 * hOCR word file and a one-page PDF beside that image. ExtractImages opens the document and walks
 * the pages either in sequence or in the order returned by PagesToExtractAnalizer.GetPages,
 * passing single-bitmap pages and a resolution to ExtractOCR. ExtractOCR joins adjacent text runs
 * into words and hands each one to AddPalabra, which scales PDF points to pixels at that
 * resolution.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Text;
using O2S.Components.PDF4NET.Logging;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.PDFFile;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using O2S.Components.PDF4NET.DocumentAssembly;
namespace velbenia
{
class ImageExtractor
  {
        /// <summary>
        /// Searches the installed GDI+ encoders in order and returns the first whose MimeType
        /// matches exactly (case-sensitive), or null when none does.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (Int32 j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                {
                    return encoders[j];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false only when the input is missing or cannot be opened, after reporting code 1
        /// through Program.WriteOutXml. Failures on single pages or bitmaps are logged to the
        /// console and skipped, and the method still returns true. extractText must equal 1 for the
        /// hOCR file to be written.
        /// </summary>
        public bool ExtractImages(String infile, String outFiles, Int32 extractText, String outxml, string PagesToExtract, bool bExtractOriginalPages)
        {

            if (!System.IO.File.Exists(infile))
            {
                Console.WriteLine("File " + infile + " does not exist. Compile and run the Images sample before running this sample.");
                Program.WriteOutXml(1, outxml, "File " + infile + " does not exist");
                return false;
            }

            string tmpfile = "";
            PDFDocument doc;
            try
            {
                doc = new PDFDocument(infile);
            }
            catch (Exception e)
            {
                try
                {
                    // If opening in place throws, the document is opened from a copy at a fresh
                    // temp path. GetTempFileName creates an empty file there, so it is deleted
                    // first, because File.Copy without overwrite fails on an existing target. A
                    // non-empty tmpfile marks the copy for deletion once the document is closed.
                    tmpfile = System.IO.Path.GetTempFileName();
                    System.IO.File.Delete(tmpfile);
                    System.IO.File.Copy(infile, tmpfile);
                    doc = new PDFDocument(tmpfile);
                }
                catch (Exception e1)
                {
                    if (tmpfile != "")
                        System.IO.File.Delete(tmpfile);
                    Console.WriteLine("Error opening coping: {0} - {1} - {2}", infile, tmpfile, e1.Message);
                    Console.WriteLine("Error opening file: " + infile + e.Message);
                    Program.WriteOutXml(1, outxml, e.Message);
                    return false;
                }

            } 
            
            doc.SerialNumber = "PDF4NET-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";

            

         
            // Page numbers come back 1-based as strings. With an empty PagesToExtract the
            // collection is empty, and the loop below instead walks indexes from 0 up to the page
            // count.
            System.Collections.Specialized.StringCollection repPagesToExtract = PagesToExtractAnalizer.GetPages(PagesToExtract, doc.Pages.Count);
            Int32 page = 0;

            
            while (true)
            {
              
                // In list mode each pass takes and removes the head of the list and converts it to
                // a 0-based index: "2-3" gives indexes 1 then 2. The loop ends when the list is
                // empty.
                if (PagesToExtract != "")
                {
                    if (repPagesToExtract.Count <= 0) { break; }
                    page = Int32.Parse(repPagesToExtract[0]) - 1;
                    repPagesToExtract.RemoveAt(0);
                }
                PDFPage pg;
                pg = doc.Pages[page];

                PDFImportedPage ip = doc.Pages[page] as PDFImportedPage;

                double pageWidth,pageHeight;
                
                pageWidth=ip.Width;
                pageHeight=ip.Height;

                string image_file="";

                // The rotation is cleared so extraction works on the unrotated page. r keeps the
                // original both for turning the bitmaps back and for restoring it on the one-page
                // PDF copy.
                PDFRotationMode r = pg.Rotation; // backup original page rotation
                if (r != PDFRotationMode.Rotate0)
                    pg.Rotation=PDFRotationMode.Rotate0; 

               
                Bitmap[] bmps;
                try
                {
                    bmps = ip.ExtractImages();
                }
                catch (Exception e)
                {
                    // A page whose extraction throws is skipped. The increment only matters in
                    // sequential mode, since list mode takes its next page from the list.
                    Console.WriteLine("Error in image: " + page + " " + infile + " " + e.Message);
                    page++;
                    if (PagesToExtract == "" && page >= doc.Pages.Count)
                    {
                        break;
                    }
                    continue;
                }

                Int32 resX,resY;
                // 200 dpi is the default handed to ExtractOCR; it is replaced only on the 1-bit
                // path when the page holds a single bitmap.
                resX = 200; resY = 200;
                

                for (Int32 n = 0; n < bmps.Length; n++)
                {
               
                    try
                    {
                        Image x = bmps[n];


                        // The name is outFiles plus a dot, then the 0-based page index and the
                        // bitmap index, each padded to four digits, with no extension: outFiles
                        // "out", page index 3 and bitmap 0 give "out.00030000".
                        image_file = outFiles + String.Format(".{0:0000}", page ) + String.Format("{0:0000}", n);
                        

                        // File.Delete is silent when the file is absent. Clearing earlier output
                        // also keeps FileMode.CreateNew on the older-Windows path from throwing.
                        System.IO.File.Delete(image_file);
                        

                        // Each bitmap is turned by the page's original rotation, so the saved
                        // image shows the page as it was rotated before extraction.
                        if (r == PDFRotationMode.Rotate270)
                        x.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    else
                        if (r ==PDFRotationMode.Rotate180)
                            x.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        else
                        if (r == PDFRotationMode.Rotate90)
                            x.RotateFlip(RotateFlipType.Rotate90FlipNone);

                



                #region RGB, Gray

                // Anything other than 1-bit indexed is written as JPEG, and the rest of the loop
                // body is skipped for this bitmap.
                if (x.PixelFormat != PixelFormat.Format1bppIndexed)
                    {
                        x.Save(image_file, ImageFormat.Jpeg);
                        continue;
                    }
                

                #endregion
                #region B/W
                // A major version above 5 means Windows Vista or later, where GDI+ itself writes
                // the CCITT4 TIFF; older systems go through the WPF encoder below.
                Int32 os = Environment.OSVersion.Version.Major;
                if ( os > 5)// windows vista rapido
                {
                    Console.WriteLine("B/W Image and Windows vista or above");
                    ImageCodecInfo info1 = GetEncoderInfo("image/tiff");
                    System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Compression;
                    EncoderParameters encoderParameters = new EncoderParameters(1);
                    EncoderParameter encoderParameter = new EncoderParameter(encoder, (long)EncoderValue.CompressionCCITT4);
                    encoderParameters.Param[0] = encoderParameter;
                    if (bmps.Length == 1) //without fragmentate 
                    {
                     // With a single bitmap the image is taken to span the whole page, so dpi is
                     // pixels divided by page inches (points / 72): a 1700-pixel-wide image on a
                     // 612-point page gives 1700 / 8.5 = 200. The resolution is set on a copy,
                     // leaving the extracted bitmap unchanged.
                     resX=Convert.ToInt32(x.Width / (pageWidth / 72.0));
                     resY=Convert.ToInt32(x.Height / (pageHeight / 72.0));
                     Bitmap imaget = new Bitmap(x);
                     imaget.SetResolution(resX, resY);
                     imaget.Save(image_file, info1, encoderParameters);
                     imaget.Dispose();
                    }
                    else  x.Save(image_file, info1, encoderParameters);

                }
                else
                {
                        Console.WriteLine("B/W Image and Windows xp, w2k, ect");
                        // GDI+ first writes a TIFF with its default settings into memory. WPF then
                        // decodes that stream into a frame and re-encodes it with CCITT4 into the
                        // output file. The finally block releases the memory stream whether or not
                        // this succeeds.
                        MemoryStream m1 = new MemoryStream();
                        try
                        {
                            Bitmap imaget = new Bitmap(x);
                            if (bmps.Length == 1) //without fragmentate 
                            {
                                resX = Convert.ToInt32(x.Width / (pageWidth / 72.0));
                                resY = Convert.ToInt32(x.Height / (pageHeight / 72.0));
                                imaget.SetResolution(resX, resY);
                            }
                            imaget.Save(m1, System.Drawing.Imaging.ImageFormat.Tiff);
                            imaget.Dispose();
                            TiffBitmapEncoder e = new TiffBitmapEncoder();
                            e.Compression = TiffCompressOption.Ccitt4;
                            e.Frames.Add(BitmapFrame.Create(m1));
                            using (FileStream fileS = new FileStream(image_file, FileMode.CreateNew))
                                e.Save(fileS);
                        }
                        finally
                        {
                            if (m1 != null)
                            {
                                m1.Dispose();
                            }
                        }
                    
                }

                #endregion 
                     

                    }
                    catch (Exception e)
                    {
                        // An error on one bitmap is logged, and the loop goes on with the next
                        // bitmap.
                        Console.WriteLine("Exception: page {0} - {1}", n, e.Message);
                    }
                }

                try
                {
                    // The hOCR file and the PDF copy are made only for pages with exactly one
                    // bitmap, and take their base name from that bitmap's file, e.g.
                    // "out.00030000.html" and "out.00030000.pdf". The resolution passed is either
                    // the one computed on the 1-bit path or the 200 default.
                    if (bmps.Length == 1 && extractText ==1)
                        ExtractOCR(ip, image_file + ".html", resX, resY);


                    if (bExtractOriginalPages && bmps.Length == 1)
                    {
                         PDFDocument doc1 = new PDFDocument();
                         doc1.SerialNumber = "PDF4NET-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
                         // The original rotation is put back before the page is added to the new
                         // one-page document, so the copy keeps the source orientation.
                         pg.Rotation = r;
                         doc1.Pages.Add(pg);
                         doc1.Save(image_file + ".pdf");
                         doc1.Dispose();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception: page {0} - {1}", page, e.Message);
                }
                // Each page's bitmaps are released before the next page is processed.
                foreach (Bitmap bmp in bmps)
                    bmp.Dispose();

                // In sequential mode the loop stops after the last page; in list mode this
                // increment is overwritten by the next list entry.
                page++;
                if (PagesToExtract == "" && page >= doc.Pages.Count)
                {
                    break;
                }

            }
            // The document is disposed before its temp copy is deleted, since in the fallback case
            // it was opened from that file.
            doc.Dispose();
            if (tmpfile != "")
                System.IO.File.Delete(tmpfile);

            return true;

        }
        
        /// <summary>
        /// Writes one page of hOCR as XHTML: a single ocr_page div whose bbox is the page size in
        /// points, and one ocrx_word span per word with its box in pixels at the given resolutions.
        /// No file is created when the page has no text runs, and the file is deleted again when no
        /// word was written.
        /// </summary>
        public void ExtractOCR(PDFImportedPage ip, string file,Int32 hResolution, Int32 vResolution)
        {
            //Extract text runs from the file
            PDFTextRunCollection textRuns = ip.ExtractTextRuns();


            if (textRuns.Count < 1) { return; }


            // Counts the words written, through AddPalabra's ref parameter, and doubles as the
            // next span id.
            int nWord = 0;

            using (StreamWriter writer = new StreamWriter(file, false, System.Text.Encoding.UTF8))
            {
                writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                writer.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\"");
                writer.WriteLine("\t\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
                writer.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"en\" lang=\"en\">");
                writer.WriteLine("<head>");
                writer.WriteLine("<title></title>");
                writer.WriteLine("\t<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
                writer.WriteLine("\t<meta name='ocr-system' content='belsavo_ascii2hocr'/>");
                writer.WriteLine("\t<meta name='ocr-capabilities' content='ocr_page ocrx_word'/>");
                writer.WriteLine("</head>");
                writer.WriteLine("<body>");



                writer.WriteLine("<div class='ocr_page' id='page_1' title='bbox 0 0 {0} {1}; ppageno 0'>",
                Convert.ToInt32(ip.Width), Convert.ToInt32(ip.Height));
                // i is also advanced inside the merge loop, so each pass handles one group of runs
                // and the next pass resumes after the last run merged.
                for (System.Int32 i = 0; i < textRuns.Count; i++)
                {

                    List<PDFGlyph> wordSubWord = new List<PDFGlyph>();
                    // The left edge of the group's first run, used as the origin of the
                    // fixed-width grid for CourierNew text.
                    Double StartWordx = textRuns[i].PDFBounds.LLX;


                    // Collects the glyphs of run i and keeps moving on while the next run
                    // continues the same word. It must have the same orientation and font size,
                    // both boundary glyphs must have bounds and the same top, the gap must be at
                    // least -1 and below a fifth of ScaledFontSize, and neither boundary glyph may
                    // be a space. With ScaledFontSize 10 the limit is 10 - 8 = 2, so a gap of 1.5
                    // merges and a gap of 2 splits.
                    while(true)
                    {
                        PDFTextRun startTextRun = textRuns[i];
                        for (int glyphIndex = 0; glyphIndex < startTextRun.Glyphs.Count; glyphIndex++)
                        {
                            wordSubWord.Add(startTextRun.Glyphs[glyphIndex]);
                        }
                        // Merging stops at the last run.
                        if (textRuns.Count <= i + 1)
                        {
                            break;
                        }
                        PDFTextRun nextTextRun = textRuns[i + 1];
                        if (startTextRun.Orientation != nextTextRun.Orientation || startTextRun.FontSize != nextTextRun.FontSize)
                        {
                            break;
                        }
                        PDFGlyph endGlyph = startTextRun.Glyphs[startTextRun.Glyphs.Count - 1];
                        if (endGlyph.DisplayBounds == null)
                        {
                            break;
                        }
                        PDFGlyph firstGlyph = nextTextRun.Glyphs[0];
                        if (firstGlyph.DisplayBounds == null)
                        {
                            break;
                        }
                        Double gap = firstGlyph.DisplayBounds.Left - (endGlyph.DisplayBounds.Left + endGlyph.DisplayBounds.Width);
                        if (endGlyph.DisplayBounds.Top != firstGlyph.DisplayBounds.Top || gap < -1.0 ||
                            gap >= startTextRun.ScaledFontSize - (startTextRun.ScaledFontSize * 0.8) 
                            || firstGlyph.Text == " " || endGlyph.Text == " ")
                        {
                            break;
                        }
                        i++;
                    }

                    string curLine = "";
                    double ancholetra = 0.0;
                    // For CourierNew runs every glyph gets the same width: the width of "a" in the
                    // generic monospace font at the run's size, measured in pixels on a 1×1
                    // scratch bitmap. textRuns[i] here is the last run merged into the group.
                    if (textRuns[i].FontName == "CourierNew")
                    {
                        Bitmap bmpmono = new Bitmap(1, 1);
                        Graphics anchomono = Graphics.FromImage(bmpmono);
                        Font fmon = new Font(FontFamily.GenericMonospace, (float)(textRuns[i].FontSize), GraphicsUnit.Pixel);
                        SizeF anchosizemon = anchomono.MeasureString("a", fmon, new PointF(0, 0), StringFormat.GenericTypographic);
                        ancholetra = anchosizemon.Width;
                        fmon.Dispose(); anchomono.Dispose(); bmpmono.Dispose();
                    }

                    // A non-space glyph starts a word. The inner loop appends glyphs until it
                    // meets a space, a no-break space or a glyph without bounds, advancing q as it
                    // goes, so the for's own increment then steps past the glyph that ended the
                    // word.
                    for (int q = 0; q < wordSubWord.Count; q++)
                    {
                        PDFGlyph firstGlyph = wordSubWord[q];
                        if (firstGlyph.Text != "\u00A0" && firstGlyph.Text != " ")
                        {
                            string word = "";

                            double wordLeft;
                            double wordTop;
                            double wordRight;
                            double wordBottom;
                            wordLeft = firstGlyph.DisplayBounds.Left;
                            wordTop = firstGlyph.DisplayBounds.Top;
                            wordRight = firstGlyph.DisplayBounds.Left;
                            wordBottom = firstGlyph.DisplayBounds.Top + firstGlyph.DisplayBounds.Height;
                            // A zero-height glyph would give a flat box, so its top is raised by
                            // the font size while the bottom stays at the glyph's top.
                            if (firstGlyph.DisplayBounds.Height == 0)
                            {
                                wordTop = firstGlyph.DisplayBounds.Top - textRuns[i].FontSize;
                            }

                            if (textRuns[i].FontName == "CourierNew" && q > 0)
                            {
                                // On the fixed grid the left edge is the group origin plus q
                                // character widths: origin 100, width 6 and q = 4 give 124.
                                wordLeft = ancholetra * q + StartWordx;
                                wordRight = wordLeft;
                            }

                            for (int i1 = q; i1 < wordSubWord.Count; i1++)
                            {
                                firstGlyph = wordSubWord[i1];
                                if (firstGlyph.DisplayBounds == null
                                    || firstGlyph.Text == "\u00A0" || firstGlyph.Text == " ")
                                {
                                    break;
                                }
                                word = word +firstGlyph.Text;
                                // On the grid the right edge grows by one character width per
                                // glyph; otherwise it is the right side of the latest glyph.
                                if (ancholetra > 0.0)
                                {
                                    wordRight = wordRight + ancholetra;
                                }
                                else
                                {
                                    wordRight = firstGlyph.DisplayBounds.Left + firstGlyph.DisplayBounds.Width;
                                }
                                q++;
                            }

                            if (word != "")
                            {
                                AddPalabra(word, writer, wordLeft, wordTop, wordRight,
                                           wordBottom, hResolution, vResolution,
                                           ref nWord);
                            }

                            curLine = "";
                        }
                        else
                        {
                            curLine += firstGlyph.Text;
                        }
                    }

                }
              
                
                writer.WriteLine("</div>");
                writer.WriteLine("</body>");
                writer.WriteLine("</html>");
                 
                writer.Close();


            }
            if (nWord == 0)
            {
                System.IO.File.Delete(file);
            }
        }
        
        /// <summary>
        /// Converts points to pixels as points / 72 × dpi, rounded by Convert.ToInt32 (to even on
        /// .5): 306 points at 200 dpi give 850.
        /// </summary>
        private static Int32 PdfPtToPx(Double pdfpt, Int32 resolution)
        {
            return (Convert.ToInt32(((float)pdfpt / 72f) * resolution));
        }

        /// <summary>
        /// The inverse of PdfPtToPx, without rounding: 850 pixels at 200 dpi give 306 points.
        /// </summary>
        private static float PxToPdfPt(Double px, Int32 resolution)
        {
            return (float)(px / resolution * 72.0);
        }

        /// <summary>
        /// Writes one ocrx_word span whose bbox is x0 y0 x1 y1 in pixels, with x values scaled by
        /// the horizontal resolution, y values by the vertical one, and confidence fixed at 100.
        /// The word passes through XmlTextEncoder.Encode first, and nWord supplies the id, then
        /// grows by one.
        /// </summary>
        private static void AddPalabra(string strPalabra, StreamWriter writer, Double x, Double y,Double sx,Double sy,Int32 hResolution, Int32 vResolution,
            ref int nWord)
        {


            strPalabra = XmlTextEncoder.Encode(strPalabra);
            writer.WriteLine("\t\t<span class='ocrx_word' id='word_{0}' title=\"bbox {1} {2} {3} {4}; x_wconf 100\">{5}</span>",
                                 nWord, PdfPtToPx(x, hResolution), PdfPtToPx(y, vResolution), PdfPtToPx(sx, hResolution), PdfPtToPx(sy, vResolution),
                                  strPalabra);

            nWord++;

        }

    }
}
