// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Client.T1Client, the T1 return base: the e-file and
// document control members a T1 module's client class overrides (the bases build nothing and find no errors),
// and the calculation log.
using System;
using System.Xml.Linq;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EDI;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.File;
using ProFileTL.EFILE;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T1.Client
{
    public abstract partial class T1Client : TGPClient
    {
        protected T1Client(TGPFile owner, TClientInformation clientInformation) : base(owner, clientInformation)
        {
        }

        // The byte codes the calculations compare fields with (province codes of T1 field 6, residency codes of
        // T1Info field 28, flags): F<n> is the code n.
        public byte F1 => 1;
        public byte F2 => 2;
        public byte F3 => 3;
        public byte F4 => 4;
        public byte F5 => 5;
        public byte F8 => 8;
        public byte F9 => 9;
        public byte F10 => 10;
        public byte F11 => 11;
        public byte F13 => 13;
        public byte F15 => 15;
        public byte F17 => 17;

        /// <summary>Notes the calculation step being run (a debugging aid of the host; nothing is kept here).</summary>
        public static void LogProcedure(string procedure)
        {
        }

        public virtual string EFILEOnLineString => string.Empty;
        public virtual string RTUString => string.Empty;

        public virtual string CreateDCN(bool assign) => string.Empty;
        public virtual string CreateTP1DCN(bool assign) => string.Empty;

        /// <summary>Starts the return of a dependant from the parent's dependant row.</summary>
        public virtual void CreateFromDependant(ISingleGroup dependant)
        {
        }

        public virtual void AddSENDMessagesAsMemos(string codes, string messages)
        {
        }

        /// <summary>The builder of the return's e-file XML (the module's; none here).</summary>
        public virtual IEFileBuilder GetEFileBuilder(bool isTP1) => null;

        public virtual IT1ReturnRecord T1BuildRTU(ref int[] errors, bool assignDCN, DateTime? releaseDate = null, XDocument xmlSubmissionDoc = null, bool isBarCode = false, bool isSFD = false, bool isBatch = false) => null;

        public virtual IT1ReturnRecord T1BuildNetfileXml(ref int[] errors, ref string errorString, out XDocument xmlDocument, string softwareCode = null, DateTime? releaseDate = null)
        {
            xmlDocument = null;
            return null;
        }

        public virtual object BuildRTURecord(ref int[] errors, bool assignDCN) => null;

        public virtual object BuildRTURecord(ref int[] errors, bool assignDCN, ref string buildString) => null;

        public virtual object BuildRTURecord(ref int[] errors, bool assignDCN, ref string buildString, bool isBarCode, bool isSFD, bool isBatch, string softwareCode, DateTime? releaseDate) => null;

        public virtual object BuildSENDRecord(ref int[] errors, bool special, bool assignDCN) => null;

        /// <summary>The schema errors of the XML (empty: the stand-in has no schema to check against).</summary>
        public virtual string ValidateT1XML(string xml) => string.Empty;

        public virtual string ValidateTP1XML(string xml) => string.Empty;

        public virtual TEDIErrors CalcedEDIErrors() => new TEDIErrors();
    }
}
