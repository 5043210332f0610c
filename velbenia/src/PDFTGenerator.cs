/*
 * Builds a PDF from a job described in XML. Each listed page image becomes one page, sized from
 * its pixel count and resolution, and when a page names an hOCR file the recognised words are
 * drawn over the image at their boxes. DoGeneratePDFt reads the job, fills the static font tables
 * for the chosen face, adds the pages and saves, optionally as PDF/A with an ICC output intent.
 * DrawHOCR loads each hOCR file and hands it to populate_hocr, which walks the tree recursively
 * and picks, for each word, the largest font size whose measured width fits the word's box. The
 * font tables, the face name and the PDF/A flag are static, so every instance shares them, and
 * DoGeneratePDFt must fill them before any word is drawn.
 */
using O2S.Components.PDF4NET.PDFFile;
using O2S.Components.PDF4NET;
using O2S.Components.PDF4NET.Graphics.ColorSpaces;
using O2S.Components.PDF4NET.Graphics;
using O2S.Components.PDF4NET.Graphics.Fonts;
using O2S.Components.PDF4NET.Graphics.Filters;
using O2S.Components.PDF4NET.Graphics.Text;
using O2S.Components.PDF4NET.Graphics.Shapes;
using O2S.Components.PDF4NET.Graphics.Resources;
using System;
using System.IO;
using System.Drawing;
using System.Xml;

namespace velbenia
{
    class PDFTGenerator
    {
        /// <summary>
        /// Indexed by size minus one: entry k holds size k + 1, so the 128 entries cover sizes 1 to
        /// 128. The same indexing holds for ttffonts and fontscjk, and only the table matching
        /// PDFFonts and bPDFa is filled in a run.
        /// </summary>
        private static PDFFont[] fonts = new PDFFont[128];
        private static TrueTypeFont[] ttffonts = new TrueTypeFont[128];
		private static PDFFont fontText = new PDFFont(PDFFontFace.Helvetica, 10);
		private static PDFBrush blackBrush = new PDFBrush(new PDFRgbColor());

		private static CJKFont[] fontscjk = new CJKFont[128];
        /// <summary>
        /// Name of the font face chosen in the job XML. It is compared as an exact string, both to
        /// pick which table is filled and to pick which table populate_hocr measures with.
        /// </summary>
        private static String PDFFonts = "Latin font - WinAnsiEncoding";

        /// <summary>
        /// Set only when the job has a pdfa node, so without one the value left by an earlier call
        /// on any instance stays in force.
        /// </summary>
        private static bool bPDFa = false;

        public void DoGeneratePDFt(string infile, string outxml)
        {

            String outputfilename = "";
            XmlTextReader reader = null;
            XmlDocument doc = null;
            reader = new XmlTextReader(infile);
            reader.XmlResolver = null;
            doc = new XmlDocument();

            reader.WhitespaceHandling = WhitespaceHandling.None;
            doc.Load(reader);
            reader.Close();

            // The output filename is the one required document field, and without it nothing is
            // generated. The metadata fields below fall back to fixed defaults when absent.
            var output = doc.SelectSingleNode("//velbenia/document/outputfilename");
            if (output == null)
            {
                Console.WriteLine("No input docoutputfilename node");
                return;
            }

            outputfilename = output.InnerText;
            Console.WriteLine("Generating PDF: " + outputfilename);

            var xlpages = doc.SelectNodes("//velbenia/pages/page");
            if (xlpages == null)
            {
                Console.WriteLine("No input pages");
                return;
            }

            PDFDocument document = new PDFDocument();
            document.SerialNumber = "PDF4NET-SERIAL-NUMBER-PLACEHOLDER";
            document.DocumentInformation = new PDFDocumentInformation();
            document.DocumentInformation.Producer = "IxsaLix (http://www.pdftool.example)";
            var doctitle = doc.SelectSingleNode("//velbenia/document/Title");
            if (doctitle != null)
            {
                document.DocumentInformation.Title = doctitle.InnerText;
            }
            else
            {
                document.DocumentInformation.Title = "IxsaLix";
            }
            var docauthor = doc.SelectSingleNode("//velbenia/document/Author");
            if (docauthor != null)
            {
                document.DocumentInformation.Author = docauthor.InnerText;
            }
            else
            {
                document.DocumentInformation.Author = "Digital File";
            }
            var docsubject = doc.SelectSingleNode("//velbenia/document/Subject");
            if (docsubject != null)
            {
                document.DocumentInformation.Subject = docsubject.InnerText;
            }
            else
            {
                document.DocumentInformation.Subject = "IxsaLixExport";
            }
            var dockeywords = doc.SelectSingleNode("//velbenia/document/Keywords");
            if (dockeywords != null)
            {
                document.DocumentInformation.Keywords = dockeywords.InnerText;
            }
            else
            {
                document.DocumentInformation.Keywords = "IxsaLix";
            }
            document.DocumentInformation.Creator = "IxsaLix (http://www.pdftool.example)";
            // The face name decides the font family for all OCR text. An absent node resets it to
            // the Latin default rather than keeping the static value from an earlier call.
            var docpdffonts = doc.SelectSingleNode("//velbenia/document/PDFFonts");
            if (docpdffonts != null)
            {
                PDFFonts = docpdffonts.InnerText;
            }
            else
            {
                PDFFonts = "Latin font - WinAnsiEncoding";
            }
			// Directory holding the TrueType font and the ICC profile used in PDF/A mode. When the
			// node is missing it stays empty, and the paths built from it start with a backslash,
			// e.g. \Verdana.ttf.
			String installdir = "";
			var ins_dir = doc.SelectSingleNode("//velbenia/document/installationdir");
			if (ins_dir != null)
			{
				installdir = ins_dir.InnerText;
			}

			var docpdfa = doc.SelectSingleNode("//velbenia/document/pdfa");
            if (docpdfa != null)
            {
                // Only the exact text "true" turns PDF/A on; "True" or " true" leave it off.
                bPDFa = docpdfa.InnerText == "true";
            }

            // Font sizes 1 to 128 are built once per run: k = 0 gives size 1 and k = 127 gives
            // size 128. PDF/A mode loads them from the TrueType file in the installation directory
            // instead of the built-in Helvetica face.
            if (PDFFonts == "Latin font - WinAnsiEncoding")
            {
                for (int k = 0; k < 128; k++)
                {
                    if (bPDFa)
                    {
                        try
                        {
							String fname = installdir + "\\Verdana.ttf";
							ttffonts[k] = new TrueTypeFont(fname, 1 + k, true, true);
                        }
                        catch (Exception ex)
                        {
                            // A font failure ends the whole run: the document is disposed and no
                            // PDF is written.
                            Console.WriteLine("Exception in font " + ex.Message.ToString());
                            document.Dispose();
                            return;
                        }
                    }
                    else
                        fonts[k] = new PDFFont(PDFFontFace.Helvetica, (1+k));
                }
            }
            else
            {
                // Each listed name maps to one CJK face. A name matching none of them leaves
                // fontscjk as it was (empty on a first call), so measuring any word later throws
                // and is caught per node, giving pages with the image but no text.
                for (int k = 0; k < 128; k++)
                {
                    if (PDFFonts == "Heisei Kaku Gothic W5 japanese font face (UniJIS-UCS2-H encoding)")
                        fontscjk[k] = new CJKFont(CJKFontFace.HeiseiKakuGothicW5, 1+k);
                    if (PDFFonts == "Heisei Mincho W3 japanese font face (UniJIS-UCS2-H encoding)")
                        fontscjk[k] = new CJKFont(CJKFontFace.HeiseiMinchoW3, 1 + k);
                    if (PDFFonts == "Hanyang Systems Gothic Medium korean font face (UniKS-UCS2-H encoding)")
                        fontscjk[k] = new CJKFont(CJKFontFace.HYGothicMedium, 1 + k);
                    if (PDFFonts == "Hanyang Systems Shin MyeongJo Medium korean font face (UniKS-UCS2-H encoding)")
                        fontscjk[k] = new CJKFont(CJKFontFace.HYSMyeongJoMedium, 1 + k);
                    if (PDFFonts == "Monotype Hei Medium chinese traditional font face (UniCNS-UCS2-H encoding)")
                        fontscjk[k] = new CJKFont(CJKFontFace.MonotypeHeiMedium, 1 + k);
                    if (PDFFonts == "Monotype Sung Light chinese traditional font face (UniCNS-UCS2-H encoding)")
                        fontscjk[k] = new CJKFont(CJKFontFace.MonotypeSungLight, 1 + k);
                    if (PDFFonts == "SinoType Song Light chinese simplified font face (UniGB-UCS2-H encoding)")
                        fontscjk[k] = new CJKFont(CJKFontFace.SinoTypeSongLight, 1 + k);
                }
            }
            // Page counter used only in the progress message.
            int i = 1;
            foreach(XmlNode xlpage in xlpages)
            {
                // srcimage is required: a page without it throws here, outside any catch, and ends
                // the run without saving. srchocr is optional; when it is missing the error is
                // printed and hocr stays null, so the page gets only the image.
                string scan = xlpage.Attributes["srcimage"].Value;
                string hocr = null;
                try
                {
                    hocr = xlpage.Attributes["srchocr"].Value;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception setting srchocr attribute "+ex.Message.ToString());
                }

                // The bitmap is loaded only for its pixel size and resolution; DrawImage reads the
                // image again by path.
                Bitmap myImage = new Bitmap(scan);
                // Page size in millimetres, used only for the progress line: e.g. 2480 px at 300
                // dpi gives 2480 / 300 * 25.4 ≈ 210 mm.
                double pw = myImage.Width / myImage.HorizontalResolution * 25.4;
                double ph = myImage.Height / myImage.VerticalResolution * 25.4;
                PDFPage pagePDF = document.AddPage();

                try
                {
                    string jpgcomp = xlpage.Attributes["JPEGCompression"].Value;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception setting jpg compression"+ex.Message.ToString());
                }

                // PDF page size is in points, 72 per inch: the same 2480 px at 300 dpi gives 2480
                // / 300 * 72 ≈ 595 points, so the page keeps the scan's physical size.
                pagePDF.Width = myImage.Width / myImage.HorizontalResolution * 72f;
                pagePDF.Height = (myImage.Height / myImage.VerticalResolution) * 72;
                
                Console.WriteLine("Processing page (" + pw + " x " + ph + "): " + i);
                // The scan fills the whole page without aspect correction. The page was sized from
                // this image, so the ratio already matches.
                pagePDF.Canvas.DrawImage(scan, 0, 0, pagePDF.Width, pagePDF.Height, 0, PDFKeepAspectRatio.None);

                // The resolutions are passed on so that hOCR pixel boxes are turned into
                // millimetres at the scan's own dpi.
                if (hocr!=null)
                    DrawHOCR(pagePDF, hocr,myImage.HorizontalResolution,myImage.VerticalResolution);
                // Disposing releases the bitmap and its file before the next page is loaded.
                myImage.Dispose();

                i++;
            }

            {

                try
                {

                    {
                        // In PDF/A mode an sRGB ICC profile is attached as the output intent
                        // before saving in PDF/A format. A failure to read rgb.icc from the
                        // installation directory lands in the catch below, like any save failure,
                        // and skips the save.
                        if (bPDFa)
                        {
                            FileStream fs_icc = new FileStream(installdir + "\\rgb.icc", FileMode.Open, FileAccess.Read);
                            byte[] icc_data = new byte[(int)fs_icc.Length];
                            fs_icc.Read(icc_data, 0, icc_data.Length);
                            fs_icc.Close();
                            PDFICCColorSpace ICcolorSpace = new PDFICCColorSpace();
                            ICcolorSpace.ProfileData = icc_data;
                            PDFOutputIntent outputIntent = new PDFOutputIntent();
                            outputIntent.Type = PDFOutputIntentType.PDFA1;
                            outputIntent.Info = "sRGB IEC61966-2.1";
                            outputIntent.OutputConditionIdentifier = "Custom";
                            outputIntent.DestinationOutputProfile = ICcolorSpace;

                            document.OutputIntents = new PDFOutputIntentCollection();
                            document.OutputIntents.Add(outputIntent);

                            //save the file here - in PDF/A
                            PDFDocumentSaveOptions saveOptions = new PDFDocumentSaveOptions();
                            saveOptions.SaveFormat = PDFDocumentSaveFormat.PDFA;
                            document.Save(outputfilename, saveOptions);
                        }
                        else
                        {
                            document.Save(outputfilename);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Console.WriteLine("Exception saving" + ex.Message.ToString());
                }
                // Runs whether or not saving succeeded, since the catch does not return.
                document.Dispose();
            }
        }
        /// <summary>
        /// Converts pixels to millimetres: px / dpi gives inches, and times 25.4 gives mm, e.g. 600
        /// px at 300 dpi = 2 in = 50.8 mm.
        /// </summary>
        private static float px_tomm(int px, float resinch)
        {
            return (float)(((float)px / resinch) * 25.4);
            // converion is: 25.4mm = 1 inch
        }

        /// <summary>
        /// Walks the hOCR tree depth first and draws every element whose class is ocrx_word at its
        /// bbox position. Errors for each node are caught and printed, so one bad word does not
        /// stop the rest. Returns false only when item is null; otherwise it returns true, even if
        /// some words failed.
        /// </summary>
        private static bool populate_hocr(XmlNode item, PDFPage pagePDF, double pw_res, double ph_res)
        {

            if (item == null)
                return false;

            // Canvas coordinates from here on are in millimetres, matching the px_tomm results.
            // The unit is set again on every recursive call.
            PDFMMLogicalUnit pdflogical = new PDFMMLogicalUnit();
            pagePDF.Canvas.SetLogicalUnit(pdflogical);

            foreach (XmlNode node in item)
            {
                if (node.Attributes != null)
                {
                    try
                    {
                        var classattr = node.Attributes["class"];
                        if (classattr != null)
                        {
                            string classval = classattr.Value;
                            if (classval == "ocrx_word")
                            {
                                Rectangle r = new Rectangle();
                                var id_val = node.Attributes["id"].Value;
                                string title = node.Attributes["title"].Value;

                                // The title holds semicolon-separated properties such as "bbox 10
                                // 20 110 40; x_wconf 90"; only bbox affects the output.
                                foreach (string title_part in title.Split(';'))
                                {
                                    string node_attribute = title_part.Trim();
                                    if (node_attribute.Substring(0, 8) == "x_wconf ")
                                    {
                                    }

                                    // bbox gives left, top, right and bottom in pixels. They are
                                    // stored in X, Y, Width and Height, so Width and Height hold
                                    // the right and bottom edges, not sizes, and r.Width - r.X
                                    // below is the box width.
                                    if (node_attribute.Substring(0, 5) == "bbox ")
                                    {
                                        string[] bbox_array = node_attribute.Split(' ');

                                        // With fewer than four numbers the rectangle stays at
                                        // zero, so the box width is 0 and a word with text is
                                        // drawn at the smallest size, 2.
                                        if (bbox_array.Length >= 5)
                                        {
                                            r.X = Convert.ToInt32(bbox_array[1]);
                                            r.Y = Convert.ToInt32(bbox_array[2]);
                                            r.Width = Convert.ToInt32(bbox_array[3]);
                                            r.Height = Convert.ToInt32(bbox_array[4]);
                                        }


                                        // Tries sizes upward: index i measures at size i + 1, and
                                        // as soon as that is wider than the box the word is drawn
                                        // with index i - 1, size i, the largest size that still
                                        // fits. E.g. if size 12 first overflows (i = 11), the word
                                        // is drawn at size 11. The search starts at index 2, so
                                        // the smallest size drawn is 2, and at i = 127 size 127 is
                                        // used even if 128 would fit.
                                        for (int i = 2; i < 128; i++)
                                        {
                                            if (PDFFonts == "Latin font - WinAnsiEncoding")
                                            {
                                                String s1 = node.InnerText;

                                                float len1 = 0;
                                                if (bPDFa)
                                                {
                                                    len1 = (float)ttffonts[i].MeasureString(s1);
                                                }
                                                else
                                                    len1 = (float)fonts[i].MeasureString(s1);

                                                // Box width in millimetres from the horizontal dpi,
                                                // e.g. a word from x 300 to x 600 at 300 dpi gives
                                                // 25.4 mm. The measured text width is compared
                                                // against this number.
                                                float rpdf_size = px_tomm(r.Width - r.X, (float)pw_res);
                                                if ((len1 > rpdf_size) || (i == 127))
                                                {
                                                    if (bPDFa)
                                                    {
                                                        // The text is placed at the box's left and top
                                                        // edges, each axis converted with its own dpi.
                                                        pagePDF.Canvas.DrawText(s1, ttffonts[i - 1], null, blackBrush, px_tomm(r.X, (float)pw_res), px_tomm(r.Y, (float)ph_res));
                                                    }
                                                    else
                                                        pagePDF.Canvas.DrawText(s1, fonts[i - 1], null, blackBrush, px_tomm(r.X, (float)pw_res), px_tomm(r.Y, (float)ph_res));
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // Same size search for the CJK faces, which use a
                                                // single table for both PDF/A and normal output.
                                                String s1 = node.InnerText;

                                                float len1 = 0;

                                                len1 = (float)fontscjk[i].MeasureString(s1);

                                                float rpdf_size = px_tomm(r.Width - r.X, (float)pw_res);
                                                if ((len1 > rpdf_size) || (i == 127))
                                                {
                                                    pagePDF.Canvas.DrawText(s1, fontscjk[i - 1], null, blackBrush, px_tomm(r.X, (float)pw_res), px_tomm(r.Y, (float)ph_res));
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception populating hocr " + ex.Message.ToString());
                    }
                }

                // Recurses into every node with children, word elements included, so the nesting
                // depth of the hOCR file sets the recursion depth.
                if (node.HasChildNodes)
                    populate_hocr(node, pagePDF, pw_res,ph_res);

            }

            return true;
        }

        /// <summary>
        /// Loads one hOCR file and draws its words on the page. A load error is only printed. When
        /// the reader could not even be created, doc stays null and populate_hocr returns false
        /// without drawing.
        /// </summary>
        private static bool DrawHOCR(PDFPage pagePDF, string srchocr, double pw_res, double ph_res)
        {
            XmlReader r = null;
            XmlDocument doc = null;
            XmlReaderSettings readerSettings = new XmlReaderSettings ();
            readerSettings.ValidationType = ValidationType.None;
            // DTDs are allowed, so files that begin with a DOCTYPE, as XHTML hOCR output often
            // does, can be read. With a null resolver the external DTD is not fetched.
            readerSettings.ProhibitDtd = false;
            readerSettings.XmlResolver = null;

            try
            {
                r = XmlReader.Create(srchocr, readerSettings);
                doc = new XmlDocument();
                doc.Load(r);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in DrawHOCR"+ex.Message.ToString());
            }
            // The reader is closed before drawing, whether or not loading succeeded.
            if (r != null)
                r.Close();

            // Set on the canvas before any word is drawn, so it applies to all the text of this
            // page.
            pagePDF.Canvas.SetTransparency(100);
            return populate_hocr(doc, pagePDF, pw_res, ph_res);
        }

    }
}
