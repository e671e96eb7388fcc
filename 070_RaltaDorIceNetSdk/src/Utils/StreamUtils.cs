using System;
using System.IO;
using System.Security.Cryptography;


namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Utilites to handle Streams
    /// </summary>
    public static class StreamUtils
    {
        /// <summary>
        /// Copy 'input' to the end of 'output'
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="buffer"></param>
        public static void Copy(this Stream input, Stream output, byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (input == null) throw new ArgumentNullException("input");
            if (output == null) throw new ArgumentNullException("output");
            // A zero-length buffer would make Read return 0 at once, so nothing would be copied
            // without any error.
            if (buffer.Length == 0) throw new ArgumentException("Buffer has length of 0");

            int dataRead;
            // The loop ends only when Read returns 0, and short reads are fine. Neither stream is
            // rewound, flushed or closed, and output is written from its current position.
            while ((dataRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, dataRead);
            }
        }


    } // end class
} // end namespace
