/*
 * Writes the whole Input stream to Output as a ZIP archive holding one deflated entry named by
 * fileName. CompressStream deflates the input into a memory buffer while computing its CRC-32 and
 * Adler-32. It then writes a local file header, the raw deflate bytes, a central directory header
 * and the end-of-central-directory record, keeping header values in fields between these steps.
 * Both streams must be seekable, and the Write helpers put every multi-byte value out
 * little-endian, reversing bytes on big-endian hosts.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace AnyMap.IO.Zipper
{
    public sealed class Compressor
    {

        /// <summary>
        /// Written as the version-made-by field of the central header; versionNeeded goes into both
        /// headers.
        /// </summary>
        ushort versionUsed = 10; /* 1.0 */
        ushort versionNeeded = 10; /* 1.0 */
        ushort gpf = 0x2; // GPF 2 = normal compression used (3 = maximum compression)
        ushort compressionUsed = 8; // 8 = deflate
        /// <summary>
        /// 2-byte id + 2-byte size + 4-byte checksum, matching the extra field written after the
        /// name in both headers.
        /// </summary>
        ushort extraLength = 4 + 4; // ADLER32 header and size size = 8;
        string fileName = "map.bin";
        ushort adler32Header = 0xDADA; // ADLER32 fields are NOT compressed.
        ushort adler32Size = 4; // either 4 or 8, I am using 4
        ushort entriesOnThisDisk = 1;
        ushort entriesTotal = 1;
        /// <summary>
        /// Signatures that open the local header, the central directory header and the
        /// end-of-central-directory record.
        /// </summary>
        private enum ZIP_HEADER_SIG : uint{
            Local = 0x04034b50,
            CentralStart = 0x02014b50,
            CentralStop = 0x06054b50
        }
	
        private const int BUF_SIZE = 16 * 1024; // GZ uses . 16K buffers

        /// <summary>
        /// Receives the deflater's zlib-wrapped output before the raw deflate part is copied to
        /// Output.
        /// </summary>
        private MemoryStream compressed;

        private byte[] contents;

        // Input
        DeflaterOutputStream compressor;


        // Output
        ushort msdosTime;
        ushort msdosDate;
        uint crc32;
        uint compressedSize;
        uint uncompressedSize;
        ushort filenameLength;
        ushort fileCommentLength;
        ushort diskNumberStart;
        ushort internalFileAttributes;
        uint externalFileAttributes;
        uint relativeOffsetOfLocalHeader;
        // Adler32 is handled separately
        uint adler32;
        ushort centralDirDiskNumber;
        uint centralDirectorySize;
        uint offsetOfCentralDirectory;
        ushort zipFileCommentSize;

        /// <summary>
        /// Closes the deflater stream and its buffer after the archive is written.
        /// </summary>
        private void CleanUp() {
            if(compressor!=null) {
                compressor.Close();
            }
            if(compressed!=null) {
                compressed.Close();
            }
        }


		/// <summary>
		/// Compress data
		/// </summary>
		/// <param name="Input">Debflated data</param>
		/// <param name="Output">Deflated copy into specified Output</param>
        public void CompressStream(Stream Input, Stream Output)
        {
            // Here is some Explanations with this Headers

            //http://www.pkware.com/documents/casestudies/APPNOTE.TXT

            // Positions in array file header
            // 1. Constant
            // 4. Version Need To Extract
            // 6. General purpose flag
            // 8. Compression used (8 = deflate)
            // 10 msDosTime
            // 12 msDateTime
            // 16 crc32
            // 20 compressed size
            // 24 uncompressed size
            // 28 filename length
            // 30 extra length
            // 32 filename
			// 32+ extra

		
            filenameLength = (ushort)fileName.Length; // 28

            compressed = new MemoryStream();
		
            // With the zlib wrapper kept (second argument false), the buffer starts with a 2-byte
            // header and ends with a 4-byte Adler-32 trailer; ZIP wants bare deflate data, hence
            // the -6 and the read from offset 2 below.
            Deflater deflater = new Deflater(Deflater.BEST_COMPRESSION, false);

            compressor = new DeflaterOutputStream(compressed,
                                                    deflater,
                                                    BUF_SIZE);

            try {

                // A stream without a length throws here; the cause is kept as the inner exception.
                uncompressedSize = (uint)Input.Length; // 24
            }
            catch(Exception Ex)
            {

			    throw new Exception("Can't invoke input length",Ex);
            }

 
            contents = new byte[BUF_SIZE];
            int bytesRead = 0;

            Adler32 adler = new Adler32();
            Crc32 crc = new Crc32();

            Input.Position = 0;

            // Reads 16 KB blocks, feeding each to both checksums and the deflater, and stops after
            // the first read that returns less than a full block.
            do {
			
                bytesRead = Input.Read(contents, 0, BUF_SIZE);
                adler.Update(new ArraySegment<byte>(contents, 0, bytesRead));
                crc.Update(new ArraySegment<byte>(contents, 0, bytesRead));


                compressor.Write(contents, 0, bytesRead);

            } while (bytesRead == BUF_SIZE);

            // Finish flushes the remaining compressed data and the zlib trailer into compressed
            // without closing it.
            compressor.Finish();        
            Input.Position = 0;
		
            // 106 buffered bytes leave 100 bytes of deflate data; the (uint) casts keep only the
            // low 32 bits of lengths over 4 GiB.
            compressedSize = (uint)(compressed.Length - 6); // 20
            adler32 = (uint)(adler.Value); // 68-71
            crc32 = (uint)(crc.Value); // 16

            // DOS date and time values
            DateTime now = DateTime.Now; // 10, 12
            // DOS time packs seconds/2 into bits 0-4, minutes into 5-10 and hours into 11-15;
            // 14:30:20 gives 10 | 960 | 28672 = 29642.
            msdosTime = (ushort)(now.Second / 2 | now.Minute << 5 | now.Hour << 11);
            // DOS date packs the day into bits 0-4, the month into 5-8 and years since 1980 into
            // 9-15.
            msdosDate = (ushort)(now.Day | now.Month << 5 | (now.Year - 1980) << 9);

            // Output may already hold data; the central directory records where this entry's
            // header starts.
            relativeOffsetOfLocalHeader = (uint)Output.Position; // 42
		
            Write((uint)ZIP_HEADER_SIG.Local, Output);
            // Writting Header information about the file

            Write(versionNeeded, Output); // 4
            Write(gpf, Output); // 6
            Write(compressionUsed, Output);
		
            Write(msdosTime,Output); // 10
            Write(msdosDate, Output); // 12


            Write(crc32, Output); // 16
            Write(compressedSize, Output); // 20
            Write(uncompressedSize, Output); // 24
            Write(filenameLength, Output); // 28
            Write(extraLength, Output); // 30

            // Each char is written as its low byte, one byte per character, matching
            // filenameLength.
            Write(fileName.ToCharArray(), Output); // 32, of length of filename
            // 32 + length of file = Extra on local file header

			// BEGIN ADLER32 EXTRA SPACE
            Write(adler32Header, Output);
		
            Write(adler32Size,Output);
		
            Write(adler32,Output);

            // END ADLER32 EXTRA SPACE

            // 32 + fileName.Length + 8 = Beginning of file data

            compressed.Position = 2;
            // The copy starts at offset 2, past the zlib header, and takes exactly compressedSize
            // bytes, leaving the 4-byte trailer behind.
            byte[] compressedBytes = new byte[compressedSize];
            if (compressed.Read(compressedBytes, 0, (int)compressedSize) != compressedSize) {
                throw new Exception("Something wrong :(");
            }
            Output.Write(compressedBytes, 0, (int)compressedSize);
        
            // Zip central directory beginning

            offsetOfCentralDirectory = (uint)Output.Position;

            // Zip central

            Write((uint)ZIP_HEADER_SIG.CentralStart, Output);
            // The central header repeats the local header's values and adds fields left at zero
            // (comment length, disk, attributes) plus the local header's offset.
            Write(versionUsed, Output); // 4
            Write(versionNeeded, Output);
            Write(gpf, Output);
            Write(compressionUsed, Output);
            Write(msdosTime, Output); // 12
            Write(msdosDate, Output);
            Write(crc32, Output);
            Write(compressedSize, Output); // 20
            Write(uncompressedSize, Output);
		


            Write(filenameLength, Output); // 32, of length of filename
            Write(extraLength, Output); // extra len
		
            Write(fileCommentLength,Output); // file comment len
            Write(diskNumberStart,Output);
            Write(internalFileAttributes, Output);

            Write(externalFileAttributes, Output);

            Write(relativeOffsetOfLocalHeader, Output);

            Write(fileName.ToCharArray(), Output); // fileName
		
            Write(adler32Header,Output);
		
            Write(adler32Size, Output);
	
            Write(adler32, Output);

            // Zip central directory end

            centralDirectorySize = (uint)Output.Position - offsetOfCentralDirectory;

            // Single-disk archive: both disk numbers are zero and both entry counts are one.
            Write((uint)ZIP_HEADER_SIG.CentralStop,Output);           
            Write(diskNumberStart, Output);
            Write(centralDirDiskNumber, Output);
            Write(entriesOnThisDisk, Output);
            Write(entriesTotal, Output);
            Write(centralDirectorySize, Output);
            Write(offsetOfCentralDirectory, Output);
            Write(zipFileCommentSize, Output);

            CleanUp();
            return;
        }

        private void Write(uint value, Stream output) {
            byte[] valueBytes = BitConverter.GetBytes(value);
            if(!BitConverter.IsLittleEndian) {
                Array.Reverse(valueBytes);
            }
            output.Write(valueBytes, 0, 4);
        }
        private void Write(ushort value, Stream output) {
            byte[] valueBytes = BitConverter.GetBytes(value);
            if(!BitConverter.IsLittleEndian) {
                Array.Reverse(valueBytes);
            }
            output.Write(valueBytes, 0, 2);
        }
        private void Write(char[] value, Stream output) {
            for(int i = 0; i < value.Length; i++) {
                output.WriteByte((byte)value[i]);
            }
        }

    }
}
