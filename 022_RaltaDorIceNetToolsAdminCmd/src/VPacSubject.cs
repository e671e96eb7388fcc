/*
 * Provides create, list and extract commands for a packed file format. Create gathers files and
 * folder trees and writes them through the SDK's VPacWriter. List and extract read the layout
 * directly: an 80-byte header whose ASCII text must begin with the signature, a UInt32 item count,
 * then for each item a UInt16 name length, the UTF-8 name, UInt64 offset, compressed size and
 * uncompressed size, and a 20-byte hash. Extract seeks to an item's offset and gunzips its data.
 * Each command returns 0 on success and prints the message and returns -1 for any caught
 * exception; extract returns 1 when no item has the given name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Linq;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Tools.AdminCmd {
    // The SDK's writer, not the base library's RaltaDor.IceNet.VPacWriter that the parent namespace would give.
    using VPacWriter = RaltaDor.IceNet.Sdk.Utils.VPacWriter;

    [Subject("vpac", Description = "Operations to support ice.NET Vault Package (.vpac) format.")]
    public class VPacSubject {

        [Command("create", Description = "Creates a VPac file.")]
        public class CreateCommand : CommandBase<CreateCommand.CommandLineArguments> {

            public CreateCommand(string[] args) : base(args) { }

            public override int Execute() {
                List<Tuple<string, string>> items;
                try {
                    items = new List<Tuple<string, string>>();
                    string[] inputPaths = Arguments.InputPaths;
                    uint index = 0;
                    for (; index < inputPaths.Length; index++) {
                        string inputPath = inputPaths[index];

                        // A file given directly is stored under its bare file name, without its
                        // directory; a path that is neither a file nor a folder is passed over
                        // silently.
                        if (File.Exists(inputPath)) {
                            items.Add(Tuple.Create(Path.GetFileName(inputPath), inputPath));
                        }
                        else if (Directory.Exists(inputPath)) {
                            string[] filePaths = Directory.GetFiles(inputPath, "*", SearchOption.AllDirectories);
                            foreach (string filePath in filePaths) {
                                // Folder entries are named by their path relative to the input
                                // folder, with forward slashes. For input C:\data\ and file
                                // C:\data\sub\a.txt, TrimEnd leaves C:\data (7 characters),
                                // removing 8 characters yields sub\a.txt, and the stored name is
                                // sub/a.txt.
                                items.Add(Tuple.Create(filePath.Remove(0, inputPath.TrimEnd('\\', '/').Length + 1).Replace('\\', '/'), filePath));
                            }
                        }
                    }

                    // File.Create replaces any existing file at the output path.
                    using (var outputStream = File.Create(Arguments.OutputPath)) {
                        using (VPacWriter writer = new VPacWriter(outputStream)) {
                            // The writer gets the item count first, then every item's info in one
                            // pass and every item's data in a second. Each pass reads the whole
                            // file into memory again. This matches list and extract, which read
                            // the full index before any item data.
                            writer.StartWrite(items.Count);
                            foreach (var item in items) {
                                Console.WriteLine("Analyzing [" + item.Item1 + "]...");
                                writer.WriteItemInfo(item.Item1, File.ReadAllBytes(item.Item2));
                            }
                            foreach (var item in items) {
                                Console.WriteLine("Archiving [" + item.Item1 + "]...");
                                writer.WriteItem(item.Item1, File.ReadAllBytes(item.Item2));
                            }
                            // The value EndWrite returns is printed as-is.
                            Console.WriteLine(writer.EndWrite());
                        }
                    }
                }
                catch (Exception ex) {
                    Console.WriteLine(ex.Message);
                    return -1;
                }
                return 0;
            }

            public class CommandLineArguments {
                [Argument(ArgumentType.Required, LongName = "output", ShortName = "o", HelpText = "The output file path.")]
                public string OutputPath;

                [Argument(ArgumentType.MultipleRequired, LongName = "input", ShortName = "i", HelpText = "An input path (file or folder). Multiple arguments possible.")]
                public string[] InputPaths;

                [Argument(ArgumentType.AtMostOnce, LongName = "nologo", HelpText = "Suppress program version information output.")]
                public bool NoLogo;
            }
        }

        [Command("list", Description = "Lists the content a VPac file.")]
        public class ListCommand : CommandBase<ListCommand.CommandLineArguments> {

            public ListCommand(string[] args) : base(args) { }

            public override int Execute() {
                try {
                    // The CSV is built in memory and printed only after the whole index has been
                    // read, so a corrupt file prints just the error message rather than partial
                    // rows.
                    String output = "";
                    using (StringWriter stringWriter = new StringWriter()) {
                        using (CsvWriter csvWriter = new CsvWriter(stringWriter)) {
                            using (FileStream inputStream = File.OpenRead(Arguments.InputPath)) {
                                using (BinaryReader reader = new BinaryReader(inputStream, Encoding.UTF8, true)) {
                                    // Only the start of the 80-byte header is checked; a shorter
                                    // file yields fewer bytes here and fails either this check or
                                    // the reads that follow.
                                    byte[] header = reader.ReadBytes(80);
                                    if (!Encoding.ASCII.GetString(header).StartsWith("RALTADOR-VPAC V.1 ")) {
                                        throw new ApplicationException("Not a RALTADOR-VPAC V.1 file.");
                                    }
                                    uint itemCount = reader.ReadUInt32();
                                    for (uint i = 0; i < itemCount; i++) {
                                        // The name length is a UInt16, so a name can take at most
                                        // 65535 UTF-8 bytes; BinaryReader reads all of these
                                        // integers little-endian.
                                        int nameLength = reader.ReadUInt16();
                                        byte[] nameBytes = reader.ReadBytes(nameLength);
                                        string name = Encoding.UTF8.GetString(nameBytes);
                                        long offset = (long)reader.ReadUInt64();
                                        long compressedSize = (long)reader.ReadUInt64();
                                        long uncompressedSize = (long)reader.ReadUInt64();
                                        string sha1 = reader.ReadBytes(20).ConvertToHexString();

                                        // Rows hold the name, offset, compressed size,
                                        // uncompressed size and the hash text; invariant culture
                                        // keeps the numbers free of locale-specific formatting.
                                        csvWriter.WriteLine(name, offset.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                 compressedSize.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                 uncompressedSize.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                 sha1);
                                    }
                                }
                            }
                        }
                        output = stringWriter.ToString();
                    }
                    Console.WriteLine(output);
                }
                catch (Exception ex) {
                    Console.WriteLine(ex.Message);
                    return -1;
                }
                return 0;
            }

            public class CommandLineArguments {
                [Argument(ArgumentType.Required, LongName = "input", ShortName = "i", HelpText = "The ínput file path.")]
                public string InputPath;

                [Argument(ArgumentType.AtMostOnce, LongName = "nologo", HelpText = "Suppress program version information output.")]
                public bool NoLogo;
            }
        }

        [Command("extract", Description = "Extracts an item from a VPac file.")]
        public class ExtractCommand : CommandBase<ExtractCommand.CommandLineArguments> {

            public ExtractCommand(string[] args) : base(args) { }

            public override int Execute() {
                try {
                    // A value of -1 marks that no index entry has matched yet.
                    long itemOffset = -1;
                    long itemSize = -1;
                    byte[] itemHash = null;

                    using (FileStream inputStream = File.OpenRead(Arguments.InputPath)) {
                        using (BinaryReader reader = new BinaryReader(inputStream, Encoding.UTF8, true)) {
                            byte[] header = reader.ReadBytes(80);
                            if (!Encoding.ASCII.GetString(header).StartsWith("RALTADOR-VPAC V.1 ")) {
                                throw new ApplicationException("Not a RALTADOR-VPAC V.1 file.");
                            }
                            uint itemCount = reader.ReadUInt32();
                            for (uint i = 0; i < itemCount; i++) {
                                int nameLength = reader.ReadUInt16();
                                byte[] nameBytes = reader.ReadBytes(nameLength);
                                string name = Encoding.UTF8.GetString(nameBytes);
                                long offset = (long)reader.ReadUInt64();
                                // The compressed size is read only to move past it; extraction
                                // uses the uncompressed size as the number of bytes to take from
                                // the gzip stream.
                                reader.ReadUInt64();
                                long size = (long)reader.ReadUInt64();
                                byte[] hash = reader.ReadBytes(20);
                                hash.ConvertToHexString();

                                // Names are compared exactly, so items packed from folders must be
                                // requested with forward slashes; the first match ends the scan.
                                if (name == Arguments.Name) {
                                    itemOffset = offset;
                                    itemSize = size;
                                    itemHash = hash;
                                    break;
                                }
                            }
                        }

                        if (itemOffset >= 0) {
                            // The offset is absolute within the file; the GZipStream leaves
                            // inputStream open so the outer using can close it.
                            inputStream.Position = itemOffset;
                            using (GZipStream gzipStream = new GZipStream(inputStream, CompressionMode.Decompress, true)) {
                                using (BinaryReader itemReader = new BinaryReader(gzipStream, Encoding.UTF8, true)) {
                                    byte[] content = itemReader.ReadBytes((int)itemSize);
                                    // The hash is checked on the decompressed bytes, so a mismatch
                                    // throws before anything is written to OutputPath, and the
                                    // command returns -1.
                                    if (!content.ComputeSha1Hash().SequenceEqual(itemHash)) {
                                        throw new ApplicationException("Item checksum mismatch.");
                                    }
                                    File.WriteAllBytes(Arguments.OutputPath, content);
                                }
                            }
                        }
                        else {
                            // Returning 1 keeps 'not found' distinct from the -1 used for errors.
                            Console.WriteLine("Item not found.");
                            return 1;
                        }
                    }
                }
                catch (Exception ex) {
                    Console.WriteLine(ex.Message);
                    return -1;
                }
                return 0;
            }

            public class CommandLineArguments {
                [Argument(ArgumentType.Required, LongName = "input", ShortName = "i", HelpText = "The input (.vpac) file path.")]
                public string InputPath;

                [Argument(ArgumentType.Required, LongName = "name", ShortName = "n", HelpText = "The item name to extract.")]
                public string Name;

                [Argument(ArgumentType.Required, LongName = "output", ShortName = "o", HelpText = "The output file path.")]
                public string OutputPath;

                [Argument(ArgumentType.AtMostOnce, LongName = "nologo", HelpText = "Suppress program version information output.")]
                public bool NoLogo;
            }
        }

    }
}
