// Stand-in for the host tax engine: ProFileTL.Module.IGPServices, the host's services to a module.
namespace ProFileTL.Module
{
    public partial interface IGPServices
    {
        void QuickBooksInvoice();
        /// <summary>Adds the host's open files to the list.</summary>
        void OpenFileList(ProFileTL.File.IFamilyFileList fileList);
        System.Guid GetCurrentYearModuleGuid(ProFileTL.OModuleType moduleType);
        /// <summary>A copy of an attached document.</summary>
        object CopyDocument(object document);
    }
}
