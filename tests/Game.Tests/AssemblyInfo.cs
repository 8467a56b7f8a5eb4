using Xunit;

// The engine stand-in is static state (one scene, one clock): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
