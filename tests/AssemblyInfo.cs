using Xunit;

// The game keeps its state in statics (Game.curGame, Round.curRound, the engine's objects), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
