using System;
using System.Collections.Generic;
using System.IO ;
using System.Text;

namespace SysLib.DataAccess.Natives {

    public static class DBFUtils {
        /// <summary>
        /// Only these two values are handled by TextPadding; any other leaves the result all
        /// padding bytes.
        /// </summary>
        public const int ALIGN_LEFT = 10, ALIGN_RIGHT = 12;

        /// <summary>
        /// Fills in the byte array with the specified value.
        /// </summary>
        /// <param name="anArray">The byte array being filled.</param>
        /// <param name="value">The fill value.</param>
        /// <returns>The filled byte array.</returns>
        public static Byte[] FillArray( Byte[] anArray, Byte value ) {
            for ( int i = 0 ; i < anArray.Length ; i++ ) {
                anArray[ i ] = value;
            }
            return (anArray);
        }


        /// <summary>
        /// Removes the space bytes from the given input array.
        /// </summary>
        /// <param name="arr">Byte array to be filtered.</param>
        /// <returns>Filtered byte array.</returns>
        public static Byte[] TrimLeftSpaces( Byte[] arr ) {
            // Removes every space byte, not only leading ones: "A B " becomes "AB".
            List<Byte> aList = new List<byte>( arr.Length );
            for ( int i = 0 ; i < arr.Length ; i++ ) {
                if ( arr[ i ] != 32 ) {
                    aList.Add( arr[ i ] );
                }
            }
            return aList.ToArray();
        }


        public static Byte[] TextPadding( string text, System.Text.Encoding charEncoding, int length ) {
            return TextPadding( text, charEncoding, length, ALIGN_LEFT );
        }


        public static Byte[] TextPadding( string text, System.Text.Encoding charEncoding, int length, int alignment ) {
            return TextPadding( text, charEncoding, length, alignment, 32 );
        }


        /// <summary>
        /// Text of at least length characters is cut to at most length bytes and not padded. Text null
        /// throws. Example: "AB", length 5, ALIGN_RIGHT gives 32 32 32 'A' 'B'.
        /// </summary>
        public static Byte[] TextPadding( string text, System.Text.Encoding charEncoding, int length, int alignment, Byte paddingByte ) {
            System.Text.Encoding encoding = charEncoding;
            if ( text.Length >= length ) {
                Byte[] cut = encoding.GetBytes( text.Substring( 0, length ) );
                if ( cut.Length > length ) { System.Array.Resize( ref cut, length ); }
                return (cut);
            }
            Byte[] asciibytes = FillArray( new Byte[ length ], paddingByte );
            Byte[] textBytes = encoding.GetBytes( text );
            int count = Math.Min( textBytes.Length, length );
            int start;
            switch ( alignment ) {
                case ALIGN_LEFT: {
                    System.Array.Copy( textBytes, 0, asciibytes, 0, count );
                    break;
                }
                case ALIGN_RIGHT: {
                    start = length - count;
                    System.Array.Copy( textBytes, 0, asciibytes, start, count );
                    break;
                }
            }
            return asciibytes;
        }


        /// <summary>
        /// Example: fieldLength 8 and sizeDecimalPart 2 give mainDigitCount 5 and format
        /// "#####.00". 3.14159 becomes "    3.14", and 0.5 becomes ".50" because '#' drops a
        /// leading zero.
        /// </summary>
        public static Byte[] NumericFormating( System.IFormattable doubleNum, System.Text.Encoding charEncoding,
                                                int fieldLength, int sizeDecimalPart ) {
            // Get the size of the main digits
            // First get the total non main digits
            // For e.g last two columns for decimals and other one for decimal point
            int decimalDigits;
            if ( sizeDecimalPart <= 0 ) {
                decimalDigits = 0;
            }
            else {
                decimalDigits = sizeDecimalPart + 1;
            }

            int mainDigitCount = fieldLength - decimalDigits;
            StringBuilder format = new StringBuilder( fieldLength );

            // Append the main digits
            for ( int i = 0 ; i < mainDigitCount ; i++ ) {
                format.Append( "#" );
            }


            // append the decimals.
            if ( sizeDecimalPart > 0 ) {
                format.Append( "." );
                for ( int i = 0 ; i < sizeDecimalPart ; i++ ) {
                    format.Append( "0" );
                }
            }

            // Now do the padding and return
            return TextPadding( doubleNum.ToString( format.ToString(), System.Globalization.NumberFormatInfo.InvariantInfo ), charEncoding, fieldLength, ALIGN_RIGHT );
        }


        public static bool Contains(Byte[] arr ,Byte value) {
            return Array.Exists<byte>(arr, anItem=> anItem == value);
        }
    }


    /// <summary>
    /// Summary description for DBFException.
    /// </summary>
    public class DBFException : System.IO.IOException {
        /// <summary>
        /// Derives from IOException, so IOException handlers also catch it.
        /// </summary>
        public DBFException()
            : base() {
        }
        public DBFException( string msg )
            : base( msg ) {
        }
        public DBFException( string msg, Exception internalException )
            : base( msg, internalException ) {
        }
    }
}
