/*
 * Converts text to and from quoted-printable form. In this form, bytes outside the plain printable
 * set are written as '=' plus two uppercase hex digits, and long lines are split by soft breaks
 * ('=' at line end). Decode reads the input line by line and keeps escaped bytes in a pending run.
 * Flush turns that run into text with the caller's encoding, so a multi-byte character spread over
 * several escapes decodes as one. Encode turns the input into bytes with the caller's encoding and
 * writes each byte literally or escaped. It uses buffCheck to track output line length and insert
 * soft breaks before 76 characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetAnalyzer.Unitls {
    public class QuotedPrintable {

        /// <summary>
        /// Lines come from StringReader.ReadLine, which strips CR and LF, so every hard break in
        /// the result is written as CRLF whatever the input used.
        /// </summary>
        public static string Decode(string input,Encoding encoding) {
            StringBuilder sb = new StringBuilder();
            // 连续的 =XX 转义（跨软换行也算）是一段字节，遇到其它字符或硬换行时按所选编码一次解码
            List<byte> run = new List<byte>();
            using(var sr = new StringReader(input)) {
                string line = sr.ReadLine();
                while(line != null) {
                    var buff_append = true;
                    // Encoding.ASCII turns any non-ASCII character into '?', which then passes
                    // through as a literal; control characters other than tab match no branch and
                    // are dropped.
                    byte[] bytes = Encoding.ASCII.GetBytes(line.ToCharArray());
                    for(var index = 0 ; index < bytes.Length ; index++) {
                        // 33 !
                        // 60 <
                        // 62 >
                        // 126 ~
                        if((bytes[index] >= 33 && bytes[index] <= 60)
                        || (bytes[index] >= 62 && bytes[index] <= 126)// printable US-ASCII Character
                        || bytes[index] == (byte)(char)9 // tab character
                        || bytes[index] == (byte)(char)32 // space character
                        ) {
                            // A literal character ends the pending byte run, so the run is decoded
                            // first to keep the output in input order.
                            Flush(sb,run,encoding);
                            sb.Append(Convert.ToChar(bytes[index]));
                        }
                        else if(bytes[index] == (byte)'=') {
                            // An '=' as the last byte is a soft break: no CRLF is added before the
                            // next line, so escaped bytes on both sides stay in one run.
                            if(index == bytes.Length - 1) {
                                // = 이 맨 마지막에 붙을 경우 다음 줄을 붙이지 않는다
                                buff_append = false;
                                break;
                            }
                            else {
                                // "=3D" too is a byte of the run, so '=' comes out right in any encoding
                                run.Add(Convert.ToByte( Convert.ToChar(bytes[index+1]).ToString() + Convert.ToChar(bytes[index+2]).ToString() , 16));
                                // Skips the two hex digits; the loop's own increment moves past the last one.
                                index++;
                                index++;
                            }
                        }
                    }
                    line = sr.ReadLine();

                    // A hard break is written only between two lines, so a line break at the very
                    // end of the input does not appear in the result.
                    if(line != null && buff_append) {
                        Flush(sb,run,encoding);
                        sb.Append("\r\n");
                    }
                }
            }
            // Decodes bytes still pending when the input ends in escapes.
            Flush(sb,run,encoding);
            return sb.ToString();
        }

        /// <summary>
        /// Decodes all collected bytes in one call and empties the list so the next run starts
        /// fresh.
        /// </summary>
        static void Flush(StringBuilder sb,List<byte> run,Encoding encoding) {
            sb.Append(encoding.GetString(run.ToArray()));
            run.Clear();
        }

        public static string Encode(string input,Encoding encoding) {
            // Number of characters already on the current output line, kept under 76 by buffCheck.
            int lineBufferCount = 0;
            byte[] bytes = encoding.GetBytes(input.ToCharArray());
            StringBuilder sb = new StringBuilder();
            for(var index = 0 ; index < bytes.Length ; index++) {
                // CRLF and a lone LF both become a CRLF hard break and reset the count; a lone CR
                // is not treated as a break and is escaped as =0D.
                if(bytes[index] == 10 || bytes[index] == 13) {
                    if(bytes[index] == 13 && getByte(index,bytes,1) == 10) {
                        // \r\n
                        buffCheck(76,ref lineBufferCount,0,sb);
                        sb.Append("\r\n");
                        lineBufferCount = 0;
                        // Skips the LF of the CRLF pair.
                        index++;
                    }
                    else {
                        if(bytes[index] == 10) {
                            // \n
                            buffCheck(76,ref lineBufferCount,0,sb);
                            sb.Append("\r\n");
                            lineBufferCount = 0;
                        }
                        else if(bytes[index] == 13) {
                            // \r
                            buffCheck(76,ref lineBufferCount,3,sb);
                            sb.Append("=" + getHex(bytes[index]));
                        }
                    }
                }
                else {
                    //33 !
                    //60 <
                    if((bytes[index] >= 33 && bytes[index] <= 60)
                        || (bytes[index] >= 62 && bytes[index] <= 126)// printable US-ASCII Character
                        ) {
                        // '=' (61) lies in neither range, so it takes the escape branch as =3D;
                        // literal characters here count as 1 inside buffCheck.
                        buffCheck(76,ref lineBufferCount,1,sb);
                        sb.Append(Convert.ToChar(bytes[index]));
                    }
                    else if(bytes[index] == (byte)(char)9 || bytes[index] == (byte)(char)32) {
                        // tab character or space character
                        buffCheck(76,ref lineBufferCount,0,sb);
                        sb.Append(Convert.ToChar(bytes[index]));
                        // Tab and space were checked with length 0, so the count is advanced by
                        // hand here.
                        lineBufferCount++;
                    }
                    else {
                        // Every other byte, including each byte of a multi-byte character, becomes
                        // three characters, e.g. 233 gives =E9.
                        buffCheck(76,ref lineBufferCount,3,sb);
                        sb.Append("=" + getHex(bytes[index]));
                    }
                }
            }
            return sb.ToString();

        }

        /// <summary>
        /// Decides whether the next token fits. For example, with 73 used and a 3-character escape
        /// next, 73+3+1=77 is not below 76, so a soft line break ("=" CRLF) is appended and the count restarts at 3.
        /// </summary>
        static void buffCheck(int max,ref int nowDataLen,int nextDataLen,StringBuilder sb) {
            // max = 76
         
            if(nowDataLen + 1 == max) {
                //마지막 문자열이 '=' 인 경우임
                sb.Append("=\r\n");   //soft line break
                // With 75 characters on the line, a soft-break '=' would make 76, so the break is
                // written now whatever the next token's length.
                nowDataLen = nextDataLen;
            }
            else if(nowDataLen + nextDataLen + 1 < max) {
                // The token fits, e.g. 10 used and 1 next gives 12 < 76, so the count becomes 11;
                // the +1 keeps room for a later soft-break '='.
                nowDataLen = nowDataLen + nextDataLen;
            }
            else {
                sb.Append("=\r\n");   //soft line break
                nowDataLen = nextDataLen;
            }
        }

        /// <summary>
        /// Returns the byte next positions after now, or -1 when that index falls outside the
        /// array, so a CR as the final byte is handled as a lone CR.
        /// </summary>
        static int getByte(int now,byte[] bytes,int next) {
            var index = now + next;
            if(!(index >= 0 && index <= bytes.Length - 1) || bytes.Length == 0) return -1;
            else return bytes[index];
        }

        static string getHex(byte d) {
            // Base-16 conversion has no leading zero, e.g. 10 gives "a", upper-cased to "A" and
            // padded to "0A".
            var t = Convert.ToString(d,16).ToUpper();
            return t.Length == 2 ? t : "0" + t;
        }
    }
}
