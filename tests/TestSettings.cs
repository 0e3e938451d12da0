using Xunit;

// The tests run under Mono, whose loader has crashed while test classes loaded assemblies in
// parallel, and whose WinForms wants one UI thread at a time: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
