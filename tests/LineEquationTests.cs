/*
 * Checks LineEquation in three ways: whether two lines are equal, whether a point lies on a line,
 * and where lines meet, including perpendiculars. Each sloped-line case has a matching
 * vertical-line case. Equality and intersection are asserted through both the static and the
 * instance overloads, so the two must agree.
 */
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
            // Through (0,1) and (2,5) the slope is (5-1)/(2-0) = 2 and y at x = 0 is 1. The point
            // (1,3) fits 2*1+1 = 3, and (1,4) does not.
            LineEquation Line = new LineEquation(new GeoPoint(0, 1), new GeoPoint(2, 5));
            Assert.True(LineEquation.EqualsLines(Line, new LineEquation(2, 1)));
            Assert.True(Line.EqualsLines(Line));
            Assert.True(Line.ContainsPoint(new GeoPoint(1, 3)));
            Assert.False(Line.ContainsPoint(new GeoPoint(1, 4)));

            // The one-argument constructor gives the vertical line x = 3. It equals the two-point
            // line through (3,0) and (3,7), whose x never changes.
            LineEquation Vertical = new LineEquation(3);
            Assert.True(LineEquation.EqualsLines(Vertical, new LineEquation(new GeoPoint(3, 0), new GeoPoint(3, 7))));
            Assert.True(Vertical.ContainsPoint(new GeoPoint(3, 100)));
            Assert.False(Vertical.ContainsPoint(new GeoPoint(5, 8)));

            // Opposite slopes, and a vertical line against a slope of 1, make other lines.
            Assert.False(LineEquation.EqualsLines(Line, new LineEquation(-2, 1)));
            Assert.False(Line.EqualsLines(new LineEquation(-2, 1)));
            Assert.False(LineEquation.EqualsLines(Vertical, new LineEquation(1, 3)));
            Assert.False(Vertical.EqualsLines(new LineEquation(1, 3)));
        }

        [Fact]
        public void VerticalLinesCrossSlopeOneAndPerpendicularsPassThePoint()
        {
            LineEquation Vertical = new LineEquation(3);
            LineEquation SlopeOne = new LineEquation(1, 5);
            // Putting x = 3 into y = x + 5 gives 8, whichever order the two lines are passed in.
            Assert.Equal(new GeoPoint(3, 8), LineEquation.GetCuttingPoint(Vertical, SlopeOne));
            Assert.Equal(new GeoPoint(3, 8), LineEquation.GetCuttingPoint(SlopeOne, Vertical));
            Assert.Equal(new GeoPoint(3, 8), Vertical.GetCuttingPoint(SlopeOne));
            // The vertical lines x = 3 and x = 4 are parallel, so there is no cutting point and
            // the result is null.
            Assert.Null(Vertical.GetCuttingPoint(new LineEquation(4)));

            // The slope 2 turns into -1/2 = -0.5 for the perpendicular, which is laid through the
            // given point (2,0).
            LineEquation Perpendicular = new LineEquation(2, 1).GetPerpendicular(new GeoPoint(2, 0));
            Assert.Equal(-0.5, Perpendicular.K);
            Assert.True(Perpendicular.ContainsPoint(new GeoPoint(2, 0)));
        }
    }
}
