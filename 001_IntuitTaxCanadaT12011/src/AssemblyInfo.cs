// 002 (T12012) uses 001's internal members where they serve 2012 unchanged: the carry-forward steps of
// T12010ProfileCarryForward, AssetTransferRecord.Clear.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("T12012")]
