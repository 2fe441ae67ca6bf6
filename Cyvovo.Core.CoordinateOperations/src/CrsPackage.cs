/*
 * Serializes a list of typed binary blobs into one colon-separated string and parses it back. Each
 * record is the type, a colon, then the gzip-compressed blob in Base64. Records are joined by
 * further colons, so a type must not contain a colon. Base64 text never does.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Cyvovo.Core.CoordinateOperations
{
    public struct CrsPackage
    {
        public byte[] Blob;
        public string TypeOfBlob;

        public static string EncodeAsString(List<CrsPackage> packages)
        {
            StringBuilder buffer = new();
            foreach (var package in packages)
            {
                if (buffer.Length > 0)
                    buffer.Append(":");

                buffer.Append(package.TypeOfBlob);
                buffer.Append(":");
                var compressedBlob = CrsHelpers.CompressGzip(package.Blob);
                buffer.Append(Convert.ToBase64String(compressedBlob));
            }
            return buffer.ToString();
        }

        public static List<CrsPackage> DecodeString(string str)
        {
            // Blank input yields null rather than an empty list.
            if (String.IsNullOrWhiteSpace(str))
                return null;

            const char RecordDelim = ':';

            List<CrsPackage> packages = new();

            int colonRecordType = -1;
            int colonRecordEnd;

            do
            {
                // Trace for "A:xx:B:yy": the first record's type colon is at 1 and its end colon
                // at 4, giving type "A" and data "xx". The next record starts at 5, with its type
                // colon at 6 and no end colon, so its data runs to the end.
                int recordTypeStart = colonRecordType + 1;
                colonRecordType = str.IndexOf(RecordDelim, recordTypeStart);    // positioned to find the next colon delimiting the record type

                // A record without a type colon, such as trailing text after the last data, makes
                // the whole string invalid.
                if (colonRecordType == -1)
                    throw new SerializationException($"Invalid CrsPackage starting at {recordTypeStart}.");

                colonRecordEnd = str.IndexOf(RecordDelim, colonRecordType + 1);    // positioned to find the next colon delimiting the record end

                int length = colonRecordEnd != -1 ? colonRecordEnd : str.Length;

                CrsPackage package = new();
                var compressedString = str.Substring(colonRecordType + 1, length - colonRecordType - 1);
                var compressedBlob = Convert.FromBase64String(compressedString);
                package.Blob = CrsHelpers.DecompressGzip(compressedBlob);
                package.TypeOfBlob = str.Substring(recordTypeStart, colonRecordType - recordTypeStart);
                packages.Add(package);
                // The end colon of this record becomes the start marker of the next one. When it
                // is -1, the loop stops.
                colonRecordType = colonRecordEnd;

            }
            while (colonRecordEnd != -1);

            return packages;
        }
    }
}
