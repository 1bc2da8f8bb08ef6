// Tests that touch the static engine or backend stand-in state run one at a time.
using Xunit;

[CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcessCollection { }
