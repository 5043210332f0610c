/*
 * Replaces the five XML-special characters with named entity references and copies all others
 * unchanged, so one result fits element content and attributes in either quote style.
 */
using System;
using System.Text;

namespace velbenia
{
    /// <summary>
    /// Escapes text for XHTML element content and attribute values.
    /// </summary>
    static class XmlTextEncoder
    {
        public static string Encode(string text)
        {
            // Input length is only a starting capacity, since escapes lengthen the output: "a<b"
            // becomes six characters. Null text throws here.
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append("&quot;"); break;
                    case '\'': sb.Append("&apos;"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
