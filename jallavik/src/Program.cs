/*
 * Dispatches the first argument as a mode to the matching cmis_connect call with the next two
 * arguments, and prints usage otherwise.
 */
using System;

namespace jallavik
{
    static class Program
    {
        public static void Main(string[] args)
        {
            // Fewer than three arguments leave mode empty, so args[1] and args[2] are read only
            // when present.
            string mode = args.Length >= 3 ? args[0] : "";
            if (mode == "cmis_connect_info")
                cmis_connect.cmis_connect_info(args[1], args[2]);
            else if (mode == "cmis_repository_info")
                cmis_connect.cmis_repository_info(args[1], args[2]);
            else if (mode == "upload_batch")
                cmis_connect.upload_batch(args[1], args[2]);
            else
                Console.WriteLine("usage: jallavik.exe cmis_connect_info|cmis_repository_info|upload_batch input.xml result.xml");
        }
    }
}
