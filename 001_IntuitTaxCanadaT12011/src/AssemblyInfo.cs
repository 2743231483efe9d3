// 002 (T12012) carries 2011 returns forward with 001's own carry-forward steps (internal here) where they
// serve 2012 unchanged.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("T12012")]
