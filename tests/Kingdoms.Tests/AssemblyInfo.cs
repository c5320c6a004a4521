using Xunit;

// The engine stand-in's frame loop, PlayerPrefs and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
