// One test at a time: the tests start WinForms windows and child processes under Mono, which crashed when run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
