using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace RenneRen
{
    public static class Compression
    {
        /// <summary>
        /// Marks a compressed payload. Base64 output never contains ':', so a string starting with
        /// this prefix cannot be a bare Base64 payload.
        /// </summary>
        public static string CompressionIndicator { get => "1:"; }

        /// <summary>
        /// Returns true if the string starts with the CompressionIndicator.
        /// </summary>
        public static bool HasIndicator(string zipped)
        {
            // A null or empty string counts as not compressed.
            if (string.IsNullOrEmpty(zipped))
            {
                return false;
            }
            return zipped.StartsWith(CompressionIndicator);
        }

        /// <summary>
        /// Assumes that the string is a Base64 gzip compressed string. Decompresses that string and returns the normal string.
        /// </summary>
        public static string Decompress(string zipped)
        {
            if (string.IsNullOrEmpty(zipped))
            {
                return "";
            }
            // The prefix is optional. Input without it is still decoded as Base64 gzip, and text
            // that is not Base64 throws FormatException.
            if (Compression.HasIndicator(zipped))
            {
                zipped = zipped.Substring(CompressionIndicator.Length);
            }
            byte[] decodedBytes = Convert.FromBase64String(zipped);
            using (var inputStream = new MemoryStream(decodedBytes))
            using (var outputStream = new MemoryStream())
            {
                using (var gz = new GZipStream(inputStream, CompressionMode.Decompress))
                {
                    gz.CopyTo(outputStream);
                }
                // Decodes the whole buffer as UTF-8, which matches the encoding Compress uses.
                return Encoding.UTF8.GetString(outputStream.ToArray(), 0, (int)outputStream.Length);
            }
        }

        /// <summary>
        /// Compresses a string to a Base64 gzip string.
        /// </summary>
        /// <param name="includeIndicator">True to prefix the result with the CompressionIndicator.</param>
        public static string Compress(string unzipped, bool includeIndicator)
        {
            // Empty input returns "" with no prefix, even when includeIndicator is true.
            // Decompress maps "" back to "", so the round trip holds.
            if (string.IsNullOrEmpty(unzipped))
            {
                return "";
            }
            byte[] bytesToCompress = Encoding.UTF8.GetBytes(unzipped);
            using (var inputStream = new MemoryStream(bytesToCompress))
            using (var outputStream = new MemoryStream())
            {
                // gz must be disposed before ToArray so the gzip trailer is written. Disposing it
                // also closes outputStream, and ToArray still works on a closed MemoryStream.
                using (var gz = new GZipStream(outputStream, CompressionMode.Compress))
                {
                    inputStream.CopyTo(gz);
                }
                return (includeIndicator ? CompressionIndicator : "") + Convert.ToBase64String(outputStream.ToArray());
            }
        }

        /// <summary>
        /// Asynchronously decompresses a Base64 gzip compressed string and returns the normal string.
        /// </summary>
        public static async Task<string> DecompressAsync(string zipped)
        {
            if (string.IsNullOrEmpty(zipped))
            {
                return "";
            }
            if (Compression.HasIndicator(zipped))
            {
                zipped = zipped.Substring(CompressionIndicator.Length);
            }
            byte[] decodedBytes = Convert.FromBase64String(zipped);
            using (var msInput = new MemoryStream(decodedBytes))
            using (var msOutput = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(msInput, CompressionMode.Decompress))
                {
                    // Same steps as Decompress, but the copy runs asynchronously.
                    await gz.CopyToAsync(msOutput);
                }

                return Encoding.UTF8.GetString(msOutput.ToArray(), 0, (int)msOutput.Length);
            }
        }
    }
}
