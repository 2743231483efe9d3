// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, copying a form's groups to a stream and
// pasting them back (the host's copy and paste of a form between returns), and clearing a form copy.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Field;
using ProFileTL.Field;
using ProFileTL.Form;

namespace Intuit.Tax.Engine.Client
{
    public abstract partial class TGPClient
    {
        private const int CopyPasteVersion = 1;

        /// <summary>Writes the signature, then each group's data, in the order given.</summary>
        public void CopyForm(List<TPrimativeGroup> groups, Stream stream, string signature)
        {
            using (var writer = new GPBinaryWriter(stream, signature))
            {
                writer.WriteDelphiString(signature);
                writer.Write(CopyPasteVersion);
                foreach (TPrimativeGroup group in groups)
                    group.WriteData(writer);
            }
        }

        /// <summary>Reads back what CopyForm wrote into the groups, in the same order; a stream of another form
        /// (another signature) is refused.</summary>
        public bool PasteForm(List<TPrimativeGroup> groups, Stream stream, string signature)
        {
            using (var reader = new GPBinaryReader(stream))
            {
                if (reader.ReadDelphiString() != signature)
                    return false;
                int version = reader.ReadInt32();
                foreach (TPrimativeGroup group in groups)
                    group.ReadData(reader, version);
            }
            return true;
        }

        /// <summary>Clears the copy of the form: every multi-copy form of its combination. A form the form set does
        /// not describe is left as it is.</summary>
        public void ClearForm(IFieldRef target)
        {
            IFormInformationAbstract formInformation = GetFormInformation(target.FormID);
            if (formInformation == null)
                return;
            foreach (TMultiForm form in Groups.OfType<TMultiForm>().Where(f => f.CombinationID == formInformation.CombinationID))
            {
                if (target.CopyNo < form.CopyCount)
                    form.Copy(target.CopyNo).Clear();
            }
        }

        /// <summary>Rebuilds the adjustment request of that copy from the snapshot of that index.</summary>
        public virtual void BuildT1Adj(short copyNo, int snapShotIndex)
        {
        }
    }
}
