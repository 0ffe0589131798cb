/*
 * Round-trips FirmwareFile data through Intel HEX and binary files and checks addressing, gap
 * filling, stopping on a bad record, and reading a CymeVio header. Each test instance writes into
 * its own temporary directory, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CymeVio;
using CymeVio.Header;
using Xunit;

namespace Tests.Part002
{
    public class FirmwareFileTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps tests that run in parallel from sharing files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fwtests_" + Guid.NewGuid().ToString("N"));

        public FirmwareFileTests() { Directory.CreateDirectory(_dir); }
        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

        /// <summary>
        /// Deterministic test bytes; the cast wraps modulo 256, so Bytes(100, 1) ends with 99 * 7 +
        /// 1 = 694, stored as 182.
        /// </summary>
        private static byte[] Bytes(int count, int seed)
        {
            return Enumerable.Range(0, count).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        [Fact]
        public void HexFile_SavedAndReadBack_KeepsBlocksAcross64KBoundary()
        {
            // 100 bytes from 0x0800FFE0 end at 0x08010043, so a saved HEX file must change its
            // upper address partway through this block.
            byte[] low = Bytes(100, 1);   // 0x0800FFE0..0x08010043: crosses a 64 KB page
            byte[] high = Bytes(8, 50);   // separate block after a gap
            FirmwareFile source = new FirmwareFile();
            source.AddData(0x0800FFE0, low);
            source.AddData(0x08010100, high);
            string path = Path.Combine(_dir, "fw.hex");
            source.SaveFile(FirmwareFile.FILE_TYPE.HEX, path);

            FirmwareFile read = new FirmwareFile();
            read.AddFileData(path);

            Assert.Equal(2, read.FileSections.Count);
            // 100 + 8 = 108; the gap between the blocks takes no storage.
            Assert.Equal(108u, read.GetStorageSize());
            Assert.Equal(low, read.GetSection(0x0800FFE0).SectionData);
            Assert.Equal(high, read.GetSection(0x08010100).SectionData);
        }

        [Fact]
        public void GetData_PutsEachByteAtItsAddress_AndFillsTheGapsBeforeAndBetweenSections()
        {
            FirmwareFile file = new FirmwareFile();
            file.AddData(0x1004, new byte[] { 1, 2 });
            file.AddData(0x1008, new byte[] { 3 });

            // The gaps at 0x1000-0x1003 and 0x1006-0x1007 read as 0xFF. The result has 9 bytes,
            // not 16, because it ends after the last section byte at 0x1008.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 1, 2, 0xFF, 0xFF, 3 }, file.GetData(0x1000, 16));
        }

        [Fact]
        public void HexFile_MalformedRecord_IsNotTakenAndEndsReading()
        {
            string path = Path.Combine(_dir, "bad.hex");
            // The record after the bad one is valid, yet it must not be read, so only the first
            // four data bytes remain.
            File.WriteAllText(path,
                ":020000040800F2\n" +
                ":0400000001020304F2\n" +
                ":04000400AABBCCDD00\n" +   // wrong checksum
                ":0400080005060708DA\n" +
                ":00000001FF\n");

            FirmwareFile read = new FirmwareFile();
            read.AddFileData(path);

            Assert.Single(read.FileSections);
            Assert.Equal(0x08000000u, read.FileSections[0].SectionStartAddress);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, read.FileSections[0].SectionData);
        }

        [Fact]
        public void BinaryFile_WithCymeVioHeader_HeaderParsesAndTrimLeavesImage()
        {
            // A 78-byte header is filled in field by field at the offsets the parser reads, with
            // little-endian numbers as BitConverter writes them on common platforms.
            byte[] header = new byte[78];
            Action<int, ushort> u16 = (o, v) => BitConverter.GetBytes(v).CopyTo(header, o);
            u16(0, 2);           // header version
            u16(2, 0xBEEF);      // file CRC
            u16(12, 1); u16(14, 2); u16(16, 300);   // firmware version 1.2.300
            BitConverter.GetBytes(0x08004000u).CopyTo(header, 20);
            BitConverter.GetBytes(16u).CopyTo(header, 24);
            u16(28, 15);         // FINAL build
            // 1600000000 seconds after 1970-01-01 gives the compile time asserted below.
            BitConverter.GetBytes(1600000000u).CopyTo(header, 32);
            Encoding.ASCII.GetBytes("0123456789abcdef0123456789abcdef01234567").CopyTo(header, 36);
            byte[] image = Bytes(16, 3);
            string path = Path.Combine(_dir, "fw.bin");
            File.WriteAllBytes(path, header.Concat(image).ToArray());

            FirmwareFile withHeader = new FirmwareFile();
            // Loading at 0x08003FB2 puts the image right after the 78-byte header, since
            // 0x08004000 - 0x4E = 0x08003FB2.
            withHeader.AddFileData(path, "", 0x08003FB2);
            CymeVioHeader parsed = CymeVioHeader.FactoryMethod(withHeader.GetSection(0x08003FB2).SectionData);

            Assert.Equal("1.2.300", parsed.firmwareVersion.ToString());
            Assert.Equal(0xBEEF, parsed.fileCRC);
            Assert.Equal(0x08004000u, parsed.firmwareStartAddress);
            Assert.Equal(16u, parsed.sectionSize);
            Assert.Equal(CymeVioHeader.BuildType.FINAL, parsed.firmwareBuildType);
            Assert.Equal("2020-09-13 12:26:40", parsed.firmwareCompileTime.ToString("yyyy-MM-dd HH:mm:ss"));
            // Serializing must reproduce the header byte for byte.
            Assert.Equal(header, parsed.ToByteArray());

            FirmwareFile imageOnly = new FirmwareFile();
            // Skipping 78 bytes leaves only the image, placed at the address the header gives.
            imageOnly.AddFileData(path, "app", parsed.firmwareStartAddress, 78);
            Assert.Equal(image, imageOnly.GetSection("app").SectionData);
            Assert.Equal(parsed.firmwareStartAddress, imageOnly.GetSection("app").SectionStartAddress);

            // Any header version other than 2 must make parsing fail.
            header[0] = 3;
            Assert.ThrowsAny<Exception>(() => CymeVioHeader.FactoryMethod(header));
        }
    }
}
