// Stand-in for the host tax engine: Intuit.Tax.Engine.File.TFamilyFileList, the files of a family.
using System.Collections.Generic;
using ProFileTL.File;

namespace Intuit.Tax.Engine.File
{
    public class TFamilyFileList : List<IGPFile>, IFamilyFileList
    {
    }
}
