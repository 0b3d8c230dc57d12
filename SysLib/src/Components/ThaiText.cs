/*
 * Lays out Thai text, given as code page 874 bytes, as three printer rows, so that marks written
 * above or below a letter print on their own rows over or under it. Each Format3Line overload
 * walks the input once. It sends base characters to a centre row, and upper vowels, tone marks and
 * lower vowels to rows of their own at the column of the base character before them, merging an
 * upper vowel and a following tone mark into one combined code. The rows are then joined, with
 * separator bytes, between an ESC '3' prefix and suffix. EscapeCommandPrinter.Print passes its
 * encoded text to the one-argument overload when SupportThai is set, while ConvertThaiL and Space
 * serve only the two-argument overload.
 */
using System;

namespace SysLib.Components
{
    /// <summary>
    /// Holds only static members, and with no access modifier it is internal to its assembly.
    /// </summary>
    class ThaiText
    {
        /// <summary>
        /// Classifies one byte for the two-argument Format3Line. 1 means a mark kept unchanged on
        /// the upper row (231, 236, 237), 3 means a lower-row mark (216 to 218), and 2 means
        /// anything printed on the centre row. Upper vowels 209 and 212 to 215 return the first of
        /// their combined codes, and tone marks 232 to 235 return 140 to 143, so the caller can add
        /// an offset for the tone mark that follows.
        /// </summary>
        private static byte ConvertThaiL(byte bytetoconvert)
        {
            byte input = bytetoconvert;
            switch (input)
            {
                case 209: return (byte)(146);
                case 212: return (byte)(150);
                case 213: return (byte)(155);
                case 214: return (byte)(219);
                case 215: return (byte)(251);
                case 216: return (byte)(3);
                case 217: return (byte)(3);
                case 218: return (byte)(3);
                case 231: return (byte)(1);
                case 232: return (byte)(140);
                case 233: return (byte)(141);
                case 234: return (byte)(142);
                case 235: return (byte)(143);
                case 236: return (byte)(1);
                case 237: return (byte)(1);
            }
            return 2;
        }

        /// <summary>
        /// Builds Length spaces one at a time. Zero or a negative Length gives an empty string,
        /// which is what the callers get when a row already reaches the centre row's last column.
        /// </summary>
        public static string Space(int Length)
        {
            string str = "";
            for(int i=0;i<Length ;i++)
            {
                str += " ";
            }
            return str;
        }

        /// <summary>
        /// Builds the three rows as strings, one char per byte: textC is the centre row, textL the
        /// upper row and textH the lower row. Before each mark the upper or lower row is padded
        /// with spaces, so the mark lands in the column of the last centre character. The loop
        /// reads one byte ahead to merge a vowel or tone mark with what follows it.
        /// </summary>
        public static byte[] Format3Line(byte[] bytes, int nouse)
        {
            string textL = "";
            string textC = "";
            string textH = "";
            byte check;
            byte checkL;
            byte checkInput;
            byte next;

            // A for loop, so that "i = i + 1" skips the byte a combined code has taken.
            for (int i = 0; i < bytes.Length; i++)
            {
                checkInput = bytes[i];
                check = ConvertThaiL(checkInput);
                switch (check)
                {
                    case 1:
                        // For example, with textC 3 chars long and textL empty, Space(3 - 0 - 1)
                        // adds 2 spaces, so the mark sits at index 2, over the third centre char.
                        textL += Space(textC.Length - textL.Length - 1) + (char)checkInput;
                        break;
                    case 2:
                        textC += (char)checkInput;
                        break;
                    case 3:
                        textH += Space(textC.Length - textH.Length - 1) + (char)checkInput;
                        break;
                    default:
                        // On the last byte there is nothing to merge with, so the original byte
                        // goes to the upper row unchanged, not its classified code.
                        if (i >= bytes.Length - 1)
                        {
                            textL += Space(textC.Length - textL.Length - 1) + (char)checkInput;
                        }
                        else
                        {
                            checkL = ConvertThaiL(bytes[i + 1]);
                            next = bytes[i + 1];
                            // When the next byte is a centre or lower-row character other than
                            // 211, there is nothing to combine, so the current byte goes to the
                            // upper row as it was read.
                            if ((checkL == 2 && next != 211 && next != 236) || (checkL == 3 && next != 211 && next != 236))
                            {
                                textL += Space(textC.Length - textL.Length - 1) + (char)checkInput;
                            }
                            else if (check >= 140 && check <= 143)
                            {
                                // A tone mark (check 140 to 143) followed by 211 writes the tone
                                // code to the upper row and 210 to the centre row, then skips the
                                // 211. So 232, 211 after a centre char gives 140 above and 210 in
                                // the centre.
                                if (next == 211)
                                {
                                    textL += Space(textC.Length - textL.Length - 1) + (char)check;
                                    textC += (char)210;
                                    i = i + 1;
                                }
                                else
                                {
                                    textL += Space(textC.Length - textL.Length - 1) + (char)check;
                                }
                            }
                            else
                            {
                                // Here the current byte is an upper vowel and check holds its
                                // first combined code. A following tone mark 232 to 235 adds 0 to
                                // 3; for example, 213 followed by 234 gives 155 + 2 = 157. Either
                                // way i = i + 1 skips the merged tone byte.
                                switch (next)
                                {
                                    case 232:
                                        textL += Space(textC.Length - textL.Length - 1) + (char)check;
                                        i = i + 1;
                                        break;
                                    case 233:
                                        textL += Space(textC.Length - textL.Length - 1) + (char)(check + 1);
                                        i = i + 1;
                                        break;
                                    case 234:
                                        textL += Space(textC.Length - textL.Length - 1) + (char)(check + 2);
                                        i = i + 1;
                                        break;
                                    case 235:
                                        textL += Space(textC.Length - textL.Length - 1) + (char)(check + 3);
                                        i = i + 1;
                                        break;
                                    case 236:
                                        // Only code 150 (byte 212) has a separate code for 236,
                                        // giving 150 + 4 = 154, the same value the other overload
                                        // writes. The others use check + 3.
                                        if (check == 150)
                                        {
                                            textL += Space(textC.Length - textL.Length - 1) + (char)(check + 4);
                                        }
                                        else
                                        {
                                            textL += Space(textC.Length - textL.Length - 1) + (char)(check + 3);
                                        }
                                        i = i + 1;
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
            // The output holds the 3-byte prefix and the three rows, with one separator byte after
            // each of the first two rows. endLength counts the final separator together with the 4
            // closing bytes.
            int startLength = 3;
            int endLength = 5;
            byte[] bytesOutput = new byte[startLength + textL.Length + 1 + textC.Length + 1 + textH.Length + endLength];

            // Bytes 27 and 51 form ESC '3' followed by its parameter byte, the same command
            // InitPrinter sends. The suffix repeats it with parameter 6.
            bytesOutput[0] = 27;
            bytesOutput[1] = 51;
            bytesOutput[2] = 16;
            int Index = startLength + 0;
            for (int j = 0; j < textL.Length; j++)
            {
                // The byte cast loses nothing, since every char added to a row is either an input
                // byte value, a code from 140 to 255, or a space.
                bytesOutput[Index++] = (byte)textL[j];
            }
            bytesOutput[Index++] = 16;
            for (int j = 0; j < textC.Length; j++)
            {
                bytesOutput[Index++] = (byte)textC[j];
            }
            bytesOutput[Index++] = 16;
            for (int j = 0; j < textH.Length; j++)
            {
                bytesOutput[Index++] = (byte)textH[j];
            }
            bytesOutput[Index++] = 19;

            bytesOutput[Index++] = 27;
            bytesOutput[Index++] = 51;
            bytesOutput[Index++] = 6;
            bytesOutput[Index++] = 16;
            return bytesOutput;
        }

        /// <summary>
        /// Does the same three-row layout with fixed 200-byte rows indexed by column. strLength
        /// counts columns: each centre character opens a new one, and marks write into column
        /// strLength - 1. The input must yield at most 200 columns, or the row indexing throws.
        /// </summary>
        public static byte[] Format3Line(byte[] byteinput)
        {
            byte[] textL = new byte[200];
            byte[] textC = new byte[200];
            byte[] textH = new byte[200];

            bool checkL = false;
            int strLength = 0;
            //-------------- Set all data in tmp char already so length must be 200 or more that 200
            for (int i = 0; i < 200; i++)
            {
                // Filling every row with 32 first makes any column with no mark print a space on
                // the upper and lower rows.
                textL[i] = 32;
                textC[i] = 32;
                textH[i] = 32; 
            }
            //---------------
            for (int i = 0; i < byteinput.Length-1; i++)
            {
                // The loop stops one byte short, so in2 is always in range but the last byte is
                // never laid out. Print appends a space before encoding, so a call from there
                // drops that space. Input of zero or one byte runs no iterations and returns 3 + 2
                // + 5 = 10 bytes.
                byte in1 = byteinput[i];
                byte in2 = byteinput[i + 1];
                switch (in1)
                {
                    case 209:
                        {
                            // checkL is set on every byte and never cleared, so this increment
                            // happens only when the input starts with a mark. That mark gets a
                            // column of its own, with a space in the centre row.
                            if (!checkL)
                                strLength = strLength + 1;
                            checkL = true;
                            // 209 followed by a tone mark 232 to 235 becomes one code from 146 to
                            // 149 on the upper row, and the tone byte is skipped. Otherwise 209
                            // itself is stored. Bytes 212 to 215 below follow the same pattern
                            // with their own code ranges.
                            if (in2 == 232)
                            {
                                textL[strLength - 1] = 146;
                                i = i + 1;
                            }
                            else if (in2 == 233)
                            {
                                textL[strLength - 1] = 147;
                                i = i + 1;
                            }
                            else if (in2 == 234)
                            {
                                textL[strLength - 1] = 148;
                                i = i + 1;
                            }
                            else if (in2 == 235)
                            {
                                textL[strLength - 1] = 149;
                                i = i + 1;
                            }
                            else
                            {
                                textL[strLength - 1] = 209;
                            }
                        } break;
                    case 212:
                        {
                            if (!checkL)
                                strLength = strLength + 1;
                            checkL = true;
                            if (in2 == 232)
                            {
                                textL[strLength - 1] = 150;
                                i = i + 1;
                            }
                            else if (in2 == 233)
                            {
                                textL[strLength - 1] = 151;
                                i = i + 1;
                            }
                            else if (in2 == 234)
                            {
                                textL[strLength - 1] = 152;
                                i = i + 1;
                            }
                            else if (in2 == 235)
                            {
                                textL[strLength - 1] = 153;
                                i = i + 1;
                            }
                            // Sara i with thanthakhat (236) has its own combined code, as in
                            // the other overload.
                            else if (in2 == 236)
                            {
                                textL[strLength - 1] = 154;
                                i = i + 1;
                            }
                            else
                            {
                                textL[strLength - 1] = 212;
                            }
                        } break;
                    case 213:
                        {
                            if (!checkL)
                                strLength = strLength + 1;
                            checkL = true;
                            if (in2 == 232)
                            {
                                textL[strLength - 1] = 155;
                                i = i + 1;
                            }
                            else if (in2 == 233)
                            {
                                textL[strLength - 1] = 156;
                                i = i + 1;
                            }
                            else if (in2 == 234)
                            {
                                textL[strLength - 1] = 157;
                                i = i + 1;
                            }
                            else if (in2 == 235)
                            {
                                textL[strLength - 1] = 158;
                                i = i + 1;
                            }
                            else
                            {
                                textL[strLength - 1] = 213;
                            }
                        } break;

                    // For 214 the combined codes run from 219 to 222, and for 215 below from 251
                    // to 254, so these rows hold codes above 218 as well.
                    case 214:
                        {
                            if (!checkL)
                                strLength = strLength + 1;
                            checkL = true;
                            if (in2 == 232)
                            {
                                textL[strLength - 1] = 219;
                                i = i + 1;
                            }
                            else if (in2 == 233)
                            {
                                textL[strLength - 1] = 220;
                                i = i + 1;
                            }
                            else if (in2 == 234)
                            {
                                textL[strLength - 1] = 221;
                                i = i + 1;
                            }
                            else if (in2 == 235)
                            {
                                textL[strLength - 1] = 222;
                                i = i + 1;
                            }
                            else
                            {
                                textL[strLength - 1] = 214;
                            }
                        } break;
                    case 215:
                    {
                        if (!checkL)
                            strLength = strLength + 1;
                        checkL = true;
                            if(in2==232)
                            {
                                textL[strLength-1] = 251;
                                i = i + 1;
                            }
                            else if(in2==233)
                            {
                                textL[strLength-1] = 252;
                                i = i + 1;
                            }
                            else if(in2==234)
                            {
                                textL[strLength-1] = 253;
                                i = i + 1;
                            }
                            else if(in2==235)
                            {
                                textL[strLength-1] = 254;
                                i = i + 1;
                            }
                            else
                            {
                                textL[strLength-1] = 215;
                            }
                        } break;
                    // Bytes 216 and 217 go to the lower row, in the column of the preceding centre
                    // character.
                    case 216:
                        {
                        if (!checkL)
                            strLength = strLength + 1;
                        checkL = true;
                            textH[strLength-1] = 216;
                        } break;
                    case 217:
                        {
                        if (!checkL)
                            strLength = strLength + 1;
                        checkL = true;
                            textH[strLength-1] = 217;
                        }break;
                    // Bytes 231, 236 and 237 are never merged here and go to the upper row
                    // unchanged.
                    case 231:
                        {
                        if (!checkL)
                            strLength = strLength + 1;
                        checkL = true;
                            textL[strLength-1] = 231;
                        } break;
                    case 236:
                        {
                        if (!checkL)
                            strLength = strLength + 1;
                        checkL = true;
                            textL[strLength-1] = 236;
                        } break;
                    case 237:
                        {
                        if (!checkL)
                            strLength = strLength + 1;
                            checkL = true;
                            textL[strLength-1] = 237;
                        }break;
                    // A tone mark with no vowel above it goes to the first row over its base
                    // char, as in the other overload.
                    case 232:
                    case 233:
                    case 234:
                    case 235:
                        {
                        if (!checkL)
                            strLength = strLength + 1;
                        checkL = true;
                            textL[strLength-1] = in1;
                        } break;
                    // Any other byte, such as a space or an ASCII character, is a centre
                    // character. It is stored at the next free column, which then becomes the
                    // column that later marks attach to.
                    default:
                        {
                            checkL = true;
                        textC[strLength] = in1;
                        strLength = strLength + 1;
                    } break;
                }
            }
            int startLength = 3;
            int endLength = 5;
            // Every row is written for all strLength columns, so the size is 3 + 3 * strLength + 2
            // + 5. For example, base byte 161 followed by 212, 232 and a trailing space gives
            // strLength 1 and 13 bytes: 27, 51, 16, 150, 10, 161, 10, 32, 13, 27, 51, 6, 16.
            byte[] byteoutput = new byte[startLength + strLength + 1 + strLength + 1 + strLength + endLength];

            byteoutput[0] =(byte)(27);
            byteoutput[1] = (byte)(51);
            byteoutput[2] = (byte)(16);
            int Index = startLength + 0;
            for (int i = 0; i < strLength; i++)
            {
                byteoutput[Index++] = (byte)textL[i];
            }
            // Rows are separated here by line feed (10), where the other overload uses 16.
            byteoutput[Index++] = (byte)(10);
            for (int i = 0; i < strLength; i++)
            {
                byteoutput[Index++] = (byte)textC[i];
            }
            byteoutput[Index++] = (byte)(10);
            for (int i = 0; i < strLength; i++)
            {
                byteoutput[Index++] = (byte)textH[i];
            }
            // Carriage return (13) ends the lower row, and ESC '3' with parameter 6 and a final 16
            // follow it.
            byteoutput[Index++] = (byte)(13);

            byteoutput[Index++] = (byte)(27);
            byteoutput[Index++] = (byte)(51);
            byteoutput[Index++] = (byte)(6);
            byteoutput[Index++] = (byte)(16);
            return byteoutput;
        }
    }
}
