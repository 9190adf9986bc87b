using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Reason.rsEngine.Utilities
{
    /// <summary>The PE/COFF layouts and readers PEHeader.load works with (the standard formats).</summary>
    public partial class PEHeader
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IMAGE_DOS_HEADER
        {
            public ushort e_magic, e_cblp, e_cp, e_crlc, e_cparhdr, e_minalloc, e_maxalloc, e_ss, e_sp, e_csum, e_ip, e_cs, e_lfarlc, e_ovno;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public ushort[] e_res;
            public ushort e_oemid, e_oeminfo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public ushort[] e_res2;
            public int e_lfanew;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IMAGE_FILE_HEADER
        {
            public ushort Machine;
            public ushort NumberOfSections;
            public uint TimeDateStamp, PointerToSymbolTable, NumberOfSymbols;
            public ushort SizeOfOptionalHeader, Characteristics;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IMAGE_DATA_DIRECTORY
        {
            public uint VirtualAddress, Size;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IMAGE_OPTIONAL_HEADER32
        {
            public ushort Magic;
            public byte MajorLinkerVersion, MinorLinkerVersion;
            public uint SizeOfCode, SizeOfInitializedData, SizeOfUninitializedData, AddressOfEntryPoint, BaseOfCode, BaseOfData, ImageBase, SectionAlignment, FileAlignment;
            public ushort MajorOperatingSystemVersion, MinorOperatingSystemVersion, MajorImageVersion, MinorImageVersion, MajorSubsystemVersion, MinorSubsystemVersion;
            public uint Win32VersionValue, SizeOfImage, SizeOfHeaders, CheckSum;
            public ushort Subsystem, DllCharacteristics;
            public uint SizeOfStackReserve, SizeOfStackCommit, SizeOfHeapReserve, SizeOfHeapCommit, LoaderFlags, NumberOfRvaAndSizes;
            public IMAGE_DATA_DIRECTORY ExportTable, ImportTable, ResourceTable, ExceptionTable, CertificateTable, BaseRelocationTable, Debug, Architecture,
                GlobalPtr, TLSTable, LoadConfigTable, BoundImport, IAT, DelayImportDescriptor, CLRRuntimeHeader, Reserved;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IMAGE_OPTIONAL_HEADER64
        {
            public ushort Magic;
            public byte MajorLinkerVersion, MinorLinkerVersion;
            public uint SizeOfCode, SizeOfInitializedData, SizeOfUninitializedData, AddressOfEntryPoint, BaseOfCode;
            public ulong ImageBase;
            public uint SectionAlignment, FileAlignment;
            public ushort MajorOperatingSystemVersion, MinorOperatingSystemVersion, MajorImageVersion, MinorImageVersion, MajorSubsystemVersion, MinorSubsystemVersion;
            public uint Win32VersionValue, SizeOfImage, SizeOfHeaders, CheckSum;
            public ushort Subsystem, DllCharacteristics;
            public ulong SizeOfStackReserve, SizeOfStackCommit, SizeOfHeapReserve, SizeOfHeapCommit;
            public uint LoaderFlags, NumberOfRvaAndSizes;
            public IMAGE_DATA_DIRECTORY ExportTable, ImportTable, ResourceTable, ExceptionTable, CertificateTable, BaseRelocationTable, Debug, Architecture,
                GlobalPtr, TLSTable, LoadConfigTable, BoundImport, IAT, DelayImportDescriptor, CLRRuntimeHeader, Reserved;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IMAGE_SECTION_HEADER
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public char[] Name;
            public uint VirtualSize, VirtualAddress, SizeOfRawData, PointerToRawData, PointerToRelocations, PointerToLinenumbers;
            public ushort NumberOfRelocations, NumberOfLinenumbers;
            public uint Characteristics;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IMAGE_IMPORT_DESCRIPTOR
        {
            public uint OriginalFirstThunk, TimeDateStamp, ForwarderChain, Name, FirstThunk;
        }

        public class Import
        {
            public string Module;
            public string Name;
            public ushort Ordinal;
        }

        // Reads one import thunk: a name's address (hint 0) or an ordinal (hint set); false at the list's end.
        private delegate bool ImportThunkReader(BinaryReader reader, out uint value, out ushort hint);

        private static bool ReadThunk32(BinaryReader reader, out uint value, out ushort hint)
        {
            uint thunk = reader.ReadUInt32();
            hint = (thunk & 0x80000000) != 0 ? (ushort)(thunk & 0xFFFF) : (ushort)0;
            value = hint != 0 ? 0 : thunk;
            return thunk != 0;
        }

        private static bool ReadThunk64(BinaryReader reader, out uint value, out ushort hint)
        {
            ulong thunk = reader.ReadUInt64();
            hint = (thunk & 0x8000000000000000) != 0 ? (ushort)(thunk & 0xFFFF) : (ushort)0;
            value = hint != 0 ? 0 : (uint)thunk;
            return thunk != 0;
        }

        private static T FromBinaryReader<T>(BinaryReader reader) where T : struct
        {
            byte[] bytes = reader.ReadBytes(Marshal.SizeOf(typeof(T)));
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try { return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T)); }
            finally { handle.Free(); }
        }

        // A PE32 optional header is 224 bytes at most; a PE32+ (64-bit) one is 240.
        public bool Is32BitHeader
        {
            get { return fileHeader.SizeOfOptionalHeader <= 224; }
        }

        public IMAGE_OPTIONAL_HEADER32 OptionalHeader32 { get { return optionalHeader32; } }
        public IMAGE_SECTION_HEADER[] ImageSectionHeaders { get { return imageSectionHeaders; } }
        public double FileEntropy { get { return fileentropy; } }
        public string ImpHash { get { return imphash; } }
        public byte[] EntryPointBuffer { get { return entrypointbuffer; } }
        public Dictionary<string, string> SectionMD5s { get { return sectionmd5s; } }
        public Dictionary<string, List<Import>> Imports { get { return _imports; } }

        /// <summary>The file offset of a virtual address, or 0 when no section holds it.</summary>
        private long ConvertRVAToFileOffset(uint rva)
        {
            if (imageSectionHeaders == null) return 0;
            foreach (IMAGE_SECTION_HEADER section in imageSectionHeaders)
            {
                uint size = Math.Max(section.VirtualSize, section.SizeOfRawData);
                if (rva >= section.VirtualAddress && rva < section.VirtualAddress + size)
                {
                    return rva - section.VirtualAddress + section.PointerToRawData;
                }
            }
            return 0;
        }

        /// <summary>Reads a zero-ended ASCII string at offset, or where the reader stands when offset is 0.</summary>
        private static string ReadStringAt(BinaryReader reader, long offset, SeekOrigin origin)
        {
            if (offset != 0) reader.BaseStream.Seek(offset, origin);
            StringBuilder text = new StringBuilder();
            for (int b = reader.BaseStream.ReadByte(); b > 0; b = reader.BaseStream.ReadByte()) text.Append((char)b);
            return text.ToString();
        }

        /// <summary>The import hash: MD5 of "module.function" (lower case, module without extension), joined by ",".</summary>
        private string GetIMPHash()
        {
            List<string> names = new List<string>();
            foreach (Import import in _imports.Values.SelectMany(i => i))
            {
                string module = import.Module.ToLowerInvariant();
                foreach (string extension in new[] { ".dll", ".ocx", ".sys" })
                {
                    if (module.EndsWith(extension)) module = module.Substring(0, module.Length - extension.Length);
                }
                names.Add(module + "." + (import.Name.Length > 0 ? import.Name.ToLowerInvariant() : "ord" + import.Ordinal));
            }
            if (names.Count == 0) return "";
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes(string.Join(",", names)))).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}

namespace Reason.rsEngine
{
    /// <summary>The engine's portable mode, where big files are not parsed: settings "Portable" and "PortableMaxFileScan" (bytes).</summary>
    internal static class EngineCore
    {
        internal static class Settings
        {
            internal static bool Portable { get { return Reason.rsEngine.Settings.getSettingBool("Portable"); } }
            internal static long PortableMaxFileScan
            {
                get { return Reason.rsEngine.Settings.getSettingString("PortableMaxFileScan").Length > 0 ? Reason.rsEngine.Settings.getSettingInt64("PortableMaxFileScan") : -1; }
            }
        }
    }
}
