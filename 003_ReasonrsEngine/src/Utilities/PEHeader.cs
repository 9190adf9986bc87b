/*
 * Parses a Windows PE file from disk into header structures and, on request, derives scan features
 * from it: whole-file byte entropy, a 128-byte window at the entry point, the import list with its
 * hash, and per-section MD5 digests. The constructors set defaults and hand everything to load.
 * load first checks the signature on the first 1024 bytes, then reads the DOS header, NT
 * signature, file header, one optional header form and the section table in stream order through
 * one BinaryReader. The feature steps run afterwards because they need those header fields, and
 * each step swallows its own exceptions, leaving default or partial values behind.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Reason.rsEngine.Utilities
{
    public partial class PEHeader
    {
        /// <summary>
        /// Filled in stream order by load; any struct read after a failure keeps its default value.
        /// </summary>
        private IMAGE_DOS_HEADER dosHeader;
        private IMAGE_FILE_HEADER fileHeader;
        /// <summary>
        /// Only one of the two optional headers is filled, chosen by Is32BitHeader; the other stays
        /// default.
        /// </summary>
        private IMAGE_OPTIONAL_HEADER32 optionalHeader32;
        private IMAGE_OPTIONAL_HEADER64 optionalHeader64;
        /// <summary>
        /// Sized from fileHeader.NumberOfSections, so a default file header gives an empty array;
        /// it stays null when load returns before the section step.
        /// </summary>
        private IMAGE_SECTION_HEADER[] imageSectionHeaders;

        /// <summary>
        /// Shannon entropy of the file's bytes in bits per byte, from 0 to 8; it stays 0 unless
        /// requested.
        /// </summary>
        private double fileentropy;
        private string imphash;
        /// <summary>
        /// Offset the entry-point bytes were read from; it is 0 when the entry point falls in no
        /// section, so the buffer then holds the file's first bytes.
        /// </summary>
        private uint fileoffset;
        /// <summary>
        /// Preallocated by the constructors, so it is all zeros when not requested; ReadBytes
        /// returns fewer than 128 bytes near the end of the file.
        /// </summary>
        private byte[] entrypointbuffer;
        /// <summary>
        /// Maps the cleaned section name to the lowercase hex MD5 of its raw data; it stays null
        /// unless requested and at least one section header exists.
        /// </summary>
        private Dictionary<string, string> sectionmd5s;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PEHeader(String filePath)
        {
            // Defaults are set before load so callers see an empty hash and a zeroed buffer when
            // load exits early or a step fails.
            imphash = "";
            entrypointbuffer = new byte[128];
            this._imports = new Dictionary<string, List<Import>>();
            this.load(filePath, false, false, false, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PEHeader(String filePath, bool fileEntropy, bool entryPointBuffer, bool imports, bool sectionMD5s)
        {
            imphash = "";
            entrypointbuffer = new byte[128];
            this._imports = new Dictionary<string, List<Import>>();
            this.load(filePath, fileEntropy, entryPointBuffer, imports, sectionMD5s);
            return;
        }

        /// <summary>
        /// IsPE records the outcome of the quick signature check, while Is16BitHeader is set when
        /// the dword at e_lfanew is not the PE signature.
        /// </summary>
        public bool IsPE;
        public bool Is16BitHeader;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void load(String filePath, bool fileEntropy, bool entryPointBuffer, bool imports, bool sectionMD5s)
        {
            try
            {
                // In portable mode, a limit other than -1 skips files larger than
                // PortableMaxFileScan bytes before anything is opened.
                if (EngineCore.Settings.Portable && EngineCore.Settings.PortableMaxFileScan != -1)
                    if (new FileInfo(filePath).Length > EngineCore.Settings.PortableMaxFileScan)
                        return;
                
                if (!File.Exists(filePath))
                    return;

                // Opened read-only and closed in the outer finally, whichever path load takes.
                FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);

                try
                {
                    try
                    {
                        // IsPE starts true and is cleared by the first check that fails; a file
                        // shorter than 1024 bytes leaves the rest of the buffer zeroed.
                        IsPE = true;
                        byte[] buffer = new byte[1024];
                        fileStream.Read(buffer, 0, 1024);

                        // The checks require "MZ", then zero high bytes of the e_lfanew dword at
                        // 0x3C to 0x3F, then "PE" at the offset that dword gives.
                        if (buffer[0] != 'M') 
                            IsPE = false;
                        else if (buffer[1] != 'Z') 
                            IsPE = false;
                        else if (buffer[0x3E] != 0)
                            IsPE = false;
                        else if (buffer[0x3F] != 0) 
                            IsPE = false;
                        else
                        {
                            // Little-endian low word of e_lfanew, so bytes 0x80, 0x00 give offset
                            // 128; the 1000 limit keeps the reads at offset and offset + 1 inside
                            // the 1024-byte buffer.
                            int offset = (int)(buffer[0x3C] + (buffer[0x3D] << 8));
                            
                            if (offset > 1000)
                                IsPE = false;
                            else if (buffer[offset] != 'P') 
                                IsPE = false;
                            else if (buffer[offset + 1] != 'E') IsPE = false;
                        }
                    }
                    catch { }

                    // Files with an .exe, .dll, .scr or .sys extension, compared
                    // case-insensitively, are parsed even when the signature check failed.
                    if (IsPE || filePath.ToLower().EndsWith(".exe") || filePath.ToLower().EndsWith(".dll") || filePath.ToLower().EndsWith(".scr") || filePath.ToLower().EndsWith(".sys"))
                    {
                        // Rewinds because the signature read moved the stream position.
                        fileStream.Seek(0, System.IO.SeekOrigin.Begin);
                        BinaryReader binaryReader = new BinaryReader(fileStream);
                        
                        try
                        {
                            try
                            {
                                this.dosHeader = FromBinaryReader<IMAGE_DOS_HEADER>(binaryReader);

                                // Jumps to the NT headers using e_lfanew from the full DOS header
                                // rather than the value checked above.
                                fileStream.Seek(this.dosHeader.e_lfanew, SeekOrigin.Begin);

                                try
                                {
                                    uint ntHeadersSignature = binaryReader.ReadUInt32();
                                    
                                    // 0x00004550 is "PE\0\0" read little-endian; a mismatch only
                                    // sets the flag, and the headers are still read from this
                                    // position.
                                    if (ntHeadersSignature != 0x00004550)
                                        this.Is16BitHeader = true;

                                    // The file header follows the signature directly and the
                                    // optional header follows it, so these reads depend on the
                                    // stream position left by the previous read.
                                    this.fileHeader = FromBinaryReader<IMAGE_FILE_HEADER>(binaryReader);
                                    if (this.Is32BitHeader)
                                        this.optionalHeader32 = FromBinaryReader<IMAGE_OPTIONAL_HEADER32>(binaryReader);
                                    else
                                        this.optionalHeader64 = FromBinaryReader<IMAGE_OPTIONAL_HEADER64>(binaryReader);
                                }
                                catch (Exception ex)
                                { }

                                try
                                {
                                    // The section table is read right after the optional header;
                                    // if an earlier read threw, NumberOfSections may be the
                                    // default 0 and the loop does nothing.
                                    this.imageSectionHeaders = new IMAGE_SECTION_HEADER[this.fileHeader.NumberOfSections];

                                    for (int headerNo = 0; headerNo < this.imageSectionHeaders.Length; ++headerNo)
                                        this.imageSectionHeaders[headerNo] = FromBinaryReader<IMAGE_SECTION_HEADER>(binaryReader);
                                }
                                catch (Exception ex)
                                { }
                            }
                            catch (Exception ex)
                            { }

                            // Each optional step has its own try, so a failure in one does not
                            // stop the ones after it.
                            if (fileEntropy)
                            {
                                try
                                {
                                    fileentropy = ComputeEntropy(binaryReader);
                                }
                                catch (Exception ex)
                                { }
                            }
                            if (entryPointBuffer)
                            {
                                try
                                {
                                    // A result of 0 makes the seek go to the start of the file.
                                    fileoffset = this.GetEntryPointOffset();

                                    fileStream.Seek(fileoffset, System.IO.SeekOrigin.Begin);

                                    entrypointbuffer = (byte[])binaryReader.ReadBytes(128);
                                }
                                catch (Exception ex) { }
                            }

                            if (imports)
                            {
                                try
                                {
                                    // ReadImports catches its own exceptions, so GetIMPHash also
                                    // runs after a partial or empty import read.
                                    ReadImports(binaryReader);
                                    imphash = GetIMPHash();
                                }
                                catch (Exception ex) { }
                            }

                            try
                            {
                                if (sectionMD5s)
                                    if (this.imageSectionHeaders != null && this.imageSectionHeaders.Length > 0)
                                    {
                                        this.sectionmd5s = new Dictionary<string, string>();

                                        foreach (PEHeader.IMAGE_SECTION_HEADER Header in this.ImageSectionHeaders)
                                        {
                                            using (MD5 md5 = MD5.Create())
                                            {
                                                // Clamps the read to the bytes left in the file:
                                                // with a length of 10000, PointerToRawData 9000 and
                                                // SizeOfRawData 4096, 1000 bytes are hashed; a
                                                // pointer past the end hashes an empty array.
                                                long available = binaryReader.BaseStream.Length - Header.PointerToRawData;
                                                if (available < 0)
                                                    available = 0;

                                                byte[] data = new byte[Math.Min((long)Header.SizeOfRawData, available)];
                                                binaryReader.BaseStream.Seek(Header.PointerToRawData, SeekOrigin.Begin);
                                                binaryReader.BaseStream.Read(data, 0, data.Length);

                                                data = md5.ComputeHash(data);
                                                md5.Clear();
                                                StringBuilder sBuilder = new StringBuilder();

                                                // Each digest byte becomes two lowercase hex
                                                // characters, so 16 bytes give a 32-character
                                                // string.
                                                int i = 0;
                                                while (true)
                                                {
                                                    if (i >= data.Length)
                                                        break;

                                                    sBuilder.Append(data[i].ToString("x2"));

                                                    i++;
                                                }

                                                // Duplicate cleaned names keep the digest of the
                                                // first such section in table order.
                                                string sectionName = new string(Header.Name).Replace(StringLookup.Strings.Get(100998), "");

                                                if (!this.sectionmd5s.ContainsKey(sectionName))
                                                    this.sectionmd5s.Add(sectionName, sBuilder.ToString());
                                            }
                                        }
                                    }
                            }
                            catch (Exception ex) { }

                            // Closing the reader also closes the underlying FileStream; Dispose in
                            // the finally covers the path where an exception escapes.
                            binaryReader.Close();
                        }
                        finally
                        {
                            binaryReader.Dispose();
                        }
                    }
                }
                finally
                {
                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                // Reached by exceptions outside the inner handlers, such as the size check or
                // opening the file; the path is appended to the log message.
                LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(316954), StringLookup.Strings.Get(151880), StringLookup.Strings.Get(7140) + filePath, ex);
            }
        } // load()

        
        #region "File Entropy"        
        /// <summary>
        /// Get file entropy.
        /// </summary>
        /// <param name="reader">The BinaryReader.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ComputeEntropy(BinaryReader reader)
        {
            // Reads the whole file into memory and returns the sum of p*log2(1/p) over byte
            // values, where p is count divided by file length. Two byte values appearing equally
            // often give 1.0, all 256 equally give 8.0, and one repeated value or an empty file
            // gives 0. On an exception it logs and returns whatever sum had built up.
            double entropy = 0.0;

            try
            {
                long length = reader.BaseStream.Length;
                byte[] buffer = new byte[length];
                reader.BaseStream.Seek(0L, System.IO.SeekOrigin.Begin);
                reader.BaseStream.Read(buffer, 0, (int)length);

                long[] counts = new long[0x100];
                for (int i = 0; i < buffer.Length; i++)
                    counts[buffer[i]]++;

                // The total equals the buffer length, because each byte adds one count.
                long total = 0L;
                for (int i = 0; i < counts.Length; i++)
                    total += counts[i];

                double log2 = Math.Log(2.0);
                // Natural logs are divided by ln 2 to convert to bits; zero counts are skipped, so
                // there is no log of infinity.
                for (int i = 0; i < counts.Length; i++)
                {
                    if (counts[i] != 0L)
                        entropy += ((double)counts[i] / (double)total) * Math.Log((double)total / (double)counts[i]) / log2;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(316954), StringLookup.Strings.Get(338154), StringLookup.Strings.Get(1138), ex);
            }
            return entropy;
        }
        #endregion

        #region "Section Helpers"
        /// <summary>
        /// Finds the first section whose range [VirtualAddress, VirtualAddress + size) holds the
        /// entry-point RVA, using SizeOfRawData when VirtualSize is 0, and maps the RVA onto that
        /// section's raw data. For example, entry 0x1234 in a section at VirtualAddress 0x1000,
        /// size 0x2000 and PointerToRawData 0x400 gives 0x400 + 0x234 = 0x634.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private UInt32 GetEntryPointOffset()
        {
            long pointerToRawData = 0L;
            UInt32 virtualAddress = 0;
            UInt32 tableOffset = 0;
            UInt32 rawDataSize = 0;
            UInt32 entryPoint;

            if (this.Is32BitHeader)
                entryPoint = this.OptionalHeader32.AddressOfEntryPoint;
            else
                entryPoint = this.optionalHeader64.AddressOfEntryPoint;

            try
            {
                bool found = false;

                for (int i = 0; i < this.imageSectionHeaders.Length; i++)
                {
                    pointerToRawData = this.imageSectionHeaders[i].PointerToRawData;
                    virtualAddress = this.imageSectionHeaders[i].VirtualAddress;
                    rawDataSize = this.imageSectionHeaders[i].SizeOfRawData;

                    UInt32 sectionSize = this.imageSectionHeaders[i].VirtualSize;
                    if (sectionSize == 0)
                        sectionSize = rawDataSize;

                    if (entryPoint >= virtualAddress && entryPoint < virtualAddress + sectionSize)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return 0;

                tableOffset = entryPoint - virtualAddress;

                // An entry point past the section's raw data has no file bytes behind it, so 0 is
                // returned.
                if (tableOffset > rawDataSize)
                    return 0;
            }
            catch (Exception ex)
            {
                LogManager.logError(StringLookup.Strings.Get(574), StringLookup.Strings.Get(316954), StringLookup.Strings.Get(338186), StringLookup.Strings.Get(1138), ex);
            }
            // After a caught exception, the result is built from whatever values were last loaded
            // from the section loop.
            return (UInt32)(pointerToRawData + tableOffset);
        }
        #endregion        
        
        /// <summary>
        /// Keyed by lowercase module name; descriptors naming the same module append to one list.
        /// </summary>
        private Dictionary<string, List<Import>> _imports;

        /// <summary>
        /// Walks the import descriptor array at the import directory's address until a descriptor
        /// has Name 0. Each descriptor is re-read by seeking to descriptorOffset, because the name
        /// and thunk reads move the stream. Entries already added stay in _imports if an exception
        /// ends the walk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadImports(BinaryReader a)
        {
            try
            {
                UInt32 thunkValue;
                UInt16 importHint;

                a.BaseStream.Seek(0L, SeekOrigin.Begin);

                IMAGE_DATA_DIRECTORY importsDataDirectory;
                IMAGE_IMPORT_DESCRIPTOR importDescriptor;
                ImportThunkReader thunkReader;

                if (Is32BitHeader)
                {
                    importsDataDirectory = this.optionalHeader32.ImportTable;
                    // The thunk reader delegate is chosen to match the optional header form in
                    // use.
                    thunkReader = new ImportThunkReader(ReadThunk32);
                }
                else
                {
                    importsDataDirectory = this.optionalHeader64.ImportTable;
                    thunkReader = new ImportThunkReader(ReadThunk64);
                }

                int importDescriptorSize = Marshal.SizeOf(typeof(IMAGE_IMPORT_DESCRIPTOR));

                long descriptorOffset = ConvertRVAToFileOffset(importsDataDirectory.VirtualAddress);

                while (true)
                {
                    a.BaseStream.Seek(descriptorOffset, SeekOrigin.Begin);

                    importDescriptor = FromBinaryReader<IMAGE_IMPORT_DESCRIPTOR>(a);

                    if (importDescriptor.Name == 0)
                        break;

                    string currentModule;
                    string currentName;
                    long int_offset;

                    currentModule = ReadStringAt(a, ConvertRVAToFileOffset(importDescriptor.Name), SeekOrigin.Begin).ToLower();

                    if (!_imports.ContainsKey(currentModule))
                        _imports.Add(currentModule, new List<Import>());

                    // OriginalFirstThunk is used only when both it and TimeDateStamp are non-zero;
                    // otherwise the thunk list is read from FirstThunk.
                    if (importDescriptor.TimeDateStamp != 0 && importDescriptor.OriginalFirstThunk != 0)
                        int_offset = ConvertRVAToFileOffset(importDescriptor.OriginalFirstThunk);
                    else
                        int_offset = ConvertRVAToFileOffset(importDescriptor.FirstThunk);

                    a.BaseStream.Seek(int_offset, System.IO.SeekOrigin.Begin);

                    // The delegate returns false to end this module's thunk list and otherwise
                    // yields the thunk value and a hint.
                    while (thunkReader(a, out thunkValue, out importHint))
                    {
                        currentName = string.Empty;

                        // A hint of 0 is handled as a by-name import: the thunk value is converted
                        // to a file offset, where a UInt16 hint comes before the name string. The
                        // position is saved and restored so the next thunk read continues in the
                        // thunk array.
                        if (importHint == 0)
                        {
                            long returnOffset = a.BaseStream.Position;
                            long nameOffset = ConvertRVAToFileOffset(thunkValue);

                            // A non-positive name offset leaves the name empty and the hint 0.
                            if (nameOffset > 0)
                            {
                                a.BaseStream.Seek(nameOffset, SeekOrigin.Begin);
                                importHint = a.ReadUInt16();
                                currentName = ReadStringAt(a, 0L, SeekOrigin.Begin);
                                a.BaseStream.Seek(returnOffset, SeekOrigin.Begin);
                            }
                        }

                        // An entry with a non-zero hint is recorded with an empty name, and that
                        // hint is stored as its ordinal.
                        _imports[currentModule].Add(new Import() { Module = currentModule, Name = currentName, Ordinal = importHint });
                    }

                    // Steps to the next descriptor in the array, whose size comes from the
                    // marshalled struct layout.
                    descriptorOffset += importDescriptorSize;
                }
            }
            catch (Exception ex)
            { }
        }
    }
}
