// The engine stand-in keeps one frame loop and one scene for the process: the tests take turns on it.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
