/*
 * Loads a raw file whole into a FirmwareFile at offsetAddress under sectionName, after cutting
 * trimStart bytes from the front and trimEnd bytes from the back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVio.Formats
{
    class BinaryFile 
    {

        public void Read(string path, FirmwareFile firmwareFile, string sectionName = "", uint offsetAddress = 0, uint trimStart=0, uint trimEnd=0)
        {   
            Byte[] fileData = System.IO.File.ReadAllBytes(path);
            // Example: a 100-byte file with trimStart 4 and trimEnd 6 skips 4 bytes and takes 90,
            // keeping bytes 4 to 93. If the trims add up to more than the file length, Take gets a
            // negative count and the stored array is empty.
            Byte[] dataArray = fileData.Skip((int)trimStart).Take((int) (fileData.Length - (long)(trimStart + trimEnd))).ToArray();
            firmwareFile.AddData(offsetAddress, dataArray, sectionName);
        }

        public void Write(string path, FirmwareFile firmwareFile, List<FirmwareFile.FileSection> fileSectionsToExport, Byte fillByte = 0xFF)
        {



        }
    }
}
