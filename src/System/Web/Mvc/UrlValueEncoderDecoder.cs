/*
 * Encodes text for a URL segment: letters, digits, underscore, hyphen and period pass through, any
 * other character becomes its UTF-8 bytes written as $ plus two lowercase hex digits, and a space
 * becomes +. DecodeString reverses this, so "a/b c" encodes to "a$2fb+c" and decodes back.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Web.Mvc {

    public static class UrlValueEncoderDecoder {

        //Encoded $2f     Decoded /
        //Encoded $3a     Decoded :
        //Encoded $23     Decoded #
        //Encoded $3f     Decoded ?
        //Encoded $3d     Decoded =

        //Valid chars
        private static HashSet<char> ValidChars;
        static UrlValueEncoderDecoder() {

            //Const chars
            string validChars = @"abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_-.";

            //Initializing the HashSet of valid char
            ValidChars = new HashSet<char>(validChars.ToCharArray());

        }



        public static string EncodeObject(object value) {

            if (value == null)
                return null;

            return EncodeString(value.ToString());

        }

        public static string EncodeString(string value) {

            if (value == null)
                return null;

            //char array
            char[] chars = value.ToCharArray();

            //StringBuilder
            var stringBuilder = new StringBuilder();

            for (int i = 0; i < chars.Length; i++) {
                char c = chars[i];

                if (ValidChars.Contains(c))
                    stringBuilder.Append(c);

                else {
                    // A surrogate pair (such as an emoji) is one character and is encoded whole
                    int length = char.IsSurrogatePair(value, i) ? 2 : 1;
                    var bytes = Encoding.UTF8.GetBytes(chars, i, length);
                    // Skips the low surrogate, which was already encoded together with the high
                    // one.
                    i += length - 1;
                    foreach (byte b in bytes)
                        stringBuilder.AppendFormat("${0:x2}", b);
                }
            }

            // Since $ itself encodes to $24, a $20 can only come from a space, so this replace
            // alters nothing else.
            return stringBuilder.ToString().Replace("$20", "+");

        }

        public static string DecodeString(string value) {

            if (value == null)
                return value;

            // Done before hex decoding, so an encoded plus ($2b) still decodes to a literal +.
            value = value.Replace("+", " ");

            // Matches whole runs of escapes so multi-byte characters decode together, so "$c3$a9"
            // gives bytes C3 A9 and then "é".
            var urlDecodingRegEx = new Regex(@"(\$[0-9a-fA-F]{2})+");

            value = urlDecodingRegEx.Replace(value, match => {
                //Decode
                byte[] bytes = new byte[match.Value.Length / 3];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = byte.Parse(match.Value.Substring(i * 3 + 1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                return Encoding.UTF8.GetString(bytes);
            });

            return value;

        }

    }

}
