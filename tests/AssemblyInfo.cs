using Xunit;

// The engine runs its objects on one thread, as the game does: tests that use it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
