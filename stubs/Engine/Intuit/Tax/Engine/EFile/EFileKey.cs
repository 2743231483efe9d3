// Stand-in for the host tax engine: Intuit.Tax.Engine.EFile.EFileKey, the keys of the values handed to an
// IEFileBuilder; only the keys the modules use.
namespace Intuit.Tax.Engine.EFile
{
    public enum EFileKey
    {
        /// <summary>The T1 return record (federal builder).</summary>
        T1ReturnRecord,
        /// <summary>The client's T1FilingType (federal builder).</summary>
        T1FilingType,
        /// <summary>Quebec preparer number (TP1 builder).</summary>
        PreparerNumber,
        /// <summary>Quebec representative number (TP1 builder).</summary>
        Representative,
        /// <summary>Quebec software development number (TP1 builder).</summary>
        SoftwareCertificationNumber,
        /// <summary>Quebec software serial number (TP1 builder).</summary>
        SoftwareSerialNumber,
        /// <summary>Quebec software authorization number (TP1 builder).</summary>
        SoftwareAuthorizationNumber,
        // the names the 2012 module gives the same keys
        EFileData = T1ReturnRecord,
        FilingType = T1FilingType,
        PrepareNo = PreparerNumber,
        ReperNumber = Representative, RepresentativeNo = Representative,
        TransmitterNumber = SoftwareCertificationNumber, CustomSoftProdId = SoftwareCertificationNumber,
        SoftwareVersionNumber = SoftwareSerialNumber, CustomProdSerie = SoftwareSerialNumber,
        AutoSoftwareNumber = SoftwareAuthorizationNumber, ReturnSoftProdId = SoftwareAuthorizationNumber
    }
}
