using System;

namespace Intuit.Tax.EFile
{
    /// <summary>
    /// Values for the record_id field in an EFiler Type II or III record.
    /// </summary>
    public enum TEFilerRecType
    {
        /// <summary>
        /// A specific value has not been assigned. The domain object is not ready to generate a file.
        /// </summary>
        ertUndetermined,

        /// <summary>
        /// The file is a T1 tax return.
        /// </summary>
        ertT1,

        /// <summary>
        /// This is not supported.
        /// </summary>
        ertSEND,

        /// <summary>
        /// This is not supported.
        /// </summary>
        ertHRBlockSEND,

        /// <summary>
        /// The record is a header.
        /// </summary>
        ertHeader,

        /// <summary>
        /// The record is a trailer.
        /// </summary>
        ertTrailer,

        /// <summary>
        /// This is not supported.
        /// </summary>
        ertSFD,

        /// <summary>
        /// This is an acknowledgement of receipt of a header.
        /// </summary>
        ertACKHeader,

        /// <summary>
        /// This is an acknowledgement of acceptance of a body of data.
        /// </summary>
        ertACKAccepted,

        /// <summary>
        /// This is an acknowledgement of rejection of a body of data.
        /// </summary>
        ertACKNonAccepted,

        /// <summary>
        /// This is a transmission summary.
        /// </summary>
        ertTSR,

        /// <summary>
        /// This is an extended error record.
        /// </summary>
        ertEER
    }
}
