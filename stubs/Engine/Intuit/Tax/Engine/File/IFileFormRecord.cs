// Stand-in for the host tax engine: Intuit.Tax.Engine.File.IFileFormRecord, a form's record in a file's explorer
// list (its attached document or stream).
namespace Intuit.Tax.Engine.File
{
    public interface IFileFormRecord
    {
        object Document { get; set; }
        System.IO.Stream Stream { get; set; }
    }
}
