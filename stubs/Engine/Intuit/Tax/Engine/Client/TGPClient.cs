// Stand-in for the host tax engine: Intuit.Tax.Engine.Client.TGPClient, one return (the client or the spouse) of a
// file: its groups (created by the module's CreateGroups and found by name), its file, form set and spouse, the
// preparer's and discounter's details, audits, forms used, combinations (multi-copy forms) and the licence it runs
// under. The licence is never valid: not premier, not upgraded, a trial.
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.FormSet;
using ProFileTL.Group;
using ProFileTL.Language;

namespace Intuit.Tax.Engine.Client
{
    public abstract partial class TGPClient : IGPClient
    {
        public enum ClientStatusType
        {
            stNone,
            stInProgress,
            stReview,
            stReadyToFile,
            stTransfer,
            stFiled,
        }

        private readonly TGPFile FOwner;
        private FieldFlags FChangeMode;

        protected TGPClient(TGPFile owner, TClientInformation clientInformation)
        {
            FOwner = owner;
            ClientInformation = clientInformation ?? new TClientInformation();
            CreateGroups();
            InitializeData();
        }

        public TClientInformation ClientInformation { get; }
        public short ClientNumber { get; set; }
        /// <summary>The file this return belongs to.</summary>
        public IGPFile Owner => FOwner;
        public IGPFormSet GPFormSet => FOwner?.GPFormSet;
        /// <summary>The other return of the file (the spouse of the client, the client of the spouse), or null.</summary>
        public TGPClient Spouse => FOwner == null ? null : FOwner.GPClient == this ? FOwner.GPSpouse : FOwner.GPClient;
        public object ObjectPointer => this;
        public ISparseStrings ResourceStrings => GPFormSet?.ResourceStrings;
        public virtual IGPLanguageSet GPLanguageSet => GPFormSet?.GetLanguageSet(LanguageType.Current);
        public virtual ushort LanguageID => GPFormSet?.GetLanguageID(LanguageType.Current) ?? 0;

        /// <summary>The flags given to the fields the return's groups set (every group of the return follows it).</summary>
        public FieldFlags ChangeMode
        {
            get => FChangeMode;
            set
            {
                FChangeMode = value;
                foreach (TPrimativeGroup group in Groups)
                    group.ChangeMode = value;
            }
        }

        /// <summary>Creates the return's groups (the module's client class does).</summary>
        protected virtual void CreateGroups()
        {
        }

        /// <summary>Sets the starting values of a new return.</summary>
        protected virtual void InitializeData()
        {
        }

        /// <summary>The group of that name, or null.</summary>
        public IGroup GetGroup(string name) => GroupByName(name);

        public TPrimativeGroup GroupByName(string name) => Groups.FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase));

        public TPrimativeGroup GroupByID(int groupID) => groupID >= 0 && groupID < Groups.Count ? Groups[groupID] : null;

        /// <summary>Calculates the file the return belongs to.</summary>
        public void Calculate() => Owner?.Calculate();

        // Status and state kept for the host.
        public ClientStatusType ClientStatus { get; set; }
        public bool ReadyToFile() => ClientStatus >= ClientStatusType.stReadyToFile;
        public bool Debugging { get; set; }
        public bool DataLocked { get; set; }
        public bool ReadOnly(int formID) => DataLocked;
        /// <summary>Seconds spent editing the return.</summary>
        public int EditTime { get; set; }
        public string DocumentControlNumber { get; set; } = string.Empty;
        public string TP1DocumentControlNumber { get; set; } = string.Empty;
        public OTP1EDIStatus TP1EDIStatus { get; set; }
        public string PreviousYearFileName { get; set; } = string.Empty;

        // The preparer's and the discounter's details (the office's, copied into the return by the host).
        public string PreparerName { get; set; } = string.Empty;
        public string PreparerFirm { get; set; } = string.Empty;
        public string PreparerAddress { get; set; } = string.Empty;
        public string PreparerPOBox { get; set; } = string.Empty;
        public string PreparerCity { get; set; } = string.Empty;
        public string PreparerProvince { get; set; } = string.Empty;
        public string PreparerPostalCode { get; set; } = string.Empty;
        public string PreparerPhone { get; set; } = string.Empty;
        public string PreparerFax { get; set; } = string.Empty;
        public string DiscounterName { get; set; } = string.Empty;
        public string DiscounterAddress { get; set; } = string.Empty;
        public string DiscounterCity { get; set; } = string.Empty;
        public string DiscounterProvince { get; set; } = string.Empty;
        public string DiscounterPostalCode { get; set; } = string.Empty;
        public string DiscounterRegistrationNumber { get; set; } = string.Empty;

        private string FPreparer = string.Empty;
        private string FPartner = string.Empty;
        private string FInvoiceNumber = string.Empty;
        private bool FDiscounted;
        public virtual string Preparer { get => FPreparer; set => FPreparer = value ?? string.Empty; }
        public virtual string Partner { get => FPartner; set => FPartner = value ?? string.Empty; }
        public virtual string InvoiceNumber { get => FInvoiceNumber; set => FInvoiceNumber = value ?? string.Empty; }
        public virtual bool Discounted { get => FDiscounted; set => FDiscounted = value; }

        /// <summary>Gives the return the next invoice number of the office (kept by the host; here, counted per run).</summary>
        public void AssignInvoiceNumber()
        {
            if (string.IsNullOrEmpty(InvoiceNumber))
                InvoiceNumber = (++FLastInvoiceNumber).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static int FLastInvoiceNumber;

        // The licence the return runs under: never valid.
        public TClientLicense ClientLicense { get; } = new TClientLicense();
        /// <summary>Whether the Quebec TP1 part of the return is licensed: only under a valid, non-trial licence.</summary>
        public bool TP1License => ClientLicense.IsValid && !ClientLicense.IsTrial;

        /// <summary>The host's notifications (feature usage); none without a host.</summary>
        public IGPClientNotification GPClientNotification { get; set; }
        /// <summary>The host's callback handle of this return (0 without a host).</summary>
        public int CallBackDelphiPointer => 0;
    }

    /// <summary>The licence of a return, as the host reports it. The stand-in is never valid: not premier, not
    /// upgraded for OnePay, a trial.</summary>
    public class TClientLicense
    {
        public bool IsValid => false;
        public bool IsPremier => false;
        public bool IsTrial => true;
        public bool IsOnePayUpgraded => false;
    }
}
