using AnyMap.Geographics;
using AnyMap.Utils.MathUtils;
using Xunit;

namespace AnyMap.Tests
{
    public class LineEquationTests
    {
        [Fact]
        public void ExactOverloadsMatchEqualLinesAndPointsOnThem()
        {
            LineEquation Line = new LineEquation(new GeoPoint(0, 1), new GeoPoint(2, 5));
            Assert.True(LineEquation.EqualsLines(Line, new LineEquation(2, 1)));
            Assert.True(Line.EqualsLines(Line));
            Assert.True(Line.ContainsPoint(new GeoPoint(1, 3)));
            Assert.False(Line.ContainsPoint(new GeoPoint(1, 4)));

            LineEquation Vertical = new LineEquation(3);
            Assert.True(LineEquation.EqualsLines(Vertical, new LineEquation(new GeoPoint(3, 0), new GeoPoint(3, 7))));
            Assert.True(Vertical.ContainsPoint(new GeoPoint(3, 100)));
            Assert.False(Vertical.ContainsPoint(new GeoPoint(5, 8)));
        }
    }
}
