using Xunit;

// The engine stand-in keeps one object world for the whole process, and it is not safe to touch
// from two threads: test classes that make game objects must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
