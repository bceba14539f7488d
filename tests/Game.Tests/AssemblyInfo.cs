// The game runs on one static engine stand-in, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
