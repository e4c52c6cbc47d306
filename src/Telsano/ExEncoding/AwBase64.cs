/*
 * Converts between byte arrays or text and Base64 using the alphabet with '+' and '/' and '='
 * padding. The constructor fills two lookup tables that every call relies on: _encChar maps a
 * 6-bit value to its character, and _decByte maps a character code back to its 6-bit value or to
 * the NONE or PADDING marker. Encoding packs each 3 bytes into a 24-bit int and emits four
 * characters, padding the last 1 or 2 leftover bytes. Decoding reverses this four characters at a
 * time and reports bad input through an out flag instead of throwing.
 */
using System;
using System.Text;
using System.IO;

namespace Telsano.ExEncoding
{
    /// <summary>
    /// Summary description for Base64.
    /// </summary>
    public class AwBase64
    {
        /// <summary>
        /// NONE means invalid data.
        /// </summary>
        private const byte NONE = 0xff;
        /// <summary>
        /// PADDING means blank data.
        /// </summary>
        private const byte PADDING = 0xfe;

        /// <summary>
        /// Characters used in encoding are stored in this array.
        /// </summary>
        private char[] _encChar = new char[ 64 ];
        /// <summary>
        /// Characters used in decoding are stored in this array.
        /// </summary>
        private byte[] _decByte = new byte[ 256 ];


        /// <summary>
        /// Constructor
        /// </summary>
        public AwBase64()
        {
            // Both tables must be filled here before any encode or decode call, since every method
            // indexes them directly; each instance builds its own copies.
            setupDataForEncode();
            setupDataForDecode();
        }


        /// <summary>
        /// Encode from bytes to Base64.
        /// </summary>
        public string EncodeFromBytes( byte[] srcBytes )
        {
            StringBuilder sb = new StringBuilder();

            int b0, b1, b2,     // Three data to be encoded (1byte * 3 = 24bit)
                o0, o1, o2, o3, // Result of converion (6bit * 4 = 24bit)
                i,              // Index
                t;              // Temporary

            // Only full 3-byte groups are handled here; the loop stops once fewer than 3 bytes
            // remain and leaves i at the first leftover byte, e.g. for 7 bytes it covers 0-2 and
            // 3-5 and leaves i = 6, and for 0 to 2 bytes it never runs and i stays 0.
            for( i=0; i<=srcBytes.Length-3; i+=3 )
            {
                b0 = (int) srcBytes[ i ];
                b1 = (int) srcBytes[ i + 1 ];
                b2 = (int) srcBytes[ i + 2 ];

                // Contact 1 byte * 3 to 1 int(32bit).
                t = 0;
                // Example: the bytes 77, 97, 110 give t = 5046272 + 24832 + 110 = 5071214, which
                // splits below into 19, 22, 5 and 46, that is "TWFu".
                t += b0 << 16;
                t += b1 << 8;
                t += b2 << 0;
                           
                // Take 6 bit. And do AND operation with 0x3f (0000 0000 0011 1111)
                // From the next to low significant bit,
                // bit corresponded to 0 become 0 , bit corresponded to 1 remain the original.
                o0 = ( t >> 18 ) & 0x3f;
                o1 = ( t >> 12 ) & 0x3f;
                o2 = ( t >> 6  ) & 0x3f;
                o3 = ( t >> 0  ) & 0x3f;

                // Each value was masked to 0..63, so it always indexes a valid entry of _encChar.
                sb.Append( _encChar[ o0 ] );
                sb.Append( _encChar[ o1 ] );
                sb.Append( _encChar[ o2 ] );
                sb.Append( _encChar[ o3 ] );
            }

            // Two leftover bytes carry 16 bits, enough for three characters, the last holding the
            // low 4 bits of b1 followed by zeros; one '=' fills the group to four characters. For
            // 77, 97: o0 = 19, o1 = 22, o2 = 4, giving "TWE=".
            if( (srcBytes.Length - i) == 2 )
            {
                b0 = (int) srcBytes[ i ];
                b1 = (int) srcBytes[ i + 1 ];

                t = 0;
                t += b0 << 16;
                t += b1 << 8;

                o0 = ( t >> 18 ) & 0x3f;
                o1 = ( t >> 12 ) & 0x3f;
                o2 = ( t >> 6  ) & 0x3f;

                sb.Append( _encChar[ o0 ] );
                sb.Append( _encChar[ o1 ] );
                sb.Append( _encChar[ o2 ] );
                sb.Append( '=' );
            }
            else if( (srcBytes.Length - i) == 1 )
            {
                // One leftover byte yields two characters plus '=='; for 77: o0 = 19, o1 = 16,
                // giving "TQ==". When the length is a multiple of 3, including an empty array,
                // neither branch runs and no padding is added.
                b0 = (int) srcBytes[ i ];

                t = 0;
                t += b0 << 16;

                o0 = ( t >> 18 ) & 0x3f;
                o1 = ( t >> 12 ) & 0x3f;

                sb.Append( _encChar[ o0 ] );
                sb.Append( _encChar[ o1 ] );
                sb.Append( '=' );
                sb.Append( '=' );
            }

            return sb.ToString();
        }

        /// <summary>
        /// Encode from string text to Base64.
        /// </summary>
        public string EncodeFromString( string srcText, Encoding srcEncoding )
        {
            // The caller picks the Encoding, so the same text gives different Base64 under
            // different encodings, and the decoder must be given the same one to get the text
            // back.
            byte[] srcBytes = srcEncoding.GetBytes( srcText );

            return EncodeFromBytes( srcBytes );
        }

        /// <summary>
        /// Decode from Base64 to bytes.
        /// </summary>
        public byte[] DecodeToBytes( string srcText )
        {
            bool unImportant;

            // The error flag is discarded, so malformed input quietly yields whatever bytes could
            // be decoded.
            return DecodeToBytes( srcText, out unImportant );
        }

        /// <summary>
        /// Decode from Base64 to bytes. With detection error flag.
        /// </summary>
        public byte[] DecodeToBytes( string srcText, out bool detectedError )
        {
            // Bad characters or a bad length never throw: an invalid group is skipped,
            // detectedError is set, and the bytes from the valid groups are still returned.
            detectedError = false;

            MemoryStream ms = new MemoryStream();

            int o0, o1, o2, o3, // Result of converion (6bit * 4 = 24bit)
                b0, b1, b2,     // 3 data after decode (8bit Or 16bit Or 24bit)
                i;              // Temporary

            int s;
            string temp = srcText;

            // Line breaks are removed anywhere in the text, but Trim strips whitespace only at the
            // ends, so a space or tab inside maps to NONE and marks its group as an error.
            temp = temp.Replace( "\r", "" );
            temp = temp.Replace( "\n", "" );
            temp = temp.Trim();
            // Encoding.ASCII turns any non-ASCII character into '?', which also maps to NONE;
            // every resulting byte is below 128, so indexing the 256-entry _decByte always stays
            // in range.
            byte[] srcBytes = Encoding.ASCII.GetBytes( temp );

            // The strict bound always leaves the last group of 1 to 4 characters for the tail code
            // below, since only that group may hold '='; e.g. 12 characters loop over 0-3 and 4-7
            // and leave i = 8. A '=' met inside the loop maps to PADDING and fails the < 64 test.
            for( i=0; i<srcBytes.Length-4; i+=4 )
            {
                o0 = (int) _decByte[ srcBytes[ i ] ];
                o1 = (int) _decByte[ srcBytes[ i + 1 ] ];
                o2 = (int) _decByte[ srcBytes[ i + 2 ] ];
                o3 = (int) _decByte[ srcBytes[ i + 3 ] ];

                // Check whether there is an error in data.
                if( o0 < 64 && o1 < 64 && o2 < 64 && o3 < 64 )
                {
                    // Contact 1 byte * 4 to 1 int(32bit).
                    s = 0;
                    // Example: "TWFu" gives 19, 22, 5, 46, so s = 4980736 + 90112 + 320 + 46 =
                    // 5071214, which splits into 77, 97 and 110.
                    s += o0 << 18;
                    s += o1 << 12;
                    s += o2 << 6;
                    s += o3 << 0;

                    b0 = ( s >> 16 ) & 0xff;
                    b1 = ( s >> 8  ) & 0xff;
                    b2 = ( s >> 0  ) & 0xff;

                    ms.WriteByte( (byte)b0 );
                    ms.WriteByte( (byte)b1 );
                    ms.WriteByte( (byte)b2 );
                }
                else
                {
                    // The bad group writes nothing, so the bytes of later groups move earlier in
                    // the output.
                    detectedError = true;
                }
            }

            // The last four figures
            if( (srcBytes.Length - i) == 4 )
            {
                // If the last two characters are '=='
                if( _decByte[ srcBytes[ i + 2 ] ] == PADDING && 
                    _decByte[ srcBytes[ i + 3 ] ] == PADDING    )
                {
                    // '==' means the group holds one byte: the 6 bits of o0 and the top 2 bits of
                    // o1, while the low 4 bits of o1 are dropped by the shift.
                    o0 = (int) _decByte[ srcBytes[ i ] ];
                    o1 = (int) _decByte[ srcBytes[ i + 1 ] ];

                    if( o0 < 64 && o1 < 64 )
                    {
                        // Contact 1 byte * 4 to 1 int(32bit).
                        s = 0;
                        s += o0 << 18;
                        s += o1 << 12;

                        b0 = ( s >> 16 ) & 0xff;

                        ms.WriteByte( (byte)b0 );
                    }
                    else
                    {
                        detectedError = true;
                    }
                }
                // If the last character is '='
                else if( _decByte[ srcBytes[ i + 2 ] ] != PADDING &&
                         _decByte[ srcBytes[ i + 3 ] ] == PADDING     )
                {
                    // A single '=' means two bytes built from 18 bits, the low 2 bits of o2 being
                    // dropped; "TWE=" gives s = 5071104, so b0 = 77 and b1 = 97.
                    o0 = (int) _decByte[ srcBytes[ i ] ];
                    o1 = (int) _decByte[ srcBytes[ i + 1 ] ];
                    o2 = (int) _decByte[ srcBytes[ i + 2 ] ];

                    if( o0 < 64 && o1 < 64 && o2 < 64 )
                    {
                        // Contact `1 byte * 4` to 1 int(32bit).
                        s = 0;
                        s += o0 << 18;
                        s += o1 << 12;
                        s += o2 << 6;

                        b0 = ( s >> 16 ) & 0xff;
                        b1 = ( s >> 8  ) & 0xff;

                        ms.WriteByte( (byte)b0 );
                        ms.WriteByte( (byte)b1 );
                    }
                    else
                    {
                        detectedError = true;
                    }
                }
                // If there is no '='
                else if( _decByte[ srcBytes[ i + 2 ] ] != PADDING &&
                         _decByte[ srcBytes[ i + 3 ] ] != PADDING    )
                {
                    // A last group without '=' decodes to three bytes exactly as in the main loop.
                    o0 = (int) _decByte[ srcBytes[ i ] ];
                    o1 = (int) _decByte[ srcBytes[ i + 1 ] ];
                    o2 = (int) _decByte[ srcBytes[ i + 2 ] ];
                    o3 = (int) _decByte[ srcBytes[ i + 3 ] ];

                    if( o0 < 64 && o1 < 64 && o2 < 64 && o3 < 64 )
                    {
                        // Contact 1 byte * 4 to 1 int(32bit).
                        s = 0;
                        s += o0 << 18;
                        s += o1 << 12;
                        s += o2 << 6;
                        s += o3 << 0;

                        b0 = ( s >> 16 ) & 0xff;
                        b1 = ( s >> 8  ) & 0xff;
                        b2 = ( s >> 0  ) & 0xff;

                        ms.WriteByte( (byte)b0 );
                        ms.WriteByte( (byte)b1 );
                        ms.WriteByte( (byte)b2 );
                    }
                    else
                    {
                        detectedError = true;
                    }
                }
                else
                {
                    // Reached when the third character is '=' but the fourth is not.
                    detectedError = true;
                }
            }
            else
            {
                // The last group is shorter than four characters, which includes empty or
                // whitespace-only input where i = 0; those characters are ignored and only the
                // error flag is set.
                detectedError = true;
            }


            // A fully failed decode returns an empty array, not null.
            return ms.ToArray();
        }

        /// <summary>
        /// Decode from Base64 to string text.
        /// </summary>
        public string DecodeToSting( string srcText, Encoding dstEncoding )
        {
            bool unImportant;

            return DecodeToSting( srcText, dstEncoding, out unImportant );
        }

        /// <summary>
        /// Decode from Base64 to string text. With detection error flag.
        /// </summary>
        public string DecodeToSting( string srcText, Encoding dstEncoding, out bool detectedError )
        {
            // Text is produced from whatever bytes were decoded even when detectedError is true;
            // bytes that are invalid in dstEncoding are handled by that Encoding's own rules.
            byte[] binData = DecodeToBytes( srcText, out detectedError );

            return dstEncoding.GetString( binData );
        }

        /// <summary>
        /// Setup about data convert
        /// </summary>
        private void setupDataForEncode()
        {
            // The index is the 6-bit value: 0-25 'A'-'Z', 26-51 'a'-'z', 52-61 '0'-'9', 62 '+', 63
            // '/'. setupDataForDecode must hold the exact inverse of this table.
            _encChar[ 0 ] = 'A';
            _encChar[ 1 ] = 'B';
            _encChar[ 2 ] = 'C';
            _encChar[ 3 ] = 'D';
            _encChar[ 4 ] = 'E';
            _encChar[ 5 ] = 'F';
            _encChar[ 6 ] = 'G';
            _encChar[ 7 ] = 'H';
            _encChar[ 8 ] = 'I';
            _encChar[ 9 ] = 'J';
            
            _encChar[ 10 ] = 'K';
            _encChar[ 11 ] = 'L';
            _encChar[ 12 ] = 'M';
            _encChar[ 13 ] = 'N';
            _encChar[ 14 ] = 'O';
            _encChar[ 15 ] = 'P';
            _encChar[ 16 ] = 'Q';
            _encChar[ 17 ] = 'R';
            _encChar[ 18 ] = 'S';
            _encChar[ 19 ] = 'T';

            _encChar[ 20 ] = 'U';
            _encChar[ 21 ] = 'V';
            _encChar[ 22 ] = 'W';
            _encChar[ 23 ] = 'X';
            _encChar[ 24 ] = 'Y';
            _encChar[ 25 ] = 'Z';
            _encChar[ 26 ] = 'a';
            _encChar[ 27 ] = 'b';
            _encChar[ 28 ] = 'c';
            _encChar[ 29 ] = 'd';

            _encChar[ 30 ] = 'e';
            _encChar[ 31 ] = 'f';
            _encChar[ 32 ] = 'g';
            _encChar[ 33 ] = 'h';
            _encChar[ 34 ] = 'i';
            _encChar[ 35 ] = 'j';
            _encChar[ 36 ] = 'k';
            _encChar[ 37 ] = 'l';
            _encChar[ 38 ] = 'm';
            _encChar[ 39 ] = 'n';

            _encChar[ 40 ] = 'o';
            _encChar[ 41 ] = 'p';
            _encChar[ 42 ] = 'q';
            _encChar[ 43 ] = 'r';
            _encChar[ 44 ] = 's';
            _encChar[ 45 ] = 't';
            _encChar[ 46 ] = 'u';
            _encChar[ 47 ] = 'v';
            _encChar[ 48 ] = 'w';
            _encChar[ 49 ] = 'x';

            _encChar[ 50 ] = 'y';
            _encChar[ 51 ] = 'z';
            _encChar[ 52 ] = '0';
            _encChar[ 53 ] = '1';
            _encChar[ 54 ] = '2';
            _encChar[ 55 ] = '3';
            _encChar[ 56 ] = '4';
            _encChar[ 57 ] = '5';
            _encChar[ 58 ] = '6';
            _encChar[ 59 ] = '7';

            _encChar[ 60 ] = '8';
            _encChar[ 61 ] = '9';
            _encChar[ 62 ] = '+';
            _encChar[ 63 ] = '/';
        }

        /// <summary>
        /// Setup about data convert
        /// </summary>
        private void setupDataForDecode()
        {
            // Clear data.
            for( int i=0; i<256; i++ )
            {
                // Every character not assigned below stays NONE, which the decoder's < 64 tests
                // reject; NONE and PADDING are both above 63, so neither can pass for data.
                _decByte[ i ] = NONE;
            }

            // '=' gets its own marker so the tail code in DecodeToBytes can tell padding apart
            // from an invalid character.
            _decByte[ (int) '=' ] = PADDING;
            _decByte[ (int) '+' ] = 62;
            _decByte[ (int) '/' ] = 63;

            _decByte[ (int) '0' ] = 52;
            _decByte[ (int) '1' ] = 53;
            _decByte[ (int) '2' ] = 54;
            _decByte[ (int) '3' ] = 55;
            _decByte[ (int) '4' ] = 56;
            _decByte[ (int) '5' ] = 57;
            _decByte[ (int) '6' ] = 58;
            _decByte[ (int) '7' ] = 59;
            _decByte[ (int) '8' ] = 60;
            _decByte[ (int) '9' ] = 61;

            // Each value must equal the character's position in _encChar, e.g. 'T' is 19 in both
            // tables.
            _decByte[ (int) 'A' ] = 0;
            _decByte[ (int) 'B' ] = 1;
            _decByte[ (int) 'C' ] = 2;
            _decByte[ (int) 'D' ] = 3;
            _decByte[ (int) 'E' ] = 4;
            _decByte[ (int) 'F' ] = 5;
            _decByte[ (int) 'G' ] = 6;
            _decByte[ (int) 'H' ] = 7;
            _decByte[ (int) 'I' ] = 8;
            _decByte[ (int) 'J' ] = 9;
            _decByte[ (int) 'K' ] = 10;
            _decByte[ (int) 'L' ] = 11;
            _decByte[ (int) 'M' ] = 12;
            _decByte[ (int) 'N' ] = 13;
            _decByte[ (int) 'O' ] = 14;
            _decByte[ (int) 'P' ] = 15;
            _decByte[ (int) 'Q' ] = 16;
            _decByte[ (int) 'R' ] = 17;
            _decByte[ (int) 'S' ] = 18;
            _decByte[ (int) 'T' ] = 19;
            _decByte[ (int) 'U' ] = 20;
            _decByte[ (int) 'V' ] = 21;
            _decByte[ (int) 'W' ] = 22;
            _decByte[ (int) 'X' ] = 23;
            _decByte[ (int) 'Y' ] = 24;
            _decByte[ (int) 'Z' ] = 25;

            _decByte[ (int) 'a' ] = 26;
            _decByte[ (int) 'b' ] = 27;
            _decByte[ (int) 'c' ] = 28;
            _decByte[ (int) 'd' ] = 29;
            _decByte[ (int) 'e' ] = 30;
            _decByte[ (int) 'f' ] = 31;
            _decByte[ (int) 'g' ] = 32;
            _decByte[ (int) 'h' ] = 33;
            _decByte[ (int) 'i' ] = 34;
            _decByte[ (int) 'j' ] = 35;
            _decByte[ (int) 'k' ] = 36;
            _decByte[ (int) 'l' ] = 37;
            _decByte[ (int) 'm' ] = 38;
            _decByte[ (int) 'n' ] = 39;
            _decByte[ (int) 'o' ] = 40;
            _decByte[ (int) 'p' ] = 41;
            _decByte[ (int) 'q' ] = 42;
            _decByte[ (int) 'r' ] = 43;
            _decByte[ (int) 's' ] = 44;
            _decByte[ (int) 't' ] = 45;
            _decByte[ (int) 'u' ] = 46;
            _decByte[ (int) 'v' ] = 47;
            _decByte[ (int) 'w' ] = 48;
            _decByte[ (int) 'x' ] = 49;
            _decByte[ (int) 'y' ] = 50;
            _decByte[ (int) 'z' ] = 51;
        }
    }
}
