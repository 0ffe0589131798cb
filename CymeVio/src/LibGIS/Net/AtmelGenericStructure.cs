/*
 * Plain holder pairing a 32-bit address with one 16-bit data word.
 */
using System;

namespace LibGIS.Net
{
    public class AtmelGenericStructure
    {
        public UInt32 address;
        public UInt16 data;
    }
}
