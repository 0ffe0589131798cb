/*
 * Keeps a firmware image as a list of sections, each a start address with a contiguous byte array.
 * AddData puts incoming bytes into the first section they overlap or sit beside, or starts a new
 * one, and FileSection.AddData grows that section's array through CombineArray. GetData walks the
 * sections in address order and stitches those touching a requested range into one array, filling
 * gaps with a fill byte and trimming at the range ends. Reading and saving are handed to HexFile
 * and BinaryFile, which receive this object with the path and options.
 */
using CymeVio.Formats;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVio
{
    public class FirmwareFile
    {        
        public enum FILE_TYPE
        {
            BIN=0,
            HEX=1
        }

        public List<FileSection> FileSections
        {
            get
            {
                return _fileSections;
            }
        }

        public FirmwareFile()
        {
            _fileSections = new List<FileSection>();
        }
        /// <summary>
        /// Only the first matching section in list order takes the data. With a section at 0x1000
        /// of length 0x10, data at 0x1010 passes the overlap test since the end bound is inclusive,
        /// data at 0x1011 passes the append test, and 8 bytes at 0x0FF7 pass the prepend test.
        /// </summary>
        public void AddData(UInt32 address, byte[] data, string sectionName = "")
        {
            FileSection destinationSection = null;
            Console.WriteLine("FirmwareFile: AddData - Address: " + address.ToString("X8") + " Len: " + data.Length.ToString());

            foreach (FileSection section in FileSections)
            {
                // The three tests catch data that starts inside the section, ends inside it, or
                // covers it; both bounds are inclusive.
                if ((address >= section.SectionStartAddress && address <= (section.SectionStartAddress + section.SectionLength)) ||
                   ((address+data.Length >= section.SectionStartAddress && (address + data.Length) <= (section.SectionStartAddress + section.SectionLength))) ||
                   (address <= section.SectionStartAddress && (address + data.Length) >= (section.SectionStartAddress + section.SectionLength)))
                {
                    destinationSection = section;
                    Console.WriteLine("\t\t Data overlaps section @ Addr: " + destinationSection.SectionStartAddress.ToString("X8") + " Length: " + destinationSection.SectionLength.ToString());
                    break;
                }
                else if (address == section.SectionStartAddress + section.SectionLength + 1)
                {
                    destinationSection = section;
                    Console.WriteLine("\t\t Data appends section @ Addr: " + destinationSection.SectionStartAddress.ToString("X8") + " Length: " + destinationSection.SectionLength.ToString());
                    break;
                }
                else if ((address+data.Length+1) == section.SectionStartAddress)
                {
                    destinationSection = section;
                    Console.WriteLine("\t\t Data prepends section @ Addr: " + destinationSection.SectionStartAddress.ToString("X8") + " Length: " + destinationSection.SectionLength.ToString());
                    break;
                }
            }

            // Nothing matched, so a new empty section starts at address and FileSection.AddData
            // fills it from offset 0.
            if (destinationSection == null)
            {
                destinationSection = new FileSection();
                destinationSection.SectionStartAddress = address;
                this._fileSections.Add(destinationSection);
                Console.WriteLine("\t\t New Section added @ Addr: " + address.ToString("X8"));
            }

            destinationSection.AddData(address, data);

            // A blank or whitespace name keeps whatever name the section already had.
            if (!string.IsNullOrWhiteSpace(sectionName))
            {
                Console.WriteLine("\t\t Update section name @ Addr: " + address.ToString("X8") + " to: " + sectionName);
                destinationSection.SectionName = sectionName;
            }
        }
        /// <summary>
        /// Builds the bytes from address onward, trimmed to dataSizeLimit, out of every section
        /// touching that range in address order, or returns null when none does. Bytes not covered
        /// by any section get fillByte, and fillToSize pads the result out to dataSizeLimit.
        /// </summary>
        public byte[] GetData(UInt32 address, UInt32 dataSizeLimit = 0xFFFFFFFF, byte fillByte = 0xFF, bool fillToSize = false)
        {
            // Sorting a copy puts sections in address order, so each gap is measured from the end
            // of the previous section used; _fileSections keeps its own order.
            List<FileSection> sortedSections = _fileSections.OrderBy(o => o.SectionStartAddress).ToList();
            byte[] combinedData = new byte[0];
            FileSection lastSectionUsed = null;

            Console.WriteLine("FileCombiner: GetData @ 0x" + address.ToString("X8") + " Length:" + dataSizeLimit.ToString());

            foreach (FileSection section in sortedSections)
            {
                Console.WriteLine("\t Found Section: Addr: " + section.SectionStartAddress.ToString("X8") + " till " + (section.SectionStartAddress + section.SectionLength).ToString("X8") + " (Length: " + section.SectionLength.ToString() + ")");
                    
                // A section is used if its start or its end falls inside [address, address +
                // dataSizeLimit], or if it contains address.
                if ((section.SectionStartAddress >= address && section.SectionStartAddress <= ((ulong)address + dataSizeLimit)) || 
                    ((section.SectionStartAddress + section.SectionLength) >= address && (section.SectionStartAddress + section.SectionLength) <= ((ulong)address + dataSizeLimit)) ||
                    (section.SectionStartAddress <= address && (section.SectionStartAddress + section.SectionLength) >= address))
                {
                    uint startSkipIndex, append, skipIndex = 0, endSkipLength = 0;

                    // Drops the section's bytes that lie below address; this is nonzero only for a
                    // section that begins before the range.
                    if (address > section.SectionStartAddress)
                    {
                        startSkipIndex = (address - section.SectionStartAddress);
                    }
                    else
                    {
                        startSkipIndex = 0;
                    }
                    
                    // The next write offset is the end of the data so far plus the gap after the
                    // previous section. Example: a previous section at 0x1000 of length 0x10 ends
                    // at 0x1010; the next section at 0x1020 gives a gap of 0x10. A first section
                    // that starts above address is written after the gap from address.
                    append = (uint)combinedData.Length;
                    if (lastSectionUsed != null)
                    {
                        // Fill gap
                        uint gapSize = section.SectionStartAddress - (lastSectionUsed.SectionStartAddress + lastSectionUsed.SectionLength);
                        append += gapSize;
                    }
                    else if (section.SectionStartAddress > address)
                    {
                        append += section.SectionStartAddress - address;
                    }
                        
                    // Trims the section's tail so the result ends at dataSizeLimit. Example:
                    // sections at 0x1000 (length 0x10) and 0x1020 (length 8), GetData(0x1004,
                    // 0x20): the first gives 12 bytes after skipping 4, the second lands at 12 +
                    // 0x10 = 28, only 4 bytes fit, so endSkipLength is 4 and the result is 32
                    // bytes with bytes 12 to 27 set to fillByte.
                    uint availableLengthInRange = dataSizeLimit - append;
                    if(availableLengthInRange < section.SectionLength-startSkipIndex)
                    {
                        uint dataTrimLength = section.SectionLength - startSkipIndex - availableLengthInRange;
                        endSkipLength = dataTrimLength;
                    }

                    Console.WriteLine("\t\t -> Append " + (section.SectionLength - endSkipLength).ToString() + " bytes from section on offset " + append.ToString("X8") + " skipping first " + startSkipIndex.ToString() + " bytes trimming: " + endSkipLength.ToString());
                    combinedData = CombineArray(combinedData, section.SectionData, append, startSkipIndex, endSkipLength, fillByte);
                    lastSectionUsed = section;
                }
                else
                {
                    Console.WriteLine("\t\t -> Ignore");
                }
            }

            // Null rather than an empty array tells the caller that no section touched the range.
            if (combinedData.Length == 0)
            {
                return null;
            }

            // Padding happens only when asked; the section bytes stay at the front and the
            // remainder is fillByte.
            if ((fillToSize) && (combinedData.Length < dataSizeLimit))
            {
                Console.WriteLine("\t Stretch and Fill: from " + combinedData.Length.ToString() + " to " + dataSizeLimit.ToString() + " bytes");

                byte[] filledData = new byte[(int)dataSizeLimit];
                for (int i = 0; i < filledData.Length; i++)
                {
                    filledData[i] = fillByte;
                }

                Buffer.BlockCopy(combinedData, 0, filledData, 0, combinedData.Length);
                combinedData = filledData;
            }

            return combinedData;
        }
        /// <summary>
        /// Exact, case-sensitive name match; returns the first such section in list order, or null.
        /// </summary>
        public FileSection GetSection(string sectionName)
        {
            foreach (FileSection section in FileSections)
            {
                if (section.SectionName == sectionName)
                {
                    return section;
                }
            }

            return null;
        }
        /// <summary>
        /// The end bound is inclusive, so the address one past a section's last byte still returns
        /// that section; the first match in list order wins.
        /// </summary>
        public FileSection GetSection(UInt32 address)
        {
            foreach (FileSection section in FileSections)
            {
                if (address >= section.SectionStartAddress && address <= (section.SectionStartAddress + section.SectionLength))
                {
                    return section;
                }
            }

            return null;
        }
        /// <summary>
        /// Sum of the bytes held in all sections, with the gaps between them not counted.
        /// </summary>
        public uint GetStorageSize()
        {
            uint result = 0;
            foreach (var file in FileSections)
            {
                result += file.SectionLength;
            }

            return result;
        }
        /// <summary>
        /// Span from the lowest section start to the highest section end, gaps included. Example:
        /// sections at 0x1000 (0x10 bytes) and 0x2000 (0x20 bytes) give 0x2020 - 0x1000 = 0x1020.
        /// </summary>
        public uint GetTotalSize()
        {
            uint maxSize = 0, minSize = uint.MaxValue;

            foreach(var section in FileSections)
            {
                if(section.SectionStartAddress+section.SectionLength > maxSize)
                {
                    maxSize = (uint)(section.SectionStartAddress + section.SectionLength);
                }

                if(section.SectionStartAddress < minSize)
                {
                    minSize = (uint)section.SectionStartAddress;
                }
            }

            return maxSize-minSize;
        }
        /// <summary>
        /// A .hex extension in any letter case goes to HexFile, and every other existing file goes
        /// to BinaryFile; a missing path throws.
        /// </summary>
        public void AddFileData(string filePath, string sectionName = "", UInt32 offsetAddress = 0x00, uint trimStart = 0x00, uint trimEnd = 0x00)
        {
            if (System.IO.File.Exists(filePath))
            {
                if (System.IO.Path.GetExtension(filePath).ToUpper() == ".HEX")
                {
                    HexFile hexFile = new HexFile();
                    hexFile.Read(filePath, this, sectionName, offsetAddress, trimStart, trimEnd);
                    return;
                }
                else
                {
                    BinaryFile binFile = new BinaryFile();
                    binFile.Read(filePath, this, sectionName, offsetAddress, trimStart, trimEnd);
                    return;
                }
            }

            throw new Exception("File does not exists!");
        }
        /// <summary>
        /// With exportSections null every section is saved, otherwise only the given list, though
        /// this object is still passed to the writer.
        /// </summary>
        public void SaveFile(FILE_TYPE fileType, string filePath, List<FileSection> exportSections=null, byte fillByte = 0xFF)
        {
            List<FileSection> saveData;

            if(exportSections == null)
            {
                saveData = _fileSections;
            }
            else
            {
                saveData = exportSections;
            }

            switch (fileType)
            {
                case FILE_TYPE.BIN:
                    {
                        BinaryFile binFile = new BinaryFile();
                        binFile.Write(filePath, this, saveData, fillByte);
                        break;
                    }
                case FILE_TYPE.HEX:
                    {
                        HexFile hexFile = new HexFile();
                        hexFile.Write(filePath, this, saveData, fillByte);
                        break;
                    }
                default:
                    throw new Exception("Invalid file type: " + fileType.ToString());
            }
        }

        /// <summary>
        /// Copies arrayToAppend, minus trimStart leading and trimEnd trailing bytes, into
        /// originalArray at appendIndex. When the copied range reaches or passes the end of
        /// originalArray, a new array of exactly that end length is made, prefilled with fillByte,
        /// and the old bytes are copied in, so any gap reads as fillByte. Otherwise originalArray
        /// itself is overwritten in place and returned. Example: a 4-byte array plus 3 bytes at
        /// index 6 gives 9 bytes, with indexes 4 and 5 set to fillByte.
        /// </summary>
        protected static byte[] CombineArray(byte[] originalArray, byte[] arrayToAppend, uint appendIndex, uint trimStart = 0, uint trimEnd = 0, byte fillByte = 0xFF)
        {
            byte[] newArray;

            if ((arrayToAppend.Length - (trimEnd + trimStart) + appendIndex) >= originalArray.Length)
            {
                newArray = new byte[(arrayToAppend.Length - (trimEnd + trimStart) + appendIndex)];
                for (int i = 0; i < newArray.Length; i++)
                {
                    newArray[i] = fillByte;
                }

                Buffer.BlockCopy(originalArray, 0, newArray, 0, originalArray.Length);
            }
            else
            {
                newArray = originalArray;
            }

            Buffer.BlockCopy(arrayToAppend, (int)trimStart, newArray, (int)appendIndex, (int)(arrayToAppend.Length - (trimEnd + trimStart)));
            return newArray;
        }

        private List<FileSection> _fileSections;

        /// <summary>
        /// One contiguous run of bytes: SectionStartAddress is the address of SectionData[0], and
        /// SectionLength always follows the array.
        /// </summary>
        public class FileSection
        {
            public string SectionName;
            public UInt32 SectionStartAddress;
            public UInt32 SectionLength
            {
                get
                {
                    return (UInt32)(SectionData.Length);
                }
            }

            /// <summary>
            /// Places data at address, moving the start down first when address lies below it.
            /// Example: a 4-byte section at 0x1000 given 2 bytes at 0x0FFC becomes 8 bytes at
            /// 0x0FFC with the old data at index 4; bytes 2 and 3 end up 0x00 because the zeroed
            /// dataBuffer is copied over the 0xFF prefill.
            /// </summary>
            public void AddData(UInt32 address, byte[] data)
            {
                uint appendOrientedAddress;
                if(SectionStartAddress > address)
                {
                    // Data must be added before existing data;
                    uint newSectionLength = SectionStartAddress - address;
                    appendOrientedAddress = 0;

                    byte[] dataBuffer = new byte[SectionLength+newSectionLength];
                    dataBuffer = CombineArray(dataBuffer, this.SectionData, newSectionLength, 0, 0, 0xFF);

                    SectionStartAddress = address;
                    SectionData = dataBuffer;
                }
                else
                {
                    // Data at or after the start goes in at its offset, overwriting existing bytes
                    // or growing the array with 0xFF across any gap.
                    appendOrientedAddress = (address - SectionStartAddress);
                }

                SectionData = CombineArray(SectionData, data, appendOrientedAddress, 0, 0, 0xFF);
            }

            /// <summary>
            /// Starts empty, so a new section has length 0 until AddData runs.
            /// </summary>
            public byte[] SectionData = new byte[0];
        }
    }

}
