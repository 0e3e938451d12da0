/*
 * Renders a GeoProject into an off-screen GDI+ buffer: a background, a grid, group polygons filled
 * with rotating brushes, and group labels or crosses placed so they do not overlap. It then copies
 * the buffer to the screen and draws the selection overlay directly on the target surface. Zoom,
 * fit and drag calls change the geographic view, and each change recomputes the derived
 * NavigationTransformation and the grid step. Label hit rectangles recorded while painting feed
 * the selection methods, which share SelectedLabels with rendering. DrawProject must run once to
 * allocate the buffer before the other draw calls, and nothing is drawn until a project is set and
 * the client rectangle is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.ObjectModel;
using AnyMap.Geographics;
using AnyMap.Utils.Geometry;

namespace AnyMap.Drawing {
	internal class PlotProject : IDisposable {
		/// <summary>
		/// Owns the memory used for double buffering and is disposed in Dispose.
		/// </summary>
		private BufferedGraphicsContext CurrentContext = new BufferedGraphicsContext();
		private GeoProject project;

		/// <summary>
		/// Off-screen buffer that ProcessDrawing paints into; MainGraphics is its surface and is
		/// replaced each time DrawProject reallocates the buffer.
		/// </summary>
		private BufferedGraphics MainBuffer = null;
		private Graphics MainGraphics = null;
		/// <summary>
		/// Surface for the selection overlay, drawn after the buffer is copied so it is not painted
		/// over; it is the Graphics last given to DrawProject, swapped temporarily by
		/// Render(Graphics).
		/// </summary>
		private Graphics FrontendGraphics = null;

		/// <summary>
		/// Grid spacing in pixels, computed by CountGridIncrement as a geographic step times the
		/// horizontal scale.
		/// </summary>
		private float GridIncrement;

		//drawing parameters building parameters
		public Pen GridPen;
		public Pen ZeroLinesPen;
		public Pen PolygonsBordersPen;
		public Collection<Brush> PolygonsFillingBrushes;
		public Brush SelectedGroupFillingBrush;
		public Color BackGroundColor;
		public Brush BackGroundBrush;
		public Font LabelFont;
		public Brush LabelBrush;
		public Brush LabelShadowBrush;
		public Pen LabelCrossPen;
		public Pen LabelSelectedCrossPen;
		public SizeF LabelCrossDX;
		public SizeF LabelCrossDY;
		public SizeF LabelFromCrossXShift;
		public SizeF LabelFromCrossYShift;
		public SizeF LabelShadowShift;
		public Pen LabelSelectionPen;
		public SizeF LabelSelectionAnchorSize;
		public Brush LabelSelectionAnchorFillingBrush;
		public Pen LabelSelectionAnchorBorderPen;
		public bool DrawGroupLabels;
		public bool DrawGroupLabelCrosses;
		public bool DrawZeroGridLines;
		
		/// <summary>
		/// Hit rectangles of the labels and crosses painted in the last pass, rebuilt by
		/// ProcessMapDrawing; the selection methods add a group to SelectedLabels only if it is not
		/// already there.
		/// </summary>
		private Collection<LabelInfo> PaintedLables = new Collection<LabelInfo>();
		private Collection<LabelInfo> PaintedCrosses = new Collection<LabelInfo>();
		private Collection<LabelInfo> SelectedLabels = new Collection<LabelInfo>();

		/// <summary>
		/// Geo-to-pixel mapping for the current view, rebuilt by RefreshNavigationTransformation;
		/// it stays the identity until a project is set.
		/// </summary>
		NavigationTransformation NavTransform = NavigationTransformation.Empty;

		/// <summary>
		/// Keyed by polygon ID, holding group-transformed bounds and the point list; cleared when
		/// the project changes or DrawChangedProject runs.
		/// </summary>
		private Dictionary<int, CachedPolygon> PolygonsCache = new Dictionary<int, CachedPolygon>();

		/// <summary>
		/// ClientGeoBounds is the requested view; NormalizedClientGeoBounds widens it on one axis
		/// to the client rectangle's aspect ratio and drives the transformation, grid and culling;
		/// DefaultGeoBounds is the project extent used by FitView.
		/// </summary>
		GeoBounds NormalizedClientGeoBounds;
		GeoBounds ClientGeoBounds;
		GeoBounds DefaultGeoBounds;
		Rectangle ClientRectangle;

		/// <summary>
		/// Setting a project clears the cache and the selection, resets the view to the project's
		/// full bounds and recomputes the grid.
		/// </summary>
		public GeoProject Project {
			set {
				project = value;
				PolygonsCache.Clear();
				PaintedCrosses.Clear();
				SelectedLabels.Clear();

				DefaultGeoBounds = project.Bounds.Clone();
				SetClientGeoBounds(DefaultGeoBounds.Clone());
				CountGridIncrement();
			}
		}

		/// <summary>
		/// The view is re-normalized to the new aspect ratio before the transformation is
		/// refreshed, because the transformation reads NormalizedClientGeoBounds.
		/// </summary>
		public void SetClientRectangle(Rectangle value) {			
			ClientRectangle = value;
			NormalizedClientGeoBounds = NormalizeGeoBounds(ClientGeoBounds);
			RefreshNavigationTransformation();
			// Skipped until a project exists, because the view bounds are only set through the
			// Project setter.
			if (project != null)
				CountGridIncrement();
		}		

		/// <summary>
		/// SetClientGeoBounds stores a clone, so later panning does not alter DefaultGeoBounds.
		/// </summary>
		public void FitView() {
			SetClientGeoBounds(DefaultGeoBounds);
		}

		/// <summary>
		/// Screen Y grows downward while latitude grows upward, so the top-left pixel yields the
		/// maximum latitude and the bottom-right the minimum; the new bounds therefore take Y from
		/// the opposite corners.
		/// </summary>
		public void ZoomInRect(Rectangle value) {
			GeoPoint topLeft = NavTransform.RollbackPointTransform(value.Location);
			GeoPoint bottomRight = NavTransform.RollbackPointTransform(new PointF(value.Right, value.Bottom));

			GeoBounds newBounds = new GeoBounds(new GeoPoint(topLeft.LongitudeX, bottomRight.LatitudeY), new GeoPoint(bottomRight.LongitudeX, topLeft.LatitudeY));
			SetClientGeoBounds(newBounds);
		}

		/// <summary>
		/// zooming = 1 − 1.1^Multiplier: positive steps enlarge the view, negative ones shrink it.
		/// E.g. width 100, Multiplier 2: zooming = −0.21, dx = −10.5, so Min moves left and Max
		/// right by 10.5 and the width becomes 121. The view is scaled about its own centre, then
		/// the geographic point that was under the cursor is projected with the new transformation
		/// and the view is panned by the pixel difference, so that point stays under the cursor.
		/// </summary>
		public void ZoomInPoint(Point ZoomingCenter, int Multiplier) {
			GeoBounds temporaryBounds = ClientGeoBounds.Clone();
			GeoSize temporarySize = temporaryBounds.Size;
			double width = temporarySize.Width;
			double height = temporarySize.Height;
			double zooming = 1 - Math.Pow(1.1, Multiplier);
			GeoPoint geoZoomingCenter = NavTransform.RollbackPointTransform(ZoomingCenter);
			
			double dx = width * zooming / 2.0;
			double dy = height * zooming / 2.0;
			GeoSize vector = new GeoSize(dx, dy);
			temporaryBounds.Min += vector;
			temporaryBounds.Max -= vector;
			SetClientGeoBounds(temporaryBounds); 

			RefreshNavigationTransformation();

			PointF zoomingCenterWithMeasuredShifts = ApplyNavigationTransformation(geoZoomingCenter);
			// The difference is truncated to whole pixels, so the anchor can drift by less than a
			// pixel.
			Size realDelta = new Size(ZoomingCenter.X - (int)zoomingCenterWithMeasuredShifts.X,ZoomingCenter.Y - (int)zoomingCenterWithMeasuredShifts.Y);
			
			SetDraggingDelta(realDelta);
			CountGridIncrement();
		}

		/// <summary>
		/// The pixel delta becomes a geographic size by dividing by the scale; since SY is
		/// negative, a downward drag gives a negative latitude delta. Subtracting it moves the view
		/// opposite to the drag, so the content follows the cursor. Both bounds are shifted so that
		/// a later re-normalization keeps the pan.
		/// </summary>
		public void SetDraggingDelta(Size Delta) {
			if (project == null)
				return;
			GeoSize delta = NavTransform.RollbackPointTransform(Delta);
			NormalizedClientGeoBounds.Min -= delta;
			NormalizedClientGeoBounds.Max -= delta;

			ClientGeoBounds.Min -= delta;
			ClientGeoBounds.Max -= delta;
			RefreshNavigationTransformation();
		}

		/// <summary>
		/// Result of a point hit test: no project, start a rectangle selection, or start dragging
		/// the hit label.
		/// </summary>
		public enum SelectionResultState {
			NoDragNoSelect = -1, 
			ReadyToSelect = 0,
			ReadyToDrag = 1
		}
		
		/// <param name="SelectionPoint">Точка, в которой производится выделение</param>
		public SelectionResultState TrySelectLabel(PointF SelectionPoint, bool AddingToSelection) {
			if (project == null)
				return SelectionResultState.NoDragNoSelect;
			if (AddingToSelection)
				return SelectionResultState.ReadyToSelect;
			Collection<LabelInfo> source;
			if (DrawGroupLabelCrosses)
				source = PaintedCrosses;
			else {
				// Selected labels are drawn only on the overlay and never enter PaintedLables, so
				// they are merged in here to stay hittable; in cross mode the overlay pass adds
				// them to PaintedCrosses itself.
				source = new Collection<LabelInfo>();
				for (int i = 0; i < PaintedLables.Count; i++)
					source.Add(PaintedLables[i]);
				for (int i = 0; i < SelectedLabels.Count; i++)
					source.Add(SelectedLabels[i]);
			}
			foreach (LabelInfo labelInfo in source) {
				if (labelInfo.Rect.Contains(SelectionPoint)) {
					bool newSelection = true;
					foreach (LabelInfo alreadyPicked in SelectedLabels) {
						if (labelInfo.Group == alreadyPicked.Group) {
							newSelection = false;
							break;
						}
					}
					if (newSelection) {
						SelectedLabels.Clear();
						SelectedLabels.Add(labelInfo);
					}
					return SelectionResultState.ReadyToDrag;
				}
			}
			return SelectionResultState.ReadyToSelect;
		}

		/// <summary>
		/// Adds every painted item that intersects SelectionRect and whose group is not yet
		/// selected. If nothing was added, selected items that intersect the rectangle are removed
		/// instead, so with AddingToSelection a rectangle over already-selected items deselects
		/// them; without it the selection was just cleared and stays empty.
		/// </summary>
		public void TrySelectLabel(RectangleF SelectionRect, bool AddingToSelection) {

			if (project == null)
				return;

			if (AddingToSelection == false)
				SelectedLabels.Clear();

			bool noChange = true;

			Collection<LabelInfo> source;
			if (DrawGroupLabelCrosses)
				source = PaintedCrosses;
			else
				source = PaintedLables;

			foreach (LabelInfo labelInfo in source) {
				if (SelectionRect.IntersectsWith(labelInfo.Rect)) {					
					bool newSelection = true;
					foreach (LabelInfo alreadyPicked in SelectedLabels) {
						if (labelInfo.Group == alreadyPicked.Group) {
							newSelection = false;
							break;
						}
					}
					if (newSelection) {
						SelectedLabels.Add(labelInfo);
						noChange = false;
					}
				}
			}
			if (noChange) {
				Collection<LabelInfo> newSelected = new Collection<LabelInfo>();
				foreach (LabelInfo labelInfo in SelectedLabels) {
					if (!SelectionRect.IntersectsWith(labelInfo.Rect))
						newSelected.Add(labelInfo);
				}
				SelectedLabels = newSelected;
			}
		}

		public void FlushLabelSelection() {
			SelectedLabels.Clear();
		}

		/// <summary>
		/// Moves each selected group's label point by the geographic equivalent of the pixel delta
		/// and shifts its hit rectangle by the same pixels, so hit tests match before the next
		/// redraw.
		/// </summary>
		public void DragSelectedPoints(Size Delta) {
			if (project == null)
				return;
			GeoSize deltaGeo = NavTransform.RollbackPointTransform(Delta);
			foreach(LabelInfo labelInfo in SelectedLabels) {
				labelInfo.Group.LabelPoint += deltaGeo;
				labelInfo.Rect.Location += Delta;
			}
		}

		/// <summary>
		/// Throws until a project is set, since NavTransform is only the identity before then.
		/// </summary>
		public GeoPoint RollbackTransform(PointF Point) {
			if (project == null)
				throw new Exception("Transformation is not ready");
			return NavTransform.RollbackPointTransform(Point);
		}

		/// <summary>
		/// Full redraw: releases the old buffer, allocates one for the current client rectangle on
		/// TargetGraphics, and repaints. DrawChangedProject also drops the polygon cache so edited
		/// geometry is read again; DrawRenavigatedProject keeps it, because the cached bounds and
		/// points are geographic and stay valid after panning or zooming.
		/// </summary>
		public void DrawProject(Graphics TargetGraphics) {
			CleanUp();
			AllocateBuffer(TargetGraphics);
			ProcessDrawing();
		}

		public void DrawChangedProject() {
			DropCache();
			ProcessDrawing();			
		}

		public void DrawRenavigatedProject() {
			ProcessDrawing();			
		}

		private void DropCache() {
			PolygonsCache.Clear();
		}

		private void CleanUp() {
			if (MainBuffer != null) {
				MainBuffer.Dispose();				
				MainGraphics = null;
			}
		}		

		/// <summary>
		/// The buffer takes its size from ClientRectangle, so SetClientRectangle must come before
		/// DrawProject after a resize.
		/// </summary>
		private void AllocateBuffer(Graphics TargetGraphics) {
			MainBuffer = CurrentContext.Allocate(TargetGraphics, ClientRectangle);
			MainGraphics = MainBuffer.Graphics;

			FrontendGraphics = TargetGraphics;
		}

		/// <summary>
		/// The buffer must be rendered first so the selection overlay drawn on the target surface is
		/// not overwritten. The overlay goes to TargetGraphics for this call only.
		/// </summary>
		public void Render(Graphics TargetGraphics) {
			if (MainBuffer != null)
				MainBuffer.Render(TargetGraphics);
			if (FrontendGraphics != null) {
				// FrontendGraphics is restored afterwards so later parameterless Render calls draw
				// on the surface given to DrawProject.
				Graphics StoredGraphics = FrontendGraphics;
				FrontendGraphics = TargetGraphics;
				ProcessSelectedLabelCrossesDrawing();
				FrontendGraphics = StoredGraphics;
			}
		}

		/// <summary>
		/// Copies the buffer to the surface it was allocated for, then draws the selection overlay
		/// on FrontendGraphics.
		/// </summary>
		public void Render() {
			if (MainBuffer != null)
				MainBuffer.Render();
			if (FrontendGraphics != null)
				ProcessSelectedLabelCrossesDrawing();

		}

		public void Dispose() {
			if (MainBuffer != null)
				MainBuffer.Dispose();
			CurrentContext.Dispose();
			PolygonsCache.Clear();
			PolygonsFillingBrushes.Clear();
			PaintedCrosses.Clear();
			PaintedLables.Clear();			
		}

		/// <summary>
		/// Order matters: background, grid, polygons and labels, then Render copies the buffer and
		/// puts the overlay on top.
		/// </summary>
		private void ProcessDrawing() {
			if (project == null) return;
			if (ClientRectangle.Height == 0 || ClientRectangle.Width == 0)
				return;
			MainGraphics.Clear(Color.Black);														 
			
			MainGraphics.FillRectangle(BackGroundBrush, ClientRectangle);			
			ProcessGridDrawing();
			ProcessMapDrawing();
			Render();
		}

		/// <summary>
		/// lastLine = (ceil(min/step) + 4)·step is the fifth grid line at or above min. The step
		/// starts at 1000 and halves while that line lies beyond max, i.e. until the view holds
		/// five lines on the axis, or until the step reaches 0.001 or below. E.g. X from 0 to 300:
		/// steps 1000, 500, 250 and 125 fail, and 62.5 gives 250 ≤ 300, so the step is 62.5.
		/// </summary>
		private void CountGridIncrement() {
			GeoPoint minPoint = NormalizedClientGeoBounds.Min;
			GeoPoint maxPoint = NormalizedClientGeoBounds.Max;
			double min = minPoint.LongitudeX;
			double max = maxPoint.LongitudeX;
			double xStep = 1000;
				
			double lastLine = (Math.Ceiling(min / xStep) + 4.0) * xStep;
			while (lastLine > max && xStep > 0.001) {
				xStep = xStep / 2;
				lastLine = (Math.Ceiling(min / xStep) + 4.0) * xStep;
			}
			min = minPoint.LatitudeY;
			max = maxPoint.LatitudeY;
			double yStep = 1000;

			lastLine = (Math.Ceiling(min / yStep) + 4.0) * yStep;
			while (lastLine > max && yStep > 0.001) {
				yStep = yStep / 2;
				lastLine = (Math.Ceiling(min / yStep) + 4.0) * yStep;
			}
			// The smaller axis step is used for both axes so grid cells are square; SX converts it
			// to pixels and, after normalization, matches the size of SY.
			GridIncrement = (float)(Math.Min(xStep,yStep) * NavTransform.SX);
																									
		}

		/// <summary>
		/// factor turns the pixel step back into geographic units so the first vertical line falls
		/// on a multiple of the step at or right of the view's left edge; lines then advance in
		/// pixels. Horizontal lines start at the lowest latitude multiple, near the bottom of the
		/// screen, and move up by subtracting pixels because SY is negative. A line within 0.01
		/// pixel of the projected origin uses ZeroLinesPen when DrawZeroGridLines is set.
		/// </summary>
		private void ProcessGridDrawing() {
			PointF zero = ApplyNavigationTransformation(new GeoPoint(0, 0));
			GeoPoint tempMin = NormalizedClientGeoBounds.Min.Clone();
			GeoPoint tempMax = NormalizedClientGeoBounds.Max.Clone();
			 
			double factor = GridIncrement / NavTransform.SX;

			double longitudeMin = Math.Ceiling(tempMin.LongitudeX / factor) * factor;
			PointF verticalPrimiticeMin = ApplyNavigationTransformation(new GeoPoint(longitudeMin, tempMin.LatitudeY));
			PointF verticalPrimiticeMax = ApplyNavigationTransformation(new GeoPoint(longitudeMin, tempMax.LatitudeY));
			while (verticalPrimiticeMin.X < ClientRectangle.Right) {
				if (DrawZeroGridLines && Math.Abs(verticalPrimiticeMin.X - zero.X) < 0.01) {
					MainGraphics.DrawLine(ZeroLinesPen, verticalPrimiticeMin, verticalPrimiticeMax);
				} else {
					MainGraphics.DrawLine(GridPen, verticalPrimiticeMin, verticalPrimiticeMax);
				}
				verticalPrimiticeMin.X += GridIncrement;
				verticalPrimiticeMax.X += GridIncrement;
			}
			double latitudeMin = Math.Ceiling(tempMin.LatitudeY / factor) * factor;
			PointF horisontalPrimiticeMin = ApplyNavigationTransformation(new GeoPoint(tempMin.LongitudeX, latitudeMin));
			PointF horisontalPrimiticeMax = ApplyNavigationTransformation(new GeoPoint(tempMax.LongitudeX, latitudeMin));
			while (horisontalPrimiticeMin.Y > ClientRectangle.Top) {
				if (DrawZeroGridLines && Math.Abs(horisontalPrimiticeMin.Y - zero.Y) < 0.01) {
					MainGraphics.DrawLine(ZeroLinesPen, horisontalPrimiticeMin, horisontalPrimiticeMax);
				} else {
					MainGraphics.DrawLine(GridPen, horisontalPrimiticeMin, horisontalPrimiticeMax);
				}

				horisontalPrimiticeMin.Y -= GridIncrement;
				horisontalPrimiticeMax.Y -= GridIncrement;
			}
		}

		/// <summary>
		/// Groups take brushes in rotation, e.g. with 3 brushes groups 0, 1, 2, 3 use brushes 0, 1,
		/// 2, 0. A selected group uses SelectedGroupFillingBrush but still advances the rotation,
		/// so the other groups keep their colours. With no brushes, nothing is drawn, labels
		/// included. Labels are drawn in a second pass after every polygon so that no fill covers
		/// them, and the hit lists are rebuilt from scratch.
		/// </summary>
		private void ProcessMapDrawing() {
			int fillings = PolygonsFillingBrushes.Count;
			const int firstBrush = 0;
			int nextBrush = firstBrush;

			if (fillings == 0) {
				return;
			}

			foreach (GeoGroup currentGroup in project.GroupTable.Values) {
				bool paintOverrided = false;

				foreach (LabelInfo label in SelectedLabels) {
					if (label.Group == currentGroup) {
						ProcessGroupDrawing(currentGroup, SelectedGroupFillingBrush);
						paintOverrided = true;
						break;
					}
				}

				if (!paintOverrided)
					ProcessGroupDrawing(currentGroup, PolygonsFillingBrushes[nextBrush]);

				if (++nextBrush == fillings)
					nextBrush = firstBrush;
			}
			if (DrawGroupLabelCrosses || DrawGroupLabels) {
				PaintedCrosses.Clear();
				PaintedLables.Clear();
				foreach (GeoGroup currentGroup in project.GroupTable.Values) {
					ProcessGroupLabelDrawing(currentGroup);
				}
			}			
		}

		/// <summary>
		/// A group transformation that is present and not empty moves the group bounds before the
		/// culling test, and the same flag is passed down so shapes and polygons skip it too.
		/// Groups whose bounds miss the normalized view are skipped entirely.
		/// </summary>
		private void ProcessGroupDrawing(GeoGroup Group, Brush Brush) {			
			GeoBounds GroupBounds = Group.Bounds.Clone();
			GeoTransformation transformation = Group.Transformation;
			bool tranfsformationIsEmpty = true;
			if (transformation != null && !transformation.IsEmpty()) {
				tranfsformationIsEmpty = false;
			}

			if (tranfsformationIsEmpty == false) {
				GroupBounds.Min = transformation.TransformPoint(GroupBounds.Min);
				GroupBounds.Max = transformation.TransformPoint(GroupBounds.Max);
			}

			if (GroupBounds.IntersectWith(NormalizedClientGeoBounds)) {	
				foreach (GeoShape currentShape in Group.Shapes) {					
					ProcessShapeDrawing(currentShape, transformation, tranfsformationIsEmpty, Brush);
				}
			}			
		}

		/// <summary>
		/// Only labels whose anchor projects inside the client rectangle are drawn. Selected groups
		/// are skipped here because the overlay pass draws them; in cross mode only the cross is
		/// skipped for a selected group, and its text label is still placed.
		/// </summary>
		private void ProcessGroupLabelDrawing(GeoGroup Group) {
			PointF NewPoint = ApplyNavigationTransformation(Group.LabelPoint);			
			if (NewPoint.X >= ClientRectangle.Left &&
				NewPoint.X < ClientRectangle.Right &&
				NewPoint.Y >= ClientRectangle.Top &&
				NewPoint.Y < ClientRectangle.Bottom) {
				LabelInfo SelectedLabel = null;

				if (DrawGroupLabelCrosses) {
					foreach (LabelInfo labelInfo in SelectedLabels) {
						if (labelInfo.Group == Group) {
							SelectedLabel = labelInfo;
							break;
						}
					}
					if (SelectedLabel == null) {
						DrawLabelCross(NewPoint);

						RectangleF CrossRect = new RectangleF();
						// The hit rectangle spans from anchor − DX − DY to anchor + DX + DY, twice
						// each arm vector.
						CrossRect.Location = NewPoint - LabelCrossDX - LabelCrossDY;
						CrossRect.Size = LabelCrossDX + LabelCrossDX + LabelCrossDY + LabelCrossDY;

						PaintedCrosses.Add(new LabelInfo(CrossRect, Group));
					}
				}

				if (DrawGroupLabels) {
					SelectedLabel = null;
					if (DrawGroupLabelCrosses == false) {
						foreach (LabelInfo labelInfo in SelectedLabels) {
							if (labelInfo.Group == Group) {
								SelectedLabel = labelInfo;
								break;
							}
						}
					}
					if (DrawGroupLabelCrosses || SelectedLabel == null) {
						string GroupName = Group.Name;
						SizeF TextSize = MainGraphics.MeasureString(GroupName, LabelFont);
						SizeF x_shift = new SizeF(TextSize.Width, 0);
						SizeF y_shift = new SizeF(0, TextSize.Height);
						RectangleF LabelRect = new RectangleF();
						LabelRect.Size = TextSize;

						// In cross mode four candidate offsets are tried, combining the two shift
						// vectors with each sign and correcting by the text's width or height so
						// the text lies on the far side; otherwise a single candidate centres the
						// text on the anchor. The first position that overlaps no painted label
						// wins, and if every candidate collides the label is not drawn.
						Collection<SizeF> labelShifts = new Collection<SizeF>();
						if (DrawGroupLabelCrosses) {
							labelShifts.Add(LabelFromCrossXShift - LabelFromCrossYShift - y_shift);
							labelShifts.Add(LabelFromCrossXShift + LabelFromCrossYShift);
							labelShifts.Add(LabelFromCrossYShift - LabelFromCrossXShift - x_shift);
							labelShifts.Add(SizeF.Empty - LabelFromCrossXShift - LabelFromCrossYShift - y_shift - x_shift);
						} else {
							SizeF HalfTextSize = new SizeF(TextSize.Width / 2, TextSize.Height / 2);
							labelShifts.Add(SizeF.Empty - HalfTextSize);
						}									
						foreach (SizeF shift in labelShifts) {
							LabelRect.Location = NewPoint + shift;
							if (TryDrawLabel(Group, LabelRect))
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the overlay on FrontendGraphics: a highlighted cross in cross mode, or else the
		/// text centred on the anchor with a frame and handles. Selected crosses are appended to
		/// PaintedCrosses so they stay hittable, because the buffer pass skipped them.
		/// </summary>
		private void ProcessSelectedLabelCrossesDrawing() {
			foreach (LabelInfo labelInfo in SelectedLabels) {
				PointF NewPoint = ApplyNavigationTransformation(labelInfo.Group.LabelPoint);
				if (NewPoint.X >= ClientRectangle.Left &&
					NewPoint.X < ClientRectangle.Right &&
					NewPoint.Y >= ClientRectangle.Top &&
					NewPoint.Y < ClientRectangle.Bottom) {
					RectangleF CrossRect = labelInfo.Rect;
					CrossRect.Location = NewPoint;
					if (DrawGroupLabelCrosses) {
						CrossRect.Size = LabelCrossDX + LabelCrossDY + LabelCrossDX + LabelCrossDY;
						CrossRect.Location -= LabelCrossDX + LabelCrossDY;
						DrawSelectedLabelPointCross(NewPoint);
						PaintedCrosses.Add(labelInfo);
					} else {
						CrossRect.Size = MainGraphics.MeasureString(labelInfo.Group.Name, LabelFont);
						CrossRect.X -= CrossRect.Width / 2;
						CrossRect.Y -= CrossRect.Height / 2;						
						DrawSelectedLabel(labelInfo.Group, CrossRect);
					}
					// Stored back, so hit tests find the item where it is drawn now.
					labelInfo.Rect = CrossRect;
				}
			}
		}

		private void DrawSelectedLabelPointCross(PointF LabelPoint) {
			FrontendGraphics.DrawLine(LabelSelectedCrossPen, LabelPoint - LabelCrossDX, LabelPoint + LabelCrossDX);
			FrontendGraphics.DrawLine(LabelSelectedCrossPen, LabelPoint - LabelCrossDY, LabelPoint + LabelCrossDY);
		}

		/// <summary>
		/// The frame is the text rectangle grown by 2 pixels on each side; the handles lie in a
		/// rectangle one pixel larger still. E.g. text 40×12 at the origin: frame at (−2,−2) sized
		/// 44×16, outer rectangle at (−3,−3) sized 46×18. There are six handles: the left and right
		/// ones touch the outer sides, and the middle ones are centred horizontally, along the top
		/// and bottom edges.
		/// </summary>
		private void DrawSelectedLabel(GeoGroup Group, RectangleF LabelRect) {
			string GroupName = Group.Name;
			PointF NewPoint = LabelRect.Location;
			PointF ShadowPoint = NewPoint + LabelShadowShift;
			FrontendGraphics.DrawString(GroupName, LabelFont, LabelShadowBrush, ShadowPoint);
			FrontendGraphics.DrawString(GroupName, LabelFont, LabelBrush, NewPoint);

			NewPoint -= new SizeF(2, 2);
			SizeF SelectionRectSize = LabelRect.Size + new SizeF(4, 4);
			FrontendGraphics.DrawRectangle(LabelSelectionPen, NewPoint.X, NewPoint.Y, SelectionRectSize.Width, SelectionRectSize.Height);

			NewPoint -= new SizeF(1, 1);
			SelectionRectSize += new SizeF(2, 2);

			SizeF DistToBottom = new SizeF(0, SelectionRectSize.Height - LabelSelectionAnchorSize.Height);
			SizeF DistToRight = new SizeF(SelectionRectSize.Width - LabelSelectionAnchorSize.Width, 0);
			SizeF DistToCenter = new SizeF(DistToRight.Width / 2, 0);

			RectangleF[] SelectionAnchors = new RectangleF[6];
			SelectionAnchors[0] = new RectangleF(NewPoint, LabelSelectionAnchorSize);
			SelectionAnchors[1] = new RectangleF(NewPoint + DistToCenter, LabelSelectionAnchorSize);
			SelectionAnchors[2] = new RectangleF(NewPoint + DistToRight, LabelSelectionAnchorSize);

			SelectionAnchors[3] = new RectangleF(NewPoint + DistToBottom, LabelSelectionAnchorSize);
			SelectionAnchors[4] = new RectangleF(NewPoint + DistToCenter + DistToBottom, LabelSelectionAnchorSize);
			SelectionAnchors[5] = new RectangleF(NewPoint + DistToRight + DistToBottom, LabelSelectionAnchorSize);

			for (int currentAnchor = 0; currentAnchor < SelectionAnchors.Length; currentAnchor++) {
				FrontendGraphics.FillRectangle(
					LabelSelectionAnchorFillingBrush,
					SelectionAnchors[currentAnchor]
				);
				FrontendGraphics.DrawRectangle(
					LabelSelectionAnchorBorderPen,
					SelectionAnchors[currentAnchor].X,
					SelectionAnchors[currentAnchor].Y,
					SelectionAnchors[currentAnchor].Width,
					SelectionAnchors[currentAnchor].Height
				);
			}			
		}

		/// <summary>
		/// A position is rejected if it intersects any label already painted in this pass. Accepted
		/// labels are recorded with a 2-pixel margin on each side, so later labels keep that gap;
		/// the shadow is drawn before the text so the text stays on top.
		/// </summary>
		private bool TryDrawLabel(GeoGroup Group, RectangleF LabelRect) {			
			string GroupName = Group.Name;			
			bool LabelsCross = false;
			
			PointF NameLocation = LabelRect.Location;

			foreach (LabelInfo labelInfo in PaintedLables) {
				if (labelInfo.Rect.IntersectsWith(LabelRect)) {
					LabelsCross = true;
					break;
				}
			}
			if (LabelsCross == false) {

				RectangleF LabelFreeRect = new RectangleF(LabelRect.Location - new SizeF(2, 2), LabelRect.Size + new SizeF(4, 4));

				PaintedLables.Add(new LabelInfo(LabelFreeRect, Group));

				PointF ShadowPoint = NameLocation + LabelShadowShift;
				
				MainGraphics.DrawString(GroupName, LabelFont, LabelShadowBrush, ShadowPoint);
				MainGraphics.DrawString(GroupName, LabelFont, LabelBrush, NameLocation);
			}
			return !LabelsCross;
		}

		/// <summary>
		/// Отметка на местоположении метки группы
		/// </summary>
		/// <param name="GroupLabelPoint">Местоположение метки</param>
		private void DrawLabelCross(PointF GroupLabelPoint) {

			MainGraphics.DrawLine(LabelCrossPen, GroupLabelPoint - LabelCrossDX, GroupLabelPoint + LabelCrossDX);
			MainGraphics.DrawLine(LabelCrossPen, GroupLabelPoint - LabelCrossDY, GroupLabelPoint + LabelCrossDY);

		}

		/// <summary>
		/// Second culling level, the same test as for groups but per shape.
		/// </summary>
		private void ProcessShapeDrawing(GeoShape Shape, GeoTransformation Transformation, bool TransformationIsEmpty, Brush Brush) {
			GeoBounds ShapeBounds = Shape.Bounds.Clone();
			if (TransformationIsEmpty == false) {
				ShapeBounds.Min = Transformation.TransformPoint(ShapeBounds.Min);
				ShapeBounds.Max = Transformation.TransformPoint(ShapeBounds.Max);
			}			
			if (ShapeBounds.IntersectWith(NormalizedClientGeoBounds)) {
				foreach (GeoPolygon polygon in Shape.Polygons) {
					ProcessPolygonDrawing(polygon, Transformation, TransformationIsEmpty, Brush);
				}
			}			
		}

		/// <summary>
		/// A cache entry is created on the first visit even for polygons outside the view, storing
		/// only the transformed bounds; the point list is fetched the first time the polygon is
		/// visible. Points stay untransformed in the cache, so the group transformation is applied
		/// to them on every draw.
		/// </summary>
		private void ProcessPolygonDrawing(GeoPolygon GeoPolygon, GeoTransformation Transformation, bool TransformationIsEmpty, Brush Brush) {
			CachedPolygon CurrentPolygon;
			bool InCache = PolygonsCache.TryGetValue(GeoPolygon.ID, out CurrentPolygon);
			GeoBounds PolygonBounds;
			if (InCache) {
				PolygonBounds = CurrentPolygon.Bounds;
			} else {
				PolygonBounds = GeoPolygon.Bounds.Clone();
				if (TransformationIsEmpty == false) {
					PolygonBounds.Min = Transformation.TransformPoint(PolygonBounds.Min);
					PolygonBounds.Max = Transformation.TransformPoint(PolygonBounds.Max);
				}
				CurrentPolygon = new CachedPolygon(PolygonBounds);
			}			
			if (PolygonBounds.IntersectWith(NormalizedClientGeoBounds)) {
				GeoPointCollection GeoPoints;
				if (InCache && CurrentPolygon.Points != null) {
					GeoPoints = CurrentPolygon.Points;
				} else {
					GeoPoints = GetPointCollection(GeoPolygon);
					CurrentPolygon.Points = GeoPoints;
				}
				PointF[] NewPoints;
				if (TransformationIsEmpty == false) {					
					NewPoints = ApplyAllTransformations(GeoPoints, Transformation);
				} else {
					NewPoints = ApplyNavigationTransformation(GeoPoints);
				}

				DrawPolygonPoints(NewPoints, Brush);
			}
			if (InCache == false)
				PolygonsCache.Add(GeoPolygon.ID, CurrentPolygon);			
		}

		/// <summary>
		/// Fill before outline so the border stays visible.
		/// </summary>
		private void DrawPolygonPoints(PointF[] Points, Brush Brush) {

			MainGraphics.FillPolygon(Brush, Points);
			MainGraphics.DrawPolygon(PolygonsBordersPen, Points);
		}

		private GeoPointCollection GetPointCollection(GeoPolygon GeoPolygon) {
			return PolygonUtils.GetPointCollection(GeoPolygon, project.FrontTable);
		}

		private PointF[] ApplyAllTransformations(GeoPointCollection Points, GeoTransformation Transformation) {
			PointF[] NewPoints = new PointF[Points.Count];
			int NextPoint = 0;
			foreach (GeoPoint point in Points) {
				NewPoints[NextPoint++] = ApplyAllTransformations(point, Transformation);
			}			
			return NewPoints;
		}

		/// <summary>
		/// Applies the group transformation first, then the navigation transformation.
		/// </summary>
		private PointF ApplyAllTransformations(GeoPoint Point, GeoTransformation Transformation) {

			return ApplyNavigationTransformation(Transformation.TransformPoint(Point));
		}

		private PointF ApplyNavigationTransformation(GeoPoint GeoPoint) {

			return NavTransform.TransformPoint(GeoPoint);
		}

		private PointF[] ApplyNavigationTransformation(GeoPointCollection GeoPoints) {
			PointF[] NewPoints = new PointF[GeoPoints.Count];
			int NextPoint = 0;
			foreach (GeoPoint point in GeoPoints) {
				NewPoints[NextPoint++] = ApplyNavigationTransformation(point);
			}
			return NewPoints;
		}

		/// <summary>
		/// A view whose width or height rounds to zero at four decimals is ignored, which stops
		/// zooming in at that limit. Otherwise the bounds are stored and normalized, then the
		/// transformation and the grid step are recomputed in that order, because the grid step
		/// reads the new SX.
		/// </summary>
		private void SetClientGeoBounds(GeoBounds value) {
			GeoSize size = value.Size;
			if (Math.Round(size.Height, 4) == 0 || Math.Round(size.Width, 4) == 0)
				return;
			ClientGeoBounds = value.Clone();
			NormalizedClientGeoBounds = NormalizeGeoBounds(value);
			RefreshNavigationTransformation();
			CountGridIncrement();
		}

		/// <summary>
		/// Keeps the smaller pixels-per-unit ratio so the whole requested area fits, and pads the
		/// other axis equally on both sides. E.g. a 400×200 client and a 100×100 view: kx = 4, ky =
		/// 2, so 2 is kept and the width grows by (400/2 − 100)/2 = 50 each side, to 200×100.
		/// Returns the input unchanged when no project is set.
		/// </summary>
		private GeoBounds NormalizeGeoBounds(GeoBounds Bounds) {
			if (project == null) return Bounds;
			GeoBounds temp = Bounds.Clone();
			GeoSize size = temp.Size;
			double kx = ClientRectangle.Width / size.Width;
			double ky = ClientRectangle.Height / size.Height;
			
			if (kx < ky) {
				ky = kx;
				double dh = (ClientRectangle.Height / ky - size.Height) / 2;
				temp.Min.LatitudeY -= dh;
				temp.Max.LatitudeY += dh;
			} else {
				kx = ky;
				double dw = (ClientRectangle.Width / kx - size.Width) / 2;
				temp.Min.LongitudeX -= dw;
				temp.Max.LongitudeX += dw;
			}
			return temp;
		}

		/// <summary>
		/// Maps the normalized view onto the client rectangle with Y flipped: SY is negative and DY
		/// uses the top latitude (min + height), so the view's top-left lands at pixel (0,0). E.g.
		/// view X 0..200, Y 0..100 on 400×200: SX = 2, SY = −2, DX = 0, DY = −200; the point
		/// (0,100) maps to (0,0) and (200,0) to (400,200).
		/// </summary>
		private void RefreshNavigationTransformation() {
			if (project == null) return;
			GeoPoint min = NormalizedClientGeoBounds.Min;
			GeoSize size = NormalizedClientGeoBounds.Size;
			double kx = ClientRectangle.Width / size.Width;
			double ky = ClientRectangle.Height / size.Height;
			
			double dx = min.LongitudeX;
			double dy = min.LatitudeY + size.Height;
			ky = -ky;
			NavTransform = new NavigationTransformation(kx,ky,dx*kx,dy*ky);
		}
	}
}
