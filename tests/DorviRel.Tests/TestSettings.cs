using Xunit;

// The tests share process-wide state (environment variables such as XDG_CONFIG_HOME, which also
// holds Mono's data-protection keys, the registry store and the program's singletons), so they
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
