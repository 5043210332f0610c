/*
 * A command-line tool that renders pages of a PDF into separate JPEG, TIFF or PNG files. Main
 * reads eight positional arguments and compares an MD5 hex string of a fixed prefix plus the input
 * path with the last argument. It then opens the PDF, falling back to a temporary copy if opening
 * fails, and turns the page argument into page numbers through GetPages. Each page goes through
 * SaveRasterPage, which picks an encoder with GetEncoderInfo. Before each next page, Main looks
 * for a stop file, and its finally block disposes the PDF and deletes any temporary copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using O2S.Components.PDFRender4NET;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Collections.Specialized;

namespace MeltaBex
{
    /// <summary>
    /// Turns the page argument into the list of page numbers to render.
    /// </summary>
    class PagesToExtractAnalizer
    {
        /// <summary>
        /// Parses a comma list of single pages and ranges like "5-7" or "5-" into 1-based
        /// page-number strings, dropping anything above numPdfPages. For example, "2,5-7" with 10
        /// pages gives 2, 5, 6, 7. An empty argument returns an empty collection, and duplicates
        /// are kept in order.
        /// </summary>
        public static StringCollection GetPages(string PagesToExtract, int numPdfPages)
        {
            StringCollection pages = new StringCollection( );
            if(PagesToExtract!=""){
                string[] strN = PagesToExtract.Split(new char[] {','});
                foreach(string strPage in strN){
                    if(strPage.IndexOf("-")>-1)
                    {
                        string[] strings = strPage.Split(new char[] { '-' });
                        List<string> lstStrings = new List<string>(strings);
                        // For "5-" the text after the dash is empty, so removing it leaves one
                        // element, which selects the open-ended branch below.
                        if (lstStrings[1] == "")
                            lstStrings.RemoveAt(1);

                        string strFrom = strings[0];
                        // The pattern only requires one digit somewhere in the text, so a value
                        // like "3a" passes this check and is skipped when it doesn't parse.
                        if(!System.Text.RegularExpressions.Regex.IsMatch(strFrom, "\\d" )) continue;
                        if (!int.TryParse(strFrom, out int from)) continue;
                        // A range starting past the last page adds nothing.
                        if (from > numPdfPages) continue;
                        int to = numPdfPages;
                        if (lstStrings.Count() > 1)
                        {
                            string strTo = lstStrings[1];
                            if (!System.Text.RegularExpressions.Regex.IsMatch(strTo, "\\d")) continue;
                            if (!int.TryParse(strTo, out to)) continue;
                            // The end is clamped, so "8-20" on a 10-page file gives 8, 9, 10; a
                            // start above the end adds nothing.
                            if (to > numPdfPages) to = numPdfPages;
                            for (int d = from; d <= to; d++)
                            {
                                pages.Add(d.ToString());
                            }
                        }
                        else
                        {
                            for (int d = from; d <= numPdfPages; d++)
                            {
                                pages.Add(d.ToString());
                            }
                            // Ends the whole comma loop, so items after an open-ended range are
                            // not read: "8-,2" on 10 pages gives 8, 9, 10 only.
                            break;
                        }
                    }
                    else
                    {
                        if (!System.Text.RegularExpressions.Regex.IsMatch(strPage, "\\d")) continue;
                        if (!int.TryParse(strPage, out int n)) continue;
                        // The original text is kept, so "03" stays "03"; Main parses it back with
                        // int.Parse.
                        if (n <= numPdfPages)                            
                            pages.Add(strPage);
                    }
                }
            }
            return pages;
        }
    }
    
    class Program
    {
        [STAThread]
        static void WriteHelp()
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.Load(System.Reflection.Assembly.GetExecutingAssembly().FullName);
            foreach (Attribute attr in asm.GetCustomAttributes(true))
            {
                if (attr is System.Reflection.AssemblyTitleAttribute)
                    Console.WriteLine("Assembly Title: \t" + (attr as System.Reflection.AssemblyTitleAttribute).Title);
                if (attr is System.Reflection.AssemblyDescriptionAttribute)
                    Console.WriteLine("Assembly Description: \t" + (attr as System.Reflection.AssemblyDescriptionAttribute).Description);
                if (attr is System.Reflection.AssemblyCopyrightAttribute)
                    Console.WriteLine("Assembly Copyright: \t" + (attr as System.Reflection.AssemblyCopyrightAttribute).Copyright);
            }
            Console.WriteLine("Assembly Version: \t" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            Console.WriteLine("");
            Console.WriteLine("usage:");
            Console.WriteLine("MeltaBex.exe [oper] [format] [res] [color] [input pdf] [output path] [securitycheck]");
        }

        /// <summary>
        /// Hashes the ASCII bytes of the input and writes each byte as two uppercase hex digits,
        /// giving a 32-character string.
        /// </summary>
        public static string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for ( int i = 0 ; i < hash.Length ; i++ )
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Hashes the bytes of the input in the system default encoding; BitConverter gives
        /// "AB-CD-..." in uppercase, and removing the dashes leaves 32 uppercase hex characters.
        /// </summary>
        public static string CalculateMD5Hash2(string input)
        {
            // step 1, calculate MD5 hash from input
            MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] inputBytes = System.Text.Encoding.Default.GetBytes(input);
            
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            string str1 =BitConverter.ToString(hash);
            return str1.Replace("-", "");
        }
        static void Main(string[] args)
        {
            // With fewer than eight arguments, only the help text is printed.
            if (args == null || args.GetLength(0) < 8){
                WriteHelp();
                return;
            }
            string strOper = args[0];
            string strFormat = args[1];
            string strRes = args[2];
            string strColor = args[3];
            string pdfFile = args[4];
            string outfile = args[5];
            string pagesToExtract = args[6];
            string strSecCheck = args[7];

            Console.WriteLine("OPER: \t" + strOper);
            Console.WriteLine("input file: \t" + pdfFile);
            Console.WriteLine("out file: \t" + outfile);
            Console.WriteLine("pag: \t" + pagesToExtract);
            Console.WriteLine("out format: \t" + strFormat);
            Console.WriteLine("out res: \t" + strRes);
            Console.WriteLine("out color: \t" + strColor);

            {
                // The check value depends on the input path, so each file needs its own value; it
                // is uppercased because the hash is uppercase, which lets lowercase hex match. A
                // mismatch returns before the PDF is opened.
                string md5 = CalculateMD5Hash2("YOUR-SECURITY-SALT" + pdfFile);
                strSecCheck = strSecCheck.ToUpper();
                if (md5 != strSecCheck)
                {
                    Console.WriteLine("");
                    Console.WriteLine("Security error");
                    return;
                }
            }
            // Any other operation ends here with nothing rendered.
            if (strOper == "RENDER")
            {
                // JPEG is used for every format text except "TIF" and "PNG".
                string ext = "jpg";
                System.Drawing.Imaging.ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                if (strFormat == "TIF")
                {
                    imgFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                    ext = "tif";
                }
                else if (strFormat == "PNG")
                {
                    imgFormat = System.Drawing.Imaging.ImageFormat.Png;
                    ext = "png";
                }

                string strTemp = "";
                PDFFile file;
                try
                {
                    file = PDFFile.Open(pdfFile);
                    file.SerialNumber = "YOUR-PDFRENDER4NET-SERIAL-NUMBER";
                }
                catch (Exception e)
                {
                    try
                    {
                        // GetTempFileName creates an empty file, which is deleted so that
                        // File.Copy, which does not overwrite, can write the copy there.
                        strTemp = Path.GetTempFileName();
                        File.Delete(strTemp);
                        File.Copy(pdfFile, strTemp);
                        file = PDFFile.Open(strTemp);
                    }
                    catch (Exception e2)
                    {
                        // Both the copy error and the first open error are printed before exiting.
                        Console.WriteLine("Error opening coping: {0} - {1} - {2}", pdfFile , strTemp, e2.Message);
                        Console.WriteLine("Error opening file: " + pdfFile + e.Message);
                        return;
                    }
                }

                System.Collections.Specialized.StringCollection pages=PagesToExtractAnalizer.GetPages(pagesToExtract,file.PageCount);
                int totalPages = pages.Count;
                // With no listed pages, the total in file names is the document's page count.
                if (totalPages == 0) totalPages = file.PageCount;
                int iPage = 0;
                int cont = 0;
                try
                {
                    while (true)
                    {
                        // With a page argument, pages come off the front of the list and become
                        // 0-based; without one, iPage counts up from 0. A page argument that
                        // yields no valid pages breaks at once, so nothing is rendered.
                        if (pagesToExtract != ""){
                            if (pages.Count <= 0) break;
                            iPage = int.Parse(pages[0]) - 1;
                             pages.RemoveAt(0);
                        }
                    
                        // For example, outfile "out", cont 0, iPage 4, totalPages 3 and jpg give
                        // "out_00000_00004_00003.jpg"; the middle number is the 0-based page
                        // index.
                        string sFileOut = string.Format("{0}_{1:00000}_{2:00000}_{3:00000}.{4}", outfile, cont, iPage,  totalPages, ext);
                        // A resolution that is not a number throws out of the loop, and the
                        // finally block still disposes the file and removes the copy.
                        SaveRasterPage(file, iPage, sFileOut, Convert.ToInt32(strRes), strColor, imgFormat, pdfFile);
                        // Another process can create this file to stop the run after the current
                        // page; it is deleted so it does not stop the next run.
                        if (File.Exists(outfile + ".end"))
                        {
                            File.Delete(outfile + ".end");
                            break;
                        }
                        // With a page argument this value is replaced by the next list entry on
                        // the next pass.
                        iPage++;
                        if (pagesToExtract == "" && iPage >= file.PageCount) break;
                        // cont numbers the output files in order, from 0 up.
                        cont++;
                    }
                }
                finally
                {
                    // Runs after errors too, so the PDF is released and the temporary copy
                    // removed.
                    file.Dispose();
                    if (strTemp != "")
                        File.Delete(strTemp);
                }

            }
        }

        /// <summary>
        /// Renders one 0-based page at the given resolution, black and white when color is "BW" and
        /// in colour otherwise, and saves it in the chosen format. It prints and returns false on a
        /// save error, and the bitmap is disposed either way; Main does not check the result, so
        /// the run goes on.
        /// </summary>
        public static bool SaveRasterPage(PDFFile file, int page, string sFileout, int resolution, string color, ImageFormat imgFormat, string infile)
        {
            Bitmap b;
            if(color=="BW")
                b = file.GetBWPageImage(page, resolution);
            else
                b = file.GetPageImage(page, resolution);
            try
            {
                if (imgFormat.Equals(ImageFormat.Tiff))
                {
                    EncoderParameters ep = new EncoderParameters(1);
                    // CCITT group 4 compression is meant for one-bit images; colour pages take LZW.
                    ep.Param[0] = new EncoderParameter(Encoder.Compression, (long)(color == "BW" ? EncoderValue.CompressionCCITT4 : EncoderValue.CompressionLZW));
                    ImageCodecInfo ici = GetEncoderInfo("image/tiff");
                    b.Save(sFileout, ici, ep);
                }
                else if (imgFormat.Equals(ImageFormat.Jpeg))
                {
                    ImageCodecInfo myImageCodecInfo;
                    myImageCodecInfo = GetEncoderInfo("image/jpeg");
                    System.Drawing.Imaging.Encoder myEncoder;
                    EncoderParameter myEncoderParameter;
                    EncoderParameters myEncoderParameters;
                    myEncoder = System.Drawing.Imaging.Encoder.Quality;
                    myEncoderParameters = new EncoderParameters(1);
                    // Sets JPEG quality to 98 on the 0 to 100 scale.
                    myEncoderParameter = new EncoderParameter(myEncoder, (long)98);
                    myEncoderParameters.Param[0] = myEncoderParameter;

                    b.Save(sFileout, myImageCodecInfo, myEncoderParameters);
                }
                else if (imgFormat.Equals(ImageFormat.Png))
                {
                    // PNG uses the built-in encoder with no parameters.
                    b.Save(sFileout, ImageFormat.Png);
                }
                Console.WriteLine("Page saved: {0} ", sFileout);
            }
            catch (Exception exp)
            {
                Console.WriteLine("Error saving: {0} - {1} - {2}", infile, sFileout, exp.Message);
                return false;
            }
            finally
            {
                b.Dispose();
            }
            return true;
        }


        /// <summary>
        /// Scans the installed image encoders for the first one whose MIME type matches exactly,
        /// and returns null if none does.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }


    }
}
