/*
 * Command-line entry point. It checks its arguments, verifies a check value tied to the input
 * path, and then runs the one processing mode named by the first argument. The first four
 * arguments are always mode, input file, output path and check value, and each mode reads its own
 * extra arguments after them. The image, text and page extraction modes report success or bad
 * arguments through WriteOutXml as a small XML file holding a code and an error text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using System.Xml;

namespace velbenia
{
    class Program
    {
        [STAThread]
        private static void WriteHelp(){
        Assembly executingAssembly = Assembly.Load(Assembly.GetExecutingAssembly().FullName);

         object[] attributes = executingAssembly.GetCustomAttributes(true);
         foreach (Attribute attribute in attributes)
         {
            if (attribute is AssemblyTitleAttribute)
               Console.WriteLine("Assembly Title: \t" +
                  ((AssemblyTitleAttribute)attribute).Title );
            if (attribute is AssemblyDescriptionAttribute)
               Console.WriteLine("Assembly Description: \t" +
                  ((AssemblyDescriptionAttribute)attribute).Description);
            if (attribute is AssemblyCopyrightAttribute)
               Console.WriteLine("Assembly Copyright: \t" +
                  ((AssemblyCopyrightAttribute)attribute).Copyright);
         }
         Console.WriteLine("Assembly Version: \t" +
               Assembly.GetExecutingAssembly().GetName().Version);
         Console.WriteLine("");
         Console.WriteLine("usage:");
         Console.WriteLine("velbenia.exe [mode] [input file] [result xml] [securitycheck]");
        }

		/// <summary>
		/// Writes a result file holding nCode as the outcode attribute and errorText as a child
		/// element; Main passes 0 for success and 1 for argument errors. The old file is deleted
		/// first. File.Delete does not fail on a missing file but does on an empty or invalid path,
		/// so a call with "" prints the delete error and writes nothing.
		/// </summary>
		static public void WriteOutXml(int nCode,String outxml, String errorText)
		{
			try
			{
				File.Delete(outxml);
			}
			catch (System.Exception e)
			{
				Console.WriteLine("");
				Console.WriteLine("File delete error: {0}", e.ToString());
				return;
			}

			XmlTextWriter writer = null;

			try
			{
				// Creating the writer can fail, e.g. when the directory does not exist; then only
				// the message is printed.
				writer = new XmlTextWriter(outxml, null);
			}
			catch (System.Exception e)
			{
				Console.WriteLine("");
				Console.WriteLine("Cannot create outxml {0}: {1}", outxml, e.ToString());
				return;
			}
			writer.WriteStartElement("velbenia_info");
			writer.WriteAttributeString("outcode", nCode.ToString());
			writer.WriteElementString("errortext",errorText);
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
		}

		/// <summary>
		/// Returns the MD5 of the ASCII bytes of input as 32 uppercase hex digits. Characters
		/// outside ASCII become '?' before hashing, so they all hash alike.
		/// </summary>
		public static string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gives the same 32-digit uppercase hex form as CalculateMD5Hash, but takes its bytes from
        /// Encoding.Default, whose code page depends on the platform, so the two can differ for
        /// non-ASCII input. BitConverter yields pairs such as "AB-CD", and the dashes are removed.
        /// </summary>
        public static string CalculateMD5Hash2(string input)
        {
            // Use input string to calculate MD5 hash
            System.Security.Cryptography.MD5CryptoServiceProvider ret1 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            byte[] inputBytes = System.Text.Encoding.Default.GetBytes(input);
            byte[] hash = ret1.ComputeHash(inputBytes);

            string hex = BitConverter.ToString(hash);
            string retresult = hex.Replace("-", "");
            return retresult;
        }

        static void Main(string[] args)
        {
                // With fewer than four arguments only the help is shown.
                if (args == null || args.GetLength(0) < 4)
                {
                    WriteHelp(); 
                    return;
                }
                string mode = args[0];
                string infile = args[1];
                string outxml = args[2];
                string securitycheck = args[3];

                Console.WriteLine("input file: \t" + infile);
                Console.WriteLine("out file: \t" + outxml);

                // Unless the fixed key is given, the fourth argument must be the MD5 of a fixed
                // prefix followed by the input path exactly as typed. So the same file given by a
                // relative path and by an absolute path needs different values.
                if (securitycheck != "DEBUG_KEY_PLACEHOLDER")
                {
                    string md5hash = CalculateMD5Hash2("SECURITY_SALT_PLACEHOLDER" + infile);
                    // The computed hash is uppercase hex, so uppercasing the given value lets
                    // lower-case input match too.
                    securitycheck = securitycheck.ToUpper();
                    if (md5hash != securitycheck)
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Security error");
                        return;
                    }
                }

                // Removes a stale output file before generating, and stops if it cannot be
                // removed. A mode that matches no branch ends without any message or result file.
                if (mode == "GENERATEPDFT")
                {
                    try
                    {
                        File.Delete(outxml);
                    }
                    catch (System.Exception e)
                    {
                        Console.WriteLine("");
                        Console.WriteLine("File delete error: {0}", e.ToString());
                        return;
                    }

                    PDFTGenerator ppdft = new PDFTGenerator();
                    ppdft.DoGeneratePDFt(infile, outxml);
                }
                else if (mode == "JOINPDFT")
                {
                    try
                    {
                        File.Delete(outxml);
                    }
                    catch (System.Exception e)
                    {
                        Console.WriteLine("");
                        Console.WriteLine("File delete error: {0}", e.ToString());
                        return;
                    }

                    PDFTJoinPages ppdft = new PDFTJoinPages();
                    ppdft.DoGeneratePDFt(infile, outxml);
                }
                else if (mode == "EXTRACT_IMAGES")
                {
                    // Positions 4 to 7 are optional and read only when present: 4 is a numeric
                    // option (default 1), 5 the result XML, 6 the page selection, and 7 equal to
                    // "1" to extract original pages.
                    ImageExtractor ie = new ImageExtractor();
                    int img_extract_option = 1;
                    if (args.GetLength(0) > 4)
                    {
                        string option = args[4];
                        // An option that is not a number is reported in the result XML, which is
                        // the sixth argument, as ExtractImages does with its errors.
                        if (!int.TryParse(option, out img_extract_option))
                        {
                            // Without a sixth argument the path is empty, so WriteOutXml prints a
                            // delete error and no result file appears.
                            WriteOutXml(1, args.GetLength(0) > 5 ? args[5] : "", "Option " + option + " is not a number");
                            return;
                        }
                    }
                    String resultxml = "";
                    if (args.GetLength(0) > 5)
                        resultxml = args[5];

                    String pages = "";
                    if (args.GetLength(0) > 6)
                        pages = args[6];

                    bool bExtractOriginalPages = false;
                    if (args.GetLength(0) > 7)
                    {
                        if (args[7] == "1")
                            bExtractOriginalPages = true;
                    }

                    // When the extractor returns false, nothing is written here.
                    if (ie.ExtractImages(infile, outxml, img_extract_option, resultxml, pages, bExtractOriginalPages) == true)
                    {
                        // Success is written to the result XML, the sixth argument; outxml is the
                        // prefix of the image files here.
                        WriteOutXml(0, resultxml, "");
                        return;
                    }
                }
                else if (mode == "EXTRACT_TEXT")
                {
                    // Needs seven arguments: 4 is the page selection, 5 and 6 are the X and Y
                    // resolutions as integers, and an optional eighth names the result XML.
                    if (args.GetLength(0) < 7)
                    {
                        WriteHelp();
                        return;
                    }
                    string pages = args[4];
                    string resXText = args[5];
                    string resYText = args[6];
                    String resultxml = "";
                    if (args.GetLength(0) > 7)
                        resultxml = args[7];

                    int resX, resY;
                    // Both resolutions must parse as integers: "300" works, but "300.0" does not,
                    // since int.TryParse rejects a decimal point.
                    if (!int.TryParse(resXText, out resX) || !int.TryParse(resYText, out resY))
                    {
                        WriteOutXml(1, resultxml, "Resolution " + resXText + " x " + resYText + " is not a number");
                        return;
                    }

                    PDFExtractText px = new PDFExtractText();
                    // On success code 0 is written; a false result writes nothing here.
                    if (px.ExtractText(infile, outxml, resultxml, pages, resX, resY) == true)
                    {
                        WriteOutXml(0, resultxml, "");
                        return;
                    }
                }
                else if (mode == "EXTRACT_PAGES")
                {
                    // Also requires seven arguments, yet only positions 4 and 7 are read, so 5 and
                    // 6 must be present but are ignored.
                    if (args.GetLength(0) < 7)
                    {
                        WriteHelp();
                        return;
                    }
                    string pages = args[4];
                    String resultxml = "";
                    if (args.GetLength(0) > 7)
                        resultxml = args[7];

                    PDFExtractPages px = new PDFExtractPages();
                    if (px.ExtractPages(infile, outxml, resultxml, pages) == true)
                    {
                        WriteOutXml(0, resultxml, "");
                        return;
                    }
                }
                else if (mode == "ORIENTATE_PDF")
                {
                    if (args.GetLength(0) < 3)
                    {
                        WriteHelp();
                        return;
                    }
                    PDFOrientate po = new PDFOrientate();
                    po.DoOrientatePDF(infile, outxml);
                }
        }

    }
}
