using Xunit;

// The game keeps its settings folder, the player's controller, the focused control, the game
// instance and the audio device in static state, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
