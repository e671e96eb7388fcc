using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet
{
    #region VPac reader

    /// <summary>
    /// Reads a read-only content collection from a binary stream.
    /// 
    /// File Format -- Version 1 
    /// ------------------------ 
    /// ByteOffs Size Descr
    /// 0        80   File header: version signature
    /// 80       4    Count of inventory items
    /// 
    /// Inventory item description, repeated 'count' times:
    /// 0        2    Size of item name string, must be a positive number
    /// 2        ?    Item name string
    /// ?        8    Item offset  
    /// ?        8    Item compressed size
    /// ?        8    Item uncompressed size
    /// ?        20   Item checksum (of the uncompressed content)
    ///          
    /// Inventory item content, repeated 'count' times, total size = inventorySize:
    /// 0        ?    Item contents, compressed.
    /// 
    /// </summary>
    public class VPacReader : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Constructor from an inventory in CSV format.
        /// A reader built this way holds the inventory only and cannot extract items.
        /// </summary>
        /// <param name="inventoryCsv">A valid RaltaDor VPac V.1 inventory, in CSV format.</param>
        public VPacReader(string inventoryCsv)
        {
            // Columns are expected as name, version, offset, size, uncompressed size, hex
            // checksum. An empty version becomes -1. Any parse error is wrapped, so callers see
            // ApplicationException only.
            try
            {
                using (var csvReader = new CsvReader(new StringReader(inventoryCsv)))
                {
                    foreach (var row in csvReader)
                    {
                        mInventory.Add(new VPacItemInfo
                        {
                            Name = row[0],
                            Version = !string.IsNullOrEmpty(row[1]) ? long.Parse(row[1], CultureInfo.InvariantCulture) : -1,
                            Offset = long.Parse(row[2], CultureInfo.InvariantCulture),
                            Size = long.Parse(row[3], CultureInfo.InvariantCulture),
                            UncompressedSize = long.Parse(row[4], CultureInfo.InvariantCulture),
                            CheckSum = Util.HexStringToByteArray(row[5])
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Cannot read VPac inventory from CSV: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Constructor from an input stream.
        /// The input stream must contains valid VPac data from the beginning.
        /// Input stream is relative to the stream position on entry, and can be a sub-stream of a larger stream. 
        /// </summary>
        /// <param name="inputStream">A valid RaltaDor VPac V.1 stream.</param>
        public VPacReader(Stream inputStream)
        {
            mstmInput = inputStream;
            mnInputStartOffset = inputStream.CanSeek ? inputStream.Position : 0;

            try
            {
                // leaveOpen keeps the input stream usable for later Extract calls. The reader
                // disposes it itself.
                using (var br = new BinaryReader(mstmInput, Encoding.UTF8, true))
                {
                    // Read header
                    byte[] aHeader = br.ReadBytes(VPacWriter.kVPacHeaderSize);
                    if (!Encoding.ASCII.GetString(aHeader).StartsWith(VPacWriter.kVPacHeaderSignature))
                    {
                        throw new ApplicationException("Not a RALTADOR-VPAC V.1 file.");
                    }

                    // Read items count
                    long itemsCount = br.ReadUInt32();

                    // Load the inventory
                    for (uint i = 0; i < itemsCount; i++)
                    {
                        // item name
                        int lenName = br.ReadUInt16();
                        byte[] aName = br.ReadBytes(lenName);
                        string itemName = Encoding.UTF8.GetString(aName);

                        // other info
                        long offset = (long) br.ReadUInt64();
                        long compDataSize = (long) br.ReadUInt64();
                        long origDataSize = (long) br.ReadUInt64();
                        byte[] aCheckSum = br.ReadBytes(20);

                        mInventory.Add(new VPacItemInfo
                        {
                            Name = itemName,
                            Version = -1,
                            Offset = offset,
                            Size = compDataSize,
                            UncompressedSize = origDataSize,
                            CheckSum = aCheckSum
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Cannot read VPac inventory from stream: " + ex.Message, ex);
            }
        }

        #endregion Constructor
        #region IDisposable

        /// <summary>
        /// Disposes of managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes of managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">True if called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (mfDisposed)
            {
                return;
            }
            if (disposing)
            {
                // Free other state (managed objects).

                // Dispose the input stream, if we own one.
                if (mstmInput != null)
                {
                    mstmInput.Dispose();
                }
            }
            mfDisposed = true;
        }
        private bool mfDisposed = false;

        #endregion IDisposable
        //////////////////////////////////////////////////////
        #region Inventory

        public List<VPacItemInfo> Inventory
        {
            get { return mInventory; }
        }

        #endregion Inventory
        //////////////////////////////////////////////////////
        #region Extraction

        /// <summary>
        /// Extracts an entire item from the original input stream (must be valid for extraction).
        /// </summary>
        /// <param name="itemName">Requested item name.</param>
        /// <param name="outputStream">Output stream.</param>
        /// <exception cref="ApplicationException">
        /// Error extracting file from input; in particular, if <c>itemName</c> cannot be found in the package.
        /// </exception>
        public void Extract(string itemName, Stream outputStream)
        {
            // Extract using original input stream.
            if (mstmInput == null)
            {
                throw new ApplicationException("To extract items, VPac reader must be initialized with an input stream.");
            }

            // Find item
            var item = mInventory.FirstOrDefault((i) => i.Name == itemName);
            if (item == null)
            {
                throw new ApplicationException(String.Format("VPac item [Name={0}] not found.", itemName));
            }

            // Offsets are positions as the writer counted them from its start. They are applied
            // relative to the stream position on entry to the constructor.
            mstmInput.Position = mnInputStartOffset + item.Offset;
            Extractor(item, mstmInput, outputStream);
        }

        /// <summary>
        /// Extracts an entire item from given data fragment (must be sufficient for extraction).
        /// </summary>
        /// <param name="itemName">Requested item name.</param>
        /// <param name="aFragment">Fragment buffer.</param>
        /// <param name="outputStream">Output stream.</param>
        /// <exception cref="ApplicationException">
        /// Error extracting file from fragment; in particular, if <c>itemName</c> cannot be found in the package,
        /// or if fragment does not contain sufficient information for extraction.
        /// </exception>
        public void Extract(string itemName, byte[] aFragment, Stream outputStream)
        {
            // Find item
            var item = mInventory.FirstOrDefault((i) => i.Name == itemName);
            if (item == null)
            {
                throw new ApplicationException(String.Format("VPac item [Name={0}] not found.", itemName));
            }

            // Extract in memory
            using (var ms = new MemoryStream(aFragment))
            {
                Extractor(item, ms, outputStream);
            }
        }

        private void Extractor(VPacItemInfo item, Stream inputStream, Stream outputStream)
        {
            // The upper bound keeps the size within what one in-memory array can hold, since the
            // whole content is buffered before it is checked.
            if (item.UncompressedSize < 0 || item.UncompressedSize > 0x7FFFFFC7 /* Array.MaxLength */)
            {
                throw new ApplicationException(
                    String.Format("VPac item [Name={0}] has an invalid uncompressed size.", item.Name));
            }

            // leaveOpen lets the same input stream serve further extractions.
            using (var gzInput = new GZipStream(inputStream, CompressionMode.Decompress, true))
            {
                using (var msContent = new MemoryStream())
                {
                    // 81920 bytes per read. Each read is capped at the remaining count, so no
                    // bytes past the declared size are read.
                    byte[] aBuffer = new byte[81920];
                    long remaining = item.UncompressedSize;
                    // Reading stops at the declared uncompressed size or at end of data. A short
                    // item still reaches the checksum test, which then rejects it.
                    while (remaining > 0)
                    {
                        int read = gzInput.Read(aBuffer, 0, (int) Math.Min(aBuffer.Length, remaining));
                        if (read == 0)
                        {
                            break;
                        }
                        msContent.Write(aBuffer, 0, read);
                        remaining -= read;
                    }

                    byte[] aCompressed = msContent.ToArray();
                    // Output is written only after the checksum matches, so a failed item leaves
                    // the output stream untouched.
                    if (!Base.Basics.SecurityUtils.Sha1Compute(aCompressed).SequenceEqual(item.CheckSum))
                    {
                        throw new ApplicationException(
                            String.Format("VPac item [Name={0}]  checksum mismatch.", item.Name));
                    }
                    outputStream.Write(aCompressed, 0, aCompressed.Length);
                }
            }
        }
        #endregion Extraction
        //////////////////////////////////////////////////////
        #region Private Members

        private List<VPacItemInfo> mInventory = new List<VPacItemInfo>();

        /// <summary>
        /// Input stream, or null if not set.
        /// </summary>
        private Stream mstmInput = null;

        /// <summary>
        /// Position of the input stream when the reader was constructed.
        /// </summary>
        private long mnInputStartOffset = 0;

        #endregion Private Members
        //////////////////////////////////////////////////////
        #region VPacItemInfo

        /// <summary>
        /// Meta information about an item in a VPac package.
        /// </summary>
        public class VPacItemInfo
        {
            /// <summary>
            /// Item name
            /// </summary>
            public string Name;

            /// <summary>
            /// Inventory version
            /// </summary>
            public long Version;

            /// <summary>
            /// Offset of DEFLATE block start in the container, relative to the beginning
            /// of container stream.
            /// </summary>
            public long Offset;

            /// <summary>
            /// Effective DEFLATE block size stored in container.
            /// </summary>
            public long Size;

            /// <summary>
            /// Uncompressed content size
            /// </summary>
            public long UncompressedSize;

            /// <summary>
            /// A checksum for verification that the uncompressed content is valid.
            /// </summary>
            public byte[] CheckSum;
        }
        #endregion VPacItemInfo
    }

    #endregion        VPac reader
    //////////////////////////////////////////////////////
    #region VPac writer

    /// <summary>
    /// Writes a read-only content collection to a binary stream.
    /// 
    /// File Format -- Version 1 
    /// ------------------------ 
    /// ByteOffs Size Descr
    /// 0        80   File header: version signature
    /// 80       4    Count of inventory items
    /// 
    /// Inventory item description, repeated 'count' times:
    /// 0        2    Size of item name string, must be a positive number
    /// 2        ?    Item name string
    /// ?        8    Item offset  
    /// ?        8    Item compressed size
    /// ?        8    Item uncompressed size
    /// ?        20   Item checksum (of the uncompressed content)
    ///          
    /// Inventory item content, repeated 'count' times, total size = inventorySize:
    /// 0        ?    Item contents, compressed.
    /// 
    /// </summary>
    public class VPacWriter : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="outputStream">Must be an array, stream, or other object implementing <see cref="Stream"/>.
        /// VPacWriter takes ownership of the stream, and will dispose of it when VPacWriter is disposed.
        /// </param>
        public VPacWriter(Stream outputStream)
        {
            mstmOutput = outputStream;
        }

        #endregion Constructor
        #region IDisposable

        /// <summary>
        /// Disposes of managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes of managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">True if called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (mfDisposed)
            {
                return;
            }
            if (disposing)
            {
                // Free other state (managed objects).

                // Dispose the output stream, if we own one.
                if (mstmOutput != null)
                {
                    mstmOutput.Dispose();
                }
            }
            mfDisposed = true;
        }
        private bool mfDisposed = false;

        #endregion IDisposable
        //////////////////////////////////////////////////////
        #region Write sequence

        private enum WriterState
        {
            zero,
            header,
            items,
            end
        }

        /// <summary>
        /// Writes a package header. Must be called once and only once before starting calls to <see cref="WriteItemInfo"/>.
        /// </summary>
        /// <param name="itemsCount">Count of items that will be written.</param>
        /// <remarks>
        /// The current writer must be in a "zero" state, i.e. no items written.
        /// </remarks>
        public void WriteHeader(int itemsCount)
        {
            // Zero items are rejected, so every archive produced here has at least one item.
            if (itemsCount <= 0)
            {
                throw new ArgumentException("VPacWriter.WriteHeader argument itemsCount must be a positive number.", "itemsCount");
            }

            if (mCurWriterState != WriterState.zero)
            {
                throw new InvalidOperationException("VPacWriter.WriteHeader cannot be called in the current state.");
            }

            // Header
            string strHeader = (kVPacHeaderSignature + "(c) RaltaDor AG. All rights reserved.").PadRight(80, ' ').Substring(0, 80);

            byte[] aHeader = Encoding.ASCII.GetBytes(strHeader);
            mstmOutput.Write(aHeader, 0, 80);
            // The running offset tracks bytes written so far. After the header and count it is 84.
            mnPackedContentOffset += 80;

            // Items Count
            using (var bw = new BinaryWriter(mstmOutput, Encoding.UTF8, true))
            {
                bw.Write((uint) itemsCount);
                mnPackedContentOffset += 4;
            }

            mCurWriterState = WriterState.header;

            mExpectedItemsCount = itemsCount;
        }

        /// <summary>
        /// Writes one item info to package. This method must be called once for each item in the package,
        /// before calling <see cref="WriteItem"/> for each item content.
        /// </summary>
        /// <param name="name">Name of item</param>
        /// <param name="aContent">Content of item.</param>
        /// <remarks>
        /// The current writer must have called <see cref="WriteHeader"/> first, and 
        /// cannot be complete with all item infos, since <see cref="WriteItem"/> has not been called yet.
        /// </remarks>
        public void WriteItemInfo(string name, byte[] aContent)
        {
            // STATE PRECONDITION
            if (mCurWriterState != WriterState.header)
            {
                throw new InvalidOperationException("VPacWriter.WriteItemInfo cannot be called in the current state.");
            }

            // CHECKSUM
            byte[] aCheckSum = Base.Basics.SecurityUtils.Sha1Compute(aContent);

            // COMPRESSED SIZE
            long compDataSize = -1;
            // Compresses once in memory only to learn the compressed size, because offsets must be
            // known before any content is written. WriteItem compresses again with the same
            // settings, and the two outputs must match byte for byte.
            using (var ms = new MemoryStream())
            {
                using (var gzOutput = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    // compress in memory, compute output block size
                    gzOutput.Write(aContent, 0, aContent.Length);
                }
                // Read after the GZipStream is disposed, because the final compressed bytes are
                // flushed only on dispose. leaveOpen keeps ms usable at that point.
                compDataSize = ms.Position;
            }

            // STORE
            mInventory.Add(new VPacReader.VPacItemInfo
            {
                Name = name,
                CheckSum = aCheckSum,
                UncompressedSize = aContent.Length,
                Size = compDataSize
            });

            // Offsets are computed and the inventory table is written only once the last expected
            // info arrives. Until then nothing follows the count field in the output.
            if (mExpectedItemsCount == mInventory.Count)
            {
                // update original content offsets
                StoreInventory();

                // update final offset
                mCurWriterState = WriterState.items;
            }
        }

        /// <summary>
        /// Writes one item content to package. This must be called once for each item in the package,
        /// in the same order as the item infos that have been previously written to the package.
        /// </summary>
        /// <param name="name">Name of item.</param>
        /// <param name="aContent">Content of item.</param>
        /// <remarks>
        /// The current writer must have called <see cref="WriteItemInfo"/> once for each item in the
        /// content list.
        /// </remarks>
        public void WriteItem(string name, byte[] aContent)
        {
            if (mCurWriterState != WriterState.items)
            {
                throw new InvalidOperationException("VPacWriter.WriteItem cannot be called in the current state.");
            }

            // Contents must arrive in the same order as the infos, since each offset was fixed by
            // that order. A mismatch here means the stored offsets would point at the wrong data.
            if (name != mInventory[mExpectedItemIndex].Name)
            {
                throw new InvalidOperationException("VPacWriter.WriteItem error: invalid item name or item sequence.");
            }

            // A size check only. Different content of the same length passes this check but then
            // fails the checksum on extraction, and its compressed length may also differ from the
            // stored Size.
            if (aContent.Length != mInventory[mExpectedItemIndex].UncompressedSize)
            {
                throw new InvalidOperationException("VPacWriter.WriteItem error: invalid item size.");
            }

            // SERIALIZE
            using (var gzOutput = new GZipStream(mstmOutput, CompressionMode.Compress, true))
            {
                gzOutput.Write(aContent, 0, aContent.Length);
            }

            mExpectedItemIndex++;
            if (mExpectedItemIndex == mExpectedItemsCount)
            {
                mCurWriterState = WriterState.end;
            }
        }

        /// <summary>
        /// Ends write and returns an inventory CSV string.
        /// </summary>
        /// <returns>An inventory as CSV string.</returns>
        public string EndWrite()
        {
            if (mCurWriterState != WriterState.end)
            {
                throw new InvalidOperationException("VPacWriter.EndWrite cannot be called in the current state.");
            }

            var csv = CreateCsv(mInventory);
            return csv;
        }
        #endregion Write sequence
        //////////////////////////////////////////////////////
        #region Static Helpers

        /// <summary>
        /// Converts an inventory to CSV string.
        /// </summary>
        /// <param name="inventoryCsv">The RaltaDor VPac V.1 inventory, in CSV format.</param>
        /// <param name="version">An inventory version number. Can be ommitted, in which case version will be 0.</param>
        /// <returns>An inventory as CSV string.</returns>
        public static string CreateInventoryCsv(string inventoryCsv, long version = 0)
        {
            // Treats the input as an update to an empty original, so this only stamps every row
            // with the version.
            return CreateInventoryCsv("", inventoryCsv, new List<string>(0), version);
        }

        /// <summary>
        /// Merges two inventory CSV strings and returns the merged inventory; the items of the update
        /// inventory get the given version.
        /// </summary>
        /// <param name="originalInventoryCsv">The original VPac V.1 inventory, in CSV format. Can be empty string.</param>
        /// <param name="updateInventoryCsv">The delta VPac V.1 inventory, in CSV format. Can be empty string.</param>
        /// <param name="ltDeleteItems">A list of item names deleted from the originalInventory, or null.</param>
        /// <param name="updateVersion">A version number to assign to all items in updateInventoryCsv.</param>
        /// <returns>An inventory as CSV string.</returns>
        public static string CreateInventoryCsv(string originalInventoryCsv, string updateInventoryCsv,
            IList<string> ltDeleteItems, long updateVersion)
        {
            // An empty CSV string yields an empty inventory, so either side of the merge may be
            // empty.
            var original = new VPacReader(originalInventoryCsv);
            var update = new VPacReader(updateInventoryCsv);

            // Combine inventories: kept original ones first; updated ones, next.
            var stLookup = new HashSet<string>();
            if (ltDeleteItems != null)
            {
                foreach (var i in ltDeleteItems)
                {
                    stLookup.Add(i);
                }
            }
            foreach (var item in update.Inventory)
            {
                stLookup.Add(item.Name);
            }

            var list = new List<VPacReader.VPacItemInfo>();
            foreach (var item in original.Inventory)
            {
                if (!stLookup.Contains(item.Name))
                {
                    list.Add(item);
                }
            }
            foreach (var item in update.Inventory)
            {
                // This mutates the parsed update items. That is harmless here because the reader
                // is local to this method.
                item.Version = updateVersion;
                list.Add(item);
            }

            return CreateCsv(list);
        }

        /// <summary>
        /// Converts an inventory to CSV string.
        /// </summary>
        /// <param name="list">A list of VPac meta-inofrmation.</param>
        /// <returns>An inventory as CSV string.</returns>
        private static string CreateCsv(List<VPacReader.VPacItemInfo> list)
        {
            string sCsvOut = "";
            using (var stringWriter = new StringWriter())
            {
                using (var csvWriter = new CsvWriter(stringWriter))
                {
                    foreach (var row in list)
                    {
                        csvWriter.WriteRow(new[]
                        {
                            row.Name,
                            row.Version.ToString(CultureInfo.InvariantCulture),
                            row.Offset.ToString(CultureInfo.InvariantCulture),
                            row.Size.ToString(CultureInfo.InvariantCulture),
                            row.UncompressedSize.ToString(CultureInfo.InvariantCulture),
                            Util.ByteArrayToHexString(row.CheckSum)
                        });
                    }
                }
                sCsvOut = stringWriter.ToString();
            }

            return sCsvOut;
        }
        #endregion Static Helpers
        //////////////////////////////////////////////////////
        #region Private Members

        /// <summary>
        /// Size of the file header, in bytes.
        /// </summary>
        internal const int kVPacHeaderSize = 80;

        /// <summary>
        /// Version signature at the beginning of the file header.
        /// </summary>
        internal const string kVPacHeaderSignature = "RALTADOR-VPAC V.1 ";

        /// <summary>
        /// Output stream, or null if not set.
        /// </summary>
        private Stream mstmOutput = null;

        /// <summary>
        /// The writer moves forward only: zero, header, items, end. Each public method checks its
        /// own state, so methods called out of order throw instead of corrupting the stream.
        /// </summary>
        private WriterState mCurWriterState = WriterState.zero;
        private int mExpectedItemsCount = 0;
        private List<VPacReader.VPacItemInfo>  mInventory = new List<VPacReader.VPacItemInfo>();
        private int mExpectedItemIndex = 0;
        private long mnPackedContentOffset = 0;

        /// <summary>
        /// Assigns each item's final offset. The first loop advances the running offset past the
        /// whole inventory table, so the first item's content starts right after it. Example:
        /// header 80 + count 4 + one item named "ab" (2+2+8+8+8+20 = 48) puts that item's content
        /// at offset 132.
        /// </summary>
        private void StoreInventory()
        {
            // Update offsets to final destination offsets
            foreach (var loc in mInventory)
            {
                var name = Encoding.UTF8.GetBytes(loc.Name);
                mnPackedContentOffset += 2; // UInt16        2    Size of item name string, must be a positive number
                mnPackedContentOffset += name.Length; // ?        ?    Item name string
                mnPackedContentOffset += 8; // ?        8    Item offset  
                mnPackedContentOffset += 8; // ?        8    Item compressed size
                mnPackedContentOffset += 8; // ?        8    Item uncompressed size
                mnPackedContentOffset += 20; // ?        20   Item checksum (of the uncompressed content)
            }

            // serialize location table
            using (var bw = new BinaryWriter(mstmOutput, Encoding.UTF8, true))
            {
                foreach (var loc in mInventory)
                {
                    var name = Encoding.UTF8.GetBytes(loc.Name);

                    // The name length is stored as UInt16, so a UTF-8 name longer than 65535 bytes
                    // is truncated by the cast and the table becomes unreadable.
                    bw.Write((ushort) name.Length);
                    bw.Write(name);
                    loc.Offset = mnPackedContentOffset;
                    bw.Write((ulong) loc.Offset);
                    bw.Write((ulong) loc.Size);
                    bw.Write((ulong) loc.UncompressedSize);

                    bw.Write(loc.CheckSum);

                    // Each later item starts where the previous compressed block ends. This holds
                    // only if WriteItem emits exactly Size bytes per item, the same count the
                    // in-memory compression in WriteItemInfo measured.
                    mnPackedContentOffset += loc.Size;
                }
            }
        }
        #endregion Private Members
    }

    #endregion        VPac writer
}
