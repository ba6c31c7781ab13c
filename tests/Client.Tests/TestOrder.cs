using Xunit;

// The engine's stand-in, CoreBase and the language tables are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
