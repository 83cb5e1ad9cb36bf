using Xunit;

// The library keeps its drawing settings in statics (Style, the node sizes), so books are made
// one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
