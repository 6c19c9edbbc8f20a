using Xunit;

// The price-list tests build WinForms TreeViews, which Mono's WinForms does not take from
// several threads at once: the test classes run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
