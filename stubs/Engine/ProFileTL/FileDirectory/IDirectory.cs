// Stand-in for the host tax engine: ProFileTL.FileDirectory.IDirectory / DBActionSet, a client-file directory the
// host lists a module's files in. Plain: it records what it is told.
using System.Collections.Generic;

namespace ProFileTL.FileDirectory
{
    public enum DBActionSet
    {
        dbasBasic,
        dbasCarryForward,
    }

    public interface IDirectory
    {
        int IconIndex { get; set; }
        void AddGPModule(DBActionSet actionSet, ProFileTL.Module.IGPModule module);
        void AddContains(ProFileTL.Module.IGPModule module);
    }

    public class TDirectory : IDirectory
    {
        public TDirectory(string group, string name, string index, string database, string folder, uint priority)
        {
            Group = group; Name = name; Index = index; Database = database; Folder = folder; Priority = priority;
        }

        public string Group { get; }
        public string Name { get; }
        public string Index { get; }
        public string Database { get; }
        public string Folder { get; }
        public uint Priority { get; }
        public int IconIndex { get; set; } = -1;
        public List<KeyValuePair<DBActionSet, ProFileTL.Module.IGPModule>> Modules { get; } = new List<KeyValuePair<DBActionSet, ProFileTL.Module.IGPModule>>();
        public List<ProFileTL.Module.IGPModule> Contains { get; } = new List<ProFileTL.Module.IGPModule>();

        public void AddGPModule(DBActionSet actionSet, ProFileTL.Module.IGPModule module) => Modules.Add(new KeyValuePair<DBActionSet, ProFileTL.Module.IGPModule>(actionSet, module));
        public void AddContains(ProFileTL.Module.IGPModule module) => Contains.Add(module);
    }
}
