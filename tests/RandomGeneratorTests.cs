using System.Linq;
using Assets.Scripts;
using Xunit;

public class RandomGeneratorTests
{
    [Fact]
    public void WeightsBecomeARisingArrayEndingAtOneAndPickIndexesByIt()
    {
        // Weights 1, 1 and 2 total 4, so the running sums 1, 2 and 4 become 0.25, 0.5 and 1.
        var normalized = RandomGenerator.CreateNormalizeArray(new[] { 1f, 1f, 2f });
        Assert.Equal(new[] { 0.25f, 0.5f, 1f }, normalized);
        // Zero weights give empty ranges, so only the weighted index can be drawn and the result
        // is certain.
        Assert.Equal(2, RandomGenerator.GetRandomIndex(RandomGenerator.CreateNormalizeArray(new[] { 0f, 0f, 3f })));
        Assert.Equal(0, RandomGenerator.GetRandomIndex(RandomGenerator.CreateNormalizeArray(new[] { 3f, 0f, 0f })));
    }

    [Fact]
    public void UniformDrawsStayInTheirRanges()
    {
        // 2000 draws make a missing value very unlikely, so 2 and 5 must both be reachable: both
        // ends are included.
        var discrete = Enumerable.Range(0, 2000).Select(_ => RandomGenerator.UniformDiscrete(2, 5)).ToList();
        Assert.All(discrete, d => Assert.InRange(d, 2, 5));
        Assert.Equal(new[] { 2, 3, 4, 5 }, discrete.Distinct().OrderBy(d => d));
        Assert.All(Enumerable.Range(0, 2000), _ => Assert.InRange(RandomGenerator.UniformContinuous(2, 5), 2f, 5f));
    }
}
