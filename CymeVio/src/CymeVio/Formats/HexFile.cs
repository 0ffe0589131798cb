/*
 * Reads an Intel HEX file record by record with LibGIS IntelHex and hands each contiguous run of
 * data bytes to FirmwareFile.AddData. Consecutive data records build up in one buffer. The buffer
 * is flushed when a record's address breaks the run, when an extended linear address record
 * changes the base, and once more at end of input. Each run is stored at offsetAddress plus the
 * current base plus the run's 16-bit start offset. Writing goes the other way: sections are sorted
 * by start address and passed in that order to IntelHexWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationBuilder.HelperClasses;
using LibGIS.Net;
using System.IO;


namespace CymeVio.Formats
{
    class HexFile 
    {
        public void Read (string path, FirmwareFile firmwareFile, string sectionName = "", uint offsetAddress = 0, uint trimStart=0, uint trimEnd=0)
        {
            List<byte> data = new List<byte>();
            // Holds the 16-bit record address where the buffered run began, so curLastByteOffset +
            // data.Count is the address the next record must have to continue the run.
            UInt16 curLastByteOffset = 0;

            IntelHex ihrw = new LibGIS.Net.IntelHex();
            uint hexFileBaseAddress = 0;

            // Trimming is rejected before the file is opened, so no reader is left open by these
            // throws.
            if(trimStart > 0)
                throw new Exception("Trim Start not supported!");

            if(trimEnd > 0)
                throw new Exception("Trim End not supported!");


            StreamReader reader = new StreamReader(path);

            data = new List<byte>();
            IntelHexStructure iHexData;
            DateTime starttime = DateTime.Now;
            // The loop keeps going only while the reader status stays Good. A null record is
            // skipped and does not end the loop by itself.
            while (ihrw.Status == IntelHex.STATUS.Good)
            {
                iHexData = ihrw.Read(reader);

                if (iHexData != null)
                {
                    switch (iHexData.type)
                    {
                        case IntelHex.RECORD_TYPE.DATA_RECORD:

                            // Example: a run began at 0x0100 and holds 0x20 bytes, so 0x0120 is
                            // expected next. A record at 0x0200 flushes the 0x20 bytes to
                            // offsetAddress + base + 0x0100 and starts a new run at 0x0200.
                            if (curLastByteOffset + data.Count != iHexData.address)
                            {
                                // Nothing to store when the first record of a page does not start at its offset 0.
                                if (data.Count > 0)
                                    firmwareFile.AddData(offsetAddress + hexFileBaseAddress + curLastByteOffset, data.ToArray(), sectionName);

                                data = new List<byte>();
                                curLastByteOffset = iHexData.address;
                            }

                            data.AddRange(iHexData.data);
                            break;

                        case IntelHex.RECORD_TYPE.EXTENDED_LINEAR_ADDRESS_RECORD:

                            // The flush has to come before hexFileBaseAddress changes, because
                            // otherwise the buffered bytes would be stored under the new base.
                            if (data.Count > 0)
                            {
                                firmwareFile.AddData(offsetAddress + hexFileBaseAddress + curLastByteOffset, data.ToArray(), sectionName);

                                data = new List<byte>();
                                curLastByteOffset = 0;
                            }

                            if (iHexData.dataLen == 2)
                            {
                                // The two record bytes hold the upper address big-endian.
                                // Reversing them lets BitConverter read them on a little-endian
                                // host. For example, 08 00 becomes 0x0800, which shifts to base
                                // 0x08000000.
                                Array.Reverse(iHexData.data);
                                hexFileBaseAddress = ((UInt32)BitConverter.ToUInt16(iHexData.data, 0)) << 0x10;
                            }
                            else
                            {
                                throw new Exception("Unsupported lineair address size");
                            }
                            
                            Console.WriteLine("HexFile: New LineairAddress: " + hexFileBaseAddress.ToString("X8"));

                            break;

                        // Every other record type, including end-of-file, is only logged and
                        // changes neither the buffer nor the base.
                        default:
                            Console.Write("Ignored record: " + iHexData.type.ToString());
                            break;
                    }
                }
            }

            // Stores the run that was still buffered when the loop ended.
            if (data.Count > 0)
            {
                firmwareFile.AddData(offsetAddress + hexFileBaseAddress + curLastByteOffset, data.ToArray(), sectionName);

                data = new List<byte>();
                curLastByteOffset = 0;
            }
            DateTime endtime = DateTime.Now;
            Console.WriteLine("Hex file done: " + (endtime - starttime).TotalSeconds.ToString() + " sec");           

            reader.Close();
        }

        public void Write(string path, FirmwareFile firmwareFile, List<FirmwareFile.FileSection> fileSectionsToExport, Byte fillByte = 0xFF)
        {
            // The sections are sorted ascending by start address so the output records go up in
            // address order, whatever order the caller gave.
            List<FirmwareFile.FileSection> fileSectionList = fileSectionsToExport.OrderBy(o => o.SectionStartAddress).ToList();

            IntelHexWriter outFileInterface = new IntelHexWriter(path, 32);

            foreach(var section in fileSectionList)
            {   
                // Each section is written from index 0 of its SectionData for SectionLength bytes.
                outFileInterface.WriteData(section.SectionStartAddress, section.SectionData, 0, (int) section.SectionLength); 
           }
           outFileInterface.FileClose();
        }


    }
}
