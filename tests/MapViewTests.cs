/*
 * Drives a real MapView, docked in a shown Form, with made-up mouse events and reads back what it
 * paints. TestMapView opens up the protected mouse handlers and converts between pixels and map
 * points. The fact compares a resized view with a freshly made one, then checks wheel zoom and
 * reset, dragging a label, selecting by click and by rectangle, and dragging again after a zoom.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AnyMap.Controls;
using AnyMap.Geographics;
using Xunit;

namespace AnyMap.Tests
{
    public class MapViewTests
    {
        /// <summary>
        /// Sends mouse input through MapView's own handlers.
        /// </summary>
        private sealed class TestMapView : MapView
        {
            /// <summary>
            /// Press and Release send one left click, while Drag sends a move with the left button
            /// and a click count of 0.
            /// </summary>
            public void Press(Point At) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, At.X, At.Y, 0)); }
            public void Drag(Point To) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, To.X, To.Y, 0)); }
            public void Release(Point At) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, At.X, At.Y, 0)); }
            /// <summary>
            /// A delta of 120 is one wheel notch, and its sign gives the zoom direction.
            /// </summary>
            public void Wheel(Point At, int Delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, At.X, At.Y, Delta)); }

            public GeoPoint ToGeo(Point Pixel)
            {
                double Long, Lat;
                RollbackTransform(Pixel, out Long, out Lat);
                return new GeoPoint(Long, Lat);
            }

            /// <summary>
            /// The pixel of a map point, from the linear transform that RollbackTransform inverts.
            /// </summary>
            public Point ToPixel(GeoPoint Point)
            {
                // Origin is the map point at pixel (0,0), and Unit is the map size of one pixel.
                // If (0,0) maps to (-1,12) and (1,1) to (-0.95,11.95), Unit is (0.05,-0.05), and
                // the point (1,2) lands on pixel ((1+1)/0.05, (2-12)/-0.05) = (40,200). The int
                // casts truncate toward zero.
                GeoPoint Origin = ToGeo(new Point(0, 0));
                GeoSize Unit = ToGeo(new Point(1, 1)) - Origin;
                return new Point((int)((Point.LongitudeX - Origin.LongitudeX) / Unit.Width), (int)((Point.LatitudeY - Origin.LatitudeY) / Unit.Height));
            }

            /// <summary>
            /// The view as its Paint event draws it.
            /// </summary>
            public Bitmap Picture()
            {
                // The bitmap matches the control's size, and DrawToBitmap fills it through the
                // control's painting.
                Bitmap Picture = new Bitmap(Width, Height);
                DrawToBitmap(Picture, ClientRectangle);
                return Picture;
            }

            public bool IsSelectedFill(GeoPoint Point)
            {
                using (Bitmap Drawn = Picture())
                {
                    Point Pixel = ToPixel(Point);
                    // Colors are compared by ARGB value because a named Color such as Magenta is
                    // not == to an unnamed one read from a bitmap.
                    return Drawn.GetPixel(Pixel.X, Pixel.Y).ToArgb() == Color.Magenta.ToArgb();
                }
            }

            public bool Shows(Color Color)
            {
                using (Bitmap Drawn = Picture())
                {
                    // Every pixel is scanned row by row: index i stands for x = i % Width, y = i /
                    // Width.
                    return Enumerable.Range(0, Drawn.Width * Drawn.Height).Any(i => Drawn.GetPixel(i % Drawn.Width, i / Drawn.Width).ToArgb() == Color.ToArgb());
                }
            }

            public bool DrawsAs(TestMapView Other)
            {
                using (Bitmap Drawn = Picture())
                using (Bitmap OtherDrawn = Other.Picture())
                {
                    // The sizes are checked first, so the pixel loop only runs over bitmaps of
                    // equal dimensions.
                    return Drawn.Size == OtherDrawn.Size && Enumerable.Range(0, Drawn.Width * Drawn.Height).All(i => Drawn.GetPixel(i % Drawn.Width, i / Drawn.Width) == OtherDrawn.GetPixel(i % Drawn.Width, i / Drawn.Width));
                }
            }
        }

        [Fact]
        public void ZoomsAndSelectsAndDragsLabelsWithTheMouse()
        {
            // In the sample map, A and B have REGION North and C has South.
            GeoProject Project = ImportTests.LoadProject(TestMaps.WriteSampleMap());
            GeoGroup North = Project.GroupTable.Values.Single(Group => Group.Name == "North");
            using (Form Host = new Form())
            {
                TestMapView View = new TestMapView();
                View.Dock = DockStyle.Fill;
                Host.ClientSize = new Size(400, 300);
                Host.Controls.Add(View);
                Host.Show();
                View.Project = Project;
                View.DrawMap();

                // A resized view draws as one made at that size, its grid included.
                Host.ClientSize = new Size(300, 200);
                using (Form FreshHost = new Form())
                {
                    TestMapView Fresh = new TestMapView();
                    Fresh.Dock = DockStyle.Fill;
                    FreshHost.ClientSize = Host.ClientSize;
                    FreshHost.Controls.Add(Fresh);
                    FreshHost.Show();
                    Fresh.Project = Project;
                    Fresh.DrawMap();
                    Assert.True(View.DrawsAs(Fresh));
                }

                Point Pixel = new Point(100, 100);
                GeoPoint Before = View.ToGeo(Pixel);
                // Zooming at (200,150) moves the map point under pixel (100,100).
                // ReturnToDefaultView brings it back to within 9 decimal places.
                View.Wheel(new Point(200, 150), 120);
                Assert.NotEqual(Before, View.ToGeo(Pixel));
                View.ReturnToDefaultView();
                GeoPoint After = View.ToGeo(Pixel);
                Assert.Equal(Before.LongitudeX, After.LongitudeX, 9);
                Assert.Equal(Before.LatitudeY, After.LatitudeY, 9);

                View.State = MapViewState.LabelSelection;
                GeoPoint Label = North.LabelPoint;
                Point LabelPixel = View.ToPixel(Label);
                // Step is the map offset of a (10,5) pixel move. It is taken before the drag
                // because the transform is linear, so the offset is the same anywhere on the view.
                GeoSize Step = View.ToGeo(new Point(10, 5)) - View.ToGeo(new Point(0, 0));
                View.Press(LabelPixel);
                View.Drag(LabelPixel + new Size(10, 5));
                View.Release(LabelPixel + new Size(10, 5));
                Assert.Equal(Label.LongitudeX + Step.Width, North.LabelPoint.LongitudeX, 9);
                Assert.Equal(Label.LatitudeY + Step.Height, North.LabelPoint.LatitudeY, 9);
                GeoPoint InNorth = new GeoPoint(3.5, 0.5);
                // The point (3.5,0.5) lies inside B, a North shape, so after the drag the selected
                // group's fill shows there.
                Assert.True(View.IsSelectedFill(InNorth));

                // A click on empty map selects nothing; a rectangle around the label selects it.
                Point Empty = View.ToPixel(new GeoPoint(7, 6));
                View.Press(Empty);
                View.Release(Empty);
                Assert.False(View.IsSelectedFill(InNorth));
                // The label pixel is read again because the drag moved the label.
                LabelPixel = View.ToPixel(North.LabelPoint);
                // The rectangle reaches 20 pixels past the label on each side.
                View.Press(LabelPixel - new Size(20, 20));
                View.Drag(LabelPixel + new Size(20, 20));
                View.Release(LabelPixel + new Size(20, 20));
                Assert.True(View.IsSelectedFill(InNorth));

                // The selected cross is painted in its own colour, and after a zoom it is hit where
                // it is drawn now.
                Assert.True(View.Shows(Color.Green));
                // Two notches the other way at a corner change the transform, so Label, LabelPixel
                // and Step are all recomputed before the second drag.
                View.Wheel(new Point(290, 10), -240);
                Label = North.LabelPoint;
                LabelPixel = View.ToPixel(Label);
                Step = View.ToGeo(new Point(10, 5)) - View.ToGeo(new Point(0, 0));
                View.Press(LabelPixel);
                View.Drag(LabelPixel + new Size(10, 5));
                View.Release(LabelPixel + new Size(10, 5));
                Assert.Equal(Label.LongitudeX + Step.Width, North.LabelPoint.LongitudeX, 9);
            }
        }
    }
}
