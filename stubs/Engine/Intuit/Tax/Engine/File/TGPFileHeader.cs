// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TGPFileHeader, what the host lists of a file without
// opening it: its name, creator, year end and the client's (and spouse's) information items.
using System;
using System.Collections.Generic;
using ProFileTL.File;

namespace Intuit.Tax.Engine.File
{
    public partial class TGPFileHeader : IGPFileHeader
    {
        private readonly List<Dictionary<int, TClientInfoItem>> _clients = new List<Dictionary<int, TClientInfoItem>> { new Dictionary<int, TClientInfoItem>() };

        public TGPFileHeader(Intuit.Tax.Engine.Module.TGPModule module)
        {
            Module = module;
        }

        public Intuit.Tax.Engine.Module.TGPModule Module { get; }
        public string FileName { get; set; } = string.Empty;
        public ProFileTL.OSoftwareCompany SoftwareCreator { get; set; }
        public DateTime YearEnd { get; set; }
        public int FileVersion { get; set; }
        public int CalculationVersion { get; set; }
        public int ClientCount => _clients.Count;

        public TClientInfoItem ClientInfoItem(int client, int tag)
        {
            if (!_clients[client].TryGetValue(tag, out TClientInfoItem item))
                _clients[client][tag] = item = new TClientInfoItem();
            return item;
        }

        public void AddSpouse()
        {
            if (_clients.Count < 2)
                _clients.Add(new Dictionary<int, TClientInfoItem>());
        }

        /// <summary>Reads the header at the start of a file: its id (which must be the module's), the file
        /// version and the calculation version.</summary>
        public void ReadHeader(IGPBinaryReader binaryReader, ProFileTL.FormSet.IGPFormSet formSet, string correctFileID, bool template)
        {
            string fileId = binaryReader.ReadString();
            if (fileId != correctFileID)
                throw new System.IO.InvalidDataException("Not a file of this module: " + FileName);
            FileVersion = binaryReader.ReadInt32();
            CalculationVersion = binaryReader.ReadInt32();
        }
    }
}
