// Stand-in for the host tax engine: ProFileTL.Options.ITreeOptionAbstract / ITreeOption / TTreeOption, the module's
// options tree (folders, check boxes and radio groups, each keyed and captioned by a string id).
using System.Collections.Generic;

namespace ProFileTL.Options
{
    public interface ITreeOptionAbstract
    {
        ITreeOptionAbstract AddFolder(int nameId, int helpId, int imageIndex);
        ITreeOptionAbstract AddCheck(string key, int nameId, int helpId, bool defaultValue);
        ITreeOptionAbstract AddRadio(string key, int nameId, int helpId, int defaultValue);
    }

    public interface ITreeOption : ITreeOptionAbstract
    {
        IList<TTreeOption> Children { get; }
        /// <summary>The option of that key in this tree, or null.</summary>
        TTreeOption Find(string key);
    }

    public class TTreeOption : ITreeOption
    {
        public TTreeOption(TTreeOption parent, string key, int nameId, int helpId, int value, bool isRadio)
        {
            Parent = parent;
            Key = key;
            NameID = nameId;
            HelpID = helpId;
            Value = value;
            IsRadio = isRadio;
        }

        public TTreeOption Parent { get; }
        public string Key { get; }
        public int NameID { get; }
        public int HelpID { get; }
        /// <summary>A check box: 1 checked, 0 not; a radio group: the index of the chosen item.</summary>
        public int Value { get; set; }
        public bool IsRadio { get; }
        public IList<TTreeOption> Children { get; } = new List<TTreeOption>();

        private TTreeOption Add(TTreeOption option)
        {
            Children.Add(option);
            return option;
        }

        public ITreeOptionAbstract AddFolder(int nameId, int helpId, int imageIndex) => Add(new TTreeOption(this, null, nameId, helpId, 0, false));
        public ITreeOptionAbstract AddCheck(string key, int nameId, int helpId, bool defaultValue) => Add(new TTreeOption(this, key, nameId, helpId, defaultValue ? 1 : 0, false));
        public ITreeOptionAbstract AddRadio(string key, int nameId, int helpId, int defaultValue) => Add(new TTreeOption(this, key, nameId, helpId, defaultValue, true));

        public TTreeOption Find(string key)
        {
            foreach (TTreeOption child in Children)
            {
                if (child.Key == key)
                    return child;
                TTreeOption found = child.Find(key);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
