/*
 * Declares two field plug-in classes that add no members beyond what FieldPlugIn provides.
 */
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12012.Client {
    public class TT1Relationship : FieldPlugIn {
    }

    public class TMaritalStatus : FieldPlugIn {
    }
}
