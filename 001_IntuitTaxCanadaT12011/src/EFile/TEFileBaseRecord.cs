/*
 * Base for e-file records that are written as their fields followed by CRLF, with the record
 * length and type kept as character arrays converted by EFileUtils; subclasses supply InitRec, the
 * field methods and CorrectLength.
 */
using System.IO;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.EFile {
    public abstract class TEFileBaseRecord : IEFileBaseRecord
    {
        public int RecordLength { get; set; }
        public byte RecordType { get; set; }

        char[] _fRecordLength;
        char[] _fRecordType;

        /// <summary>
        /// InitRec is virtual and called here, so an override runs before the subclass constructor
        /// body.
        /// </summary>
        protected TEFileBaseRecord()
        {
            InitRec();
        }

        public virtual void InitRec()
        {
        }

        /// <summary>
        /// Skips CR and LF bytes, then steps back one byte so the next read starts on the record
        /// itself; this needs a seekable stream.
        /// </summary>
        public void Read(Stream stream)
        {
            int i;
            while ((i = stream.ReadByte()) != -1)
            {
                if (((char)i != '\x000D') && ((char)i != '\x000A'))
                    break;
            }
            if (i != -1)
                stream.Seek(-1, SeekOrigin.Current);
        }

        public void Write(GPBinaryWriter writer)
        {
            WriteFields(writer);
            writer.Write(EFileConstants.CRLF);
        }

        public virtual void ReadFields(GPBinaryReader reader)
        {
        }

        /// <summary>
        /// Overrides should call this first to keep the length and type prefix; those arrays come
        /// from the setters below, not from the RecordLength and RecordType properties.
        /// </summary>
        public virtual void WriteFields(GPBinaryWriter writer)
        {
            writer.Write(_fRecordLength);
            writer.Write(_fRecordType);
        }

        public void SetRecordLength(int length)
        {
            _fRecordLength = EFileUtils.PutIntIntoChar(length);
        }

        public void SetRecordType(byte recType)
        {
            _fRecordType = EFileUtils.PutIntIntoChar(recType);
        }

        public int GetRecordLength()
        {
            return EFileUtils.GetIntFromChar(_fRecordLength);
        }

        public byte GetRecordType()
        {
            return (byte)EFileUtils.GetIntFromChar(_fRecordType);
        }

        public abstract int CorrectLength();
    }
}
