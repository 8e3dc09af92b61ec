using Xunit;

// The phone's screen, UI thread and database are one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
