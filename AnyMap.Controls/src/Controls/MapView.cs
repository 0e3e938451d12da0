/*
 * A WinForms control that shows a GeoProject by wrapping it in a PlotProject: the project does the
 * drawing, navigation and label selection, and the control turns mouse input into calls on it. The
 * State property picks one of three mouse modes by swapping the MouseDown, MouseMove and MouseUp
 * handlers. All three modes share IsPressed and PressedAt to track a press and the last pointer
 * position, while the wheel zooms in any mode. Style properties stay in local fields until a
 * project exists and are then forwarded to it. Assigning Project builds a new PlotProject and
 * pushes those fields into it through ApplySettings; Paint and Resize hand the control's surface
 * and client rectangle to the project.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using AnyMap.Drawing;
using AnyMap.Geographics;

namespace AnyMap.Controls
{
    public partial class MapView : UserControl
    {
        /// <summary>
        /// Sets up the designer properties, hooks the wheel handler, which stays attached in every
        /// state, and attaches the mouse handlers for the initial state. The style defaults below
        /// live only in the fields until a Project is assigned, when ApplySettings copies them into
        /// the PlotProject.
        /// </summary>
        public MapView()
        {
            InitializeComponent();
            this.MouseWheel += new MouseEventHandler(MapView_MouseWheel);
            // Runs with the field's default value of state, so the mode that value maps to is
            // active without ever setting State.
            SetCurrentStateEnvironment();

            emptyColor = Color.Gray;
            gridPen = new Pen(Color.White, 1);
            zeroLinesPen = new Pen(Color.Red, 1);
            polygonsBordersPen = new Pen(Color.FromArgb(0, 255, 0), 1);
            // Starts with one brush. ApplySettings copies this list element by element into a new
            // collection for the project.
            polygonsFillingBrushes = new Collection<Brush>();
            polygonsFillingBrushes.Add(Brushes.DarkGreen);
            selectedGroupFillingBrush = Brushes.Magenta;
            backGroundColor = Color.Black;
            backGroundBrush = Brushes.Black;
            labelFont = new Font("Arial", 14);
            labelBrush = Brushes.LightPink;
            labelShadowBrush = Brushes.White;
            labelCrossPen = new Pen(Color.Red, 1);
            labelSelectedCrossPen = new Pen(Color.Green, 1);            
            labelCrossDX = new SizeF(5, 0);
            labelCrossDY = new SizeF(0, 5);
            labelFromCrossXShift = new SizeF(3, 0);
            labelFromCrossYShift = new SizeF(0, 3);
            labelShadowShift = new SizeF(1, 1);
            labelSelectionPen = new Pen(Color.Black, 0.5f);
            labelSelectionAnchorSize = new SizeF(3, 3);            
            labelSelectionAnchorFillingBrush = Brushes.White;
            labelSelectionAnchorBorderPen = new Pen(Color.Black, 0.5f);
            drawGroupLabels = true;
            drawGroupLabelCrosses = true;
            drawZeroGridLines = true;
        }

        /// <summary>
        /// Zooms about the pointer by whole wheel notches and then redraws. The wheel is ignored
        /// until a project is attached.
        /// </summary>
        private void MapView_MouseWheel(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            // Wheel deltas come in steps of 120 per notch, and forward rotation gives a negative
            // step. Delta 240 gives Multiplier = -2. Delta 60 gives Multiplier = 0 through integer
            // division.
            int Multiplier = -e.Delta / 120;
            // A delta smaller than one notch rounds to zero and is dropped rather than zooming by
            // nothing.
            if (Multiplier == 0) return;
            project.ZoomInPoint(e.Location, Multiplier);
            project.DrawRenavigatedProject();
        }
        
        // свойства        

        #region Состояния

        private bool IsPressed;
        /// <summary>
        /// Press tracking shared by all three modes. IsPressed marks a press in progress, and
        /// PressedAt holds the press point or, in the drag modes, the last pointer position already
        /// applied.
        /// </summary>
        private Point PressedAt;

        /// <summary>
        /// The current mouse mode. Change it only through State so the handlers are swapped along
        /// with it.
        /// </summary>
        private MapViewState state;
        
        public MapViewState State
        {
            get
            {
                return state;
            }
            set
            {
                // Handlers are detached while state still names the old mode, and the new mode's
                // handlers are attached afterwards; reversing the order would detach the wrong set
                // and leave the old handlers firing. Assigning the current value does nothing, so
                // handlers are never attached twice.
                if (state != value)
                {
                    RemoveCurrentStateEnvironment();
                    state = value;
                    SetCurrentStateEnvironment();
                }
            }
        }

        /// <summary>
        /// Subscribes the three mouse handlers for the current mode and sets its cursor: Hand for
        /// dragging, Cross for rectangle zoom, Arrow for label selection. An unlisted value
        /// attaches nothing and leaves the cursor as it was.
        /// </summary>
        private void SetCurrentStateEnvironment()
        {
            switch (state)
            {
                case MapViewState.DragAndZoom:
                    this.MouseDown += new MouseEventHandler(MapView_DragAndZoom_MouseDown);
                    this.MouseMove += new MouseEventHandler(MapView_DragAndZoom_MouseMove);
                    this.MouseUp += new MouseEventHandler(MapView_DragAndZoom_MouseUp);
                    this.Cursor = Cursors.Hand;
                    break;
                case MapViewState.RectSelect:
                    this.MouseDown += new MouseEventHandler(MapView_RectSelect_MouseDown);
                    this.MouseMove += new MouseEventHandler(MapView_RectSelect_MouseMove);
                    this.MouseUp += new MouseEventHandler(MapView_RectSelect_MouseUp);
                    this.Cursor = Cursors.Cross;
                    break;
                case MapViewState.LabelSelection:
                    this.MouseDown += new MouseEventHandler(MapView_LabelSelection_MouseDown);
                    this.MouseMove += new MouseEventHandler(MapView_LabelSelection_MouseMove);
                    this.MouseUp += new MouseEventHandler(MapView_LabelSelection_MouseUp);
                    this.Cursor = Cursors.Arrow;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors SetCurrentStateEnvironment. A freshly created delegate removes the earlier
        /// subscription because delegates with the same target and method compare equal. The cursor
        /// is left alone for the next Set call to overwrite.
        /// </summary>
        private void RemoveCurrentStateEnvironment()
        {
            switch (state)
            {
                case MapViewState.DragAndZoom:
                    this.MouseDown -= new MouseEventHandler(MapView_DragAndZoom_MouseDown);
                    this.MouseMove -= new MouseEventHandler(MapView_DragAndZoom_MouseMove);
                    this.MouseUp -= new MouseEventHandler(MapView_DragAndZoom_MouseUp);
                    break;
                case MapViewState.RectSelect:
                    this.MouseDown -= new MouseEventHandler(MapView_RectSelect_MouseDown);
                    this.MouseMove -= new MouseEventHandler(MapView_RectSelect_MouseMove);
                    this.MouseUp -= new MouseEventHandler(MapView_RectSelect_MouseUp);
                    break;
                case MapViewState.LabelSelection:
                    this.MouseDown -= new MouseEventHandler(MapView_LabelSelection_MouseDown);
                    this.MouseMove -= new MouseEventHandler(MapView_LabelSelection_MouseMove);
                    this.MouseUp -= new MouseEventHandler(MapView_LabelSelection_MouseUp);
                    break;
                default:
                    break;
            }
        }
       
        /// <summary>
        /// Handles a left-button press in label mode. It asks the project what lies under the point
        /// and keeps the answer in SelectionResult to steer the moves that follow. Other buttons
        /// are ignored.
        /// </summary>
        private void MapView_LabelSelection_MouseDown(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            if (e.Button != MouseButtons.Left) return;

            IsPressed = true;
            PressedAt = e.Location;

            // Shift is compared with ==, so it counts only when held alone; Shift plus Ctrl passes
            // false.
            SelectionResult = project.TrySelectLabel(e.Location, ModifierKeys == Keys.Shift);

            // Redraws so the new selection state shows at once.
            project.DrawRenavigatedProject();
        }

        private void MapView_LabelSelection_MouseMove(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            if (!IsPressed) return;

            // Moving with any other button, or with no button after the left one was released
            // outside the control, ends the gesture. Clearing the mode here makes MouseUp only
            // re-render.
            if (e.Button != MouseButtons.Left)
            {
                IsPressed = false;
                SelectionResult = PlotProject.SelectionResultState.NoDragNoSelect;
                return;
            }

            Point MouseMovedAt = e.Location;
            
            switch (SelectionResult)
            {
                case PlotProject.SelectionResultState.ReadyToDrag:
                    // The delta is measured from the previous move, not from the press point,
                    // because PressedAt advances after every step. A press at (10,10), then
                    // moves to (15,12) and (18,12), drag by (5,2) and then by (3,0).
                    Size LabelsMovedDelta = new Size(MouseMovedAt.X - PressedAt.X, MouseMovedAt.Y - PressedAt.Y);
                    // Moves the selected labels by this step and redraws before PressedAt is
                    // advanced.
                    project.DragSelectedPoints(LabelsMovedDelta);
                    project.DrawRenavigatedProject();
                    PressedAt = e.Location;
                    break;
                // Draws the rubber band: Render repaints the map, which erases the previous
                // frame's rectangle, and then the new rectangle is drawn straight onto the control
                // surface.
                case PlotProject.SelectionResultState.ReadyToSelect:
                    project.Render();
                    // Normalises the two corners so width and height are never negative. A press
                    // at (50,40) with the pointer at (20,70) gives x 20, y 40, width 30, height
                    // 30.
                    Rectangle SelectionRect = new Rectangle(Math.Min(MouseMovedAt.X, PressedAt.X), Math.Min(MouseMovedAt.Y, PressedAt.Y), Math.Abs(MouseMovedAt.X - PressedAt.X), Math.Abs(MouseMovedAt.Y - PressedAt.Y));
                    using (Graphics ViewGraphics = this.CreateGraphics())
                        ViewGraphics.DrawRectangle(RectSelectionPen, SelectionRect);
                    break;
            }            
        }

        /// <summary>
        /// Completes a label gesture. After a drag the moves have already been applied, so nothing
        /// more is done, and IsPressed stays set until a later move without the left button clears
        /// it. Otherwise the press-to-release rectangle selects labels, the returned state is not
        /// kept, and the view is redrawn. A release with no tracked press only re-renders, wiping
        /// any leftover rubber band.
        /// </summary>
        private void MapView_LabelSelection_MouseUp(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            if (SelectionResult == PlotProject.SelectionResultState.ReadyToDrag) return; // если тыкнул для перемещения, зачем еще и выделение (просто сохраняем результат - selection это drag). если был дрэг, то все и так сохранилось
            if (!IsPressed)
            {                
                project.Render();
                return;
            }
            // Cleared first, so moves after the release no longer draw the rubber band.
            IsPressed = false;

            Point MouseMovedAt = e.Location;
            Rectangle SelectionRect = new Rectangle(Math.Min(MouseMovedAt.X, PressedAt.X), Math.Min(MouseMovedAt.Y, PressedAt.Y), Math.Abs(MouseMovedAt.X - PressedAt.X), Math.Abs(MouseMovedAt.Y - PressedAt.Y));
            // A click without movement passes a rectangle of width and height 0.
            project.TrySelectLabel(SelectionRect, ModifierKeys == Keys.Shift);
            project.DrawRenavigatedProject();
        }

        /// <summary>
        /// Drag mode records a press for any button; the first move without the left button cancels
        /// it.
        /// </summary>
        private void MapView_DragAndZoom_MouseDown(object sender, MouseEventArgs e)
        {
            if (project == null) return;

            IsPressed = true;
            PressedAt = e.Location;
        }

        private void MapView_DragAndZoom_MouseMove(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            if (!IsPressed) return;

            if (e.Button != MouseButtons.Left)
            {
                IsPressed = false;
                return;
            }


            Point MouseMovedAt = e.Location;
            // The delta is measured since the last applied position. A press at (100,100) followed
            // by a move to (110,95) pans by (10,-5), and PressedAt then becomes (110,95), so the
            // next delta starts from there.
            Size DraggingDelta = new Size(MouseMovedAt.X - PressedAt.X, MouseMovedAt.Y - PressedAt.Y);
            project.SetDraggingDelta(DraggingDelta);
            
            project.DrawRenavigatedProject();

            PressedAt = e.Location;
        }

        /// <summary>
        /// Only clears the press flag, because the pan was already applied move by move. No project
        /// check is needed since the project is not touched.
        /// </summary>
        private void MapView_DragAndZoom_MouseUp(object sender, MouseEventArgs e)
        {            
                IsPressed = false;
        }
        
        /// <summary>
        /// Half-transparent black (alpha 127), used for the rubber-band rectangle in both
        /// RectSelect and label modes.
        /// </summary>
        private Pen RectSelectionPen = new Pen(Color.FromArgb(127, 0, 0, 0));
        /// <summary>
        /// Outcome of the last label-mode press. Any value other than ReadyToDrag or ReadyToSelect
        /// makes the move handler do nothing.
        /// </summary>
        private PlotProject.SelectionResultState SelectionResult = PlotProject.SelectionResultState.NoDragNoSelect;

        private void MapView_RectSelect_MouseDown(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            IsPressed = true;
            PressedAt = e.Location;
        }

        /// <summary>
        /// Draws the zoom rectangle from the press point to the pointer, rendering first to erase
        /// the previous one. PressedAt stays fixed here, unlike in the drag modes.
        /// </summary>
        private void MapView_RectSelect_MouseMove(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            if (!IsPressed) return;
            if (e.Button != MouseButtons.Left)
            {
                IsPressed = false;
                return;
            }

            
            project.Render();
            Point MouseMovedAt = e.Location;
            Rectangle SelectionRect = new Rectangle(Math.Min(MouseMovedAt.X, PressedAt.X), Math.Min(MouseMovedAt.Y, PressedAt.Y), Math.Abs(MouseMovedAt.X - PressedAt.X), Math.Abs(MouseMovedAt.Y - PressedAt.Y));
            using (Graphics ViewGraphics = this.CreateGraphics())
                ViewGraphics.DrawRectangle(RectSelectionPen, SelectionRect);
        }

        /// <summary>
        /// On release, the normalised press-to-release rectangle goes to ZoomInRect, which also
        /// redraws. A release without a tracked press, such as after a cancelled gesture,
        /// re-renders to clear the rubber band.
        /// </summary>
        private void MapView_RectSelect_MouseUp(object sender, MouseEventArgs e)
        {
            if (project == null) return;
            if (!IsPressed)
            {                
                project.Render();
                return;
            }
            IsPressed = false;

            Point MouseMovedAt = e.Location;
            Rectangle SelectionRect = new Rectangle(Math.Min(MouseMovedAt.X, PressedAt.X), Math.Min(MouseMovedAt.Y, PressedAt.Y), Math.Abs(MouseMovedAt.X - PressedAt.X), Math.Abs(MouseMovedAt.Y - PressedAt.Y));
            ZoomInRect(SelectionRect);


        }



        


        #endregion


        #region Проект

        /// <summary>
        /// Created and owned by this control, and replaced and disposed only by the Project setter.
        /// It stays null until then, and the methods that use it check for that first.
        /// </summary>
        private PlotProject project;

        /// <summary>
        /// Write-only. Each assignment disposes the previous PlotProject and builds a new one.
        /// Assigning null still leaves a non-null PlotProject, so the view keeps taking its project
        /// branches. Style values set through the properties while an older project was attached
        /// went only to that project and are not carried over.
        /// </summary>
        public GeoProject Project
        {
            set
            {
                if (project != null) project.Dispose();
                project = new PlotProject();                
                // The bounds are set on the fresh project before it receives the geo data and the
                // styles.
                project.SetClientRectangle(this.ClientRectangle);
                project.Project = value;                
                ApplySettings();
            }
        }
               
        /// <summary>
        /// Draws the whole project onto a Graphics newly created for the control; Resize calls it
        /// after handing over new bounds. ReDrawMap and RefreshMap instead call DrawChangedProject
        /// and DrawRenavigatedProject, and the latter is what the mouse and zoom handlers use after
        /// moving the view.
        /// </summary>
        public void DrawMap()
        {
            if (project != null)
            {
                project.DrawProject(this.CreateGraphics());
            }
        }

        public void ReDrawMap()
        {
            if (project != null)
                project.DrawChangedProject();
        }
       
        public void RefreshMap()
        {
            if (project != null)
                project.DrawRenavigatedProject();
        }

        /// <summary>
        /// Clears the project's label selection through FlushLabelSelection. No redraw is done
        /// here.
        /// </summary>
        public void GroupingChanged()
        {
            if (project != null)
                project.FlushLabelSelection();
        }

        /// <summary>
        /// Resets navigation with FitView and then redraws.
        /// </summary>
        public void ReturnToDefaultView()
        {
            if (project == null)
                return;
            project.FitView();
            project.DrawRenavigatedProject();
        }

        /// <summary>
        /// A zero width or height, as from a click without dragging, skips the zoom but still
        /// redraws, which also erases any rubber band.
        /// </summary>
        public void ZoomInRect(Rectangle Rect)
        {
            if (project == null) return;
            if ((Rect.Height != 0) && (Rect.Width != 0))
                project.ZoomInRect(Rect);
            project.DrawRenavigatedProject();
        }

        /// <summary>
        /// Maps a control point back to longitude and latitude through the project. Without a
        /// project both outputs are set to 0, so the out parameters are assigned on every path.
        /// </summary>
        public void RollbackTransform(PointF Point, out double Long, out double Lat)
        {
            if (project == null)
            {
                Long = 0; Lat = 0;
                return;
            }
            // The returned GeoPoint carries longitude in its X member and latitude in its Y
            // member.
            GeoPoint Result = project.RollbackTransform(Point);
            Long = Result.LongitudeX;
            Lat = Result.LatitudeY;
        }
        
        #endregion


        #region Отображение

        
        /// <summary>
        /// Used only by Paint to clear the control while no project is attached. It is never passed
        /// to the project.
        /// </summary>
        private Color emptyColor;

        public Color EmptyColor
        {
            get { return emptyColor; }
            set
            {
                emptyColor = value;
            }
        }

        /// <summary>
        /// Every style property below follows one pattern. With a project attached, get and set go
        /// straight to the PlotProject and the field is left untouched. Without one they use the
        /// field, whose value ApplySettings later copies into a new project.
        /// </summary>
        private Pen gridPen;

        public Pen GridPen
        {
            get
            {
                if (project != null)
                    return project.GridPen;
                return gridPen;
            }
            set
            {
                if (project != null)
                    project.GridPen = value;
                else
                    gridPen = value;
            }
        }

        private Pen polygonsBordersPen;

        public Pen PolygonsBordersPen
        {
            get
            {
                if (project != null)
                    return project.PolygonsBordersPen;
                return polygonsBordersPen;
            }
            set
            {
                if (project != null)
                    project.PolygonsBordersPen = value;
                else
                    polygonsBordersPen = value;
            }
        }

        private Pen zeroLinesPen;

        public Pen ZeroLinesPen
        {
            get
            {
                if (project != null)
                    return project.ZeroLinesPen;
                return zeroLinesPen;
            }
            set
            {
                if (project != null)
                    project.ZeroLinesPen = value;
                else
                    zeroLinesPen = value;
            }
        }

        private Collection<Brush> polygonsFillingBrushes;

        /// <summary>
        /// The getter returns the live collection. Adding brushes to it changes the project's list
        /// when a project is attached, or otherwise the list that ApplySettings will copy.
        /// </summary>
        public Collection<Brush> PolygonsFillingBrushes
        {
            get
            {
                if (project != null)
                    return project.PolygonsFillingBrushes;
                return polygonsFillingBrushes;
            }
            set
            {
                if (project != null)
                    project.PolygonsFillingBrushes = value;
                else
                    polygonsFillingBrushes = value;
            }
        }

        private Brush selectedGroupFillingBrush;

        public Brush SelectedGroupFillingBrush
        {
            get
            {
                if (project != null)
                    return project.SelectedGroupFillingBrush;
                return selectedGroupFillingBrush;
            }
            set
            {
                if (project != null)
                    project.SelectedGroupFillingBrush = value;
                else
                    selectedGroupFillingBrush = value;
            }
        }

        private Color backGroundColor;

        public Color BackGroundColor
        {
            get
            {
                if (project != null)
                    return project.BackGroundColor;
                return backGroundColor;
            }
            set
            {
                if (project != null)
                    project.BackGroundColor = value;
                else
                    backGroundColor = value;
            }
        }

        private Brush backGroundBrush;

        public Brush BackGroundBrush
        {
            get
            {
                if (project != null)
                    return project.BackGroundBrush;
                return backGroundBrush;
            }
            set
            {
                if (project != null)
                    project.BackGroundBrush = value;
                else
                    backGroundBrush = value;
            }
        }

        private Font labelFont;

        public Font LabelFont
        {
            get
            {
                if (project != null)
                    return project.LabelFont;
                return labelFont;
            }
            set
            {
                if (project != null)
                    project.LabelFont = value;
                else
                    labelFont = value;
            }
        }

        private Brush labelBrush;

        public Brush LabelBrush
        {
            get
            {
                if (project != null)
                    return project.LabelBrush;
                return labelBrush;
            }
            set
            {
                if (project != null)
                    project.LabelBrush = value;
                else
                    labelBrush = value;
            }
        }

        private Brush labelShadowBrush;

        public Brush LabelShadowBrush
        {
            get
            {
                if (project != null)
                    return project.LabelShadowBrush;
                return labelShadowBrush;
            }
            set
            {
                if (project != null)
                    project.LabelShadowBrush = value;
                else
                    labelShadowBrush = value;
            }
        }

        private Pen labelCrossPen;

        public Pen LabelCrossPen
        {
            get
            {
                if (project != null)
                    return project.LabelCrossPen;
                return labelCrossPen;
            }
            set
            {
                if (project != null)
                    project.LabelCrossPen = value;
                else
                    labelCrossPen = value;
            }
        }

        private Pen labelSelectedCrossPen;

        public Pen LabelSelectedCrossPen
        {
            get
            {
                if (project != null)
                    return project.LabelSelectedCrossPen;
                return labelSelectedCrossPen;
            }
            set
            {
                if (project != null)
                    project.LabelSelectedCrossPen = value;
                else
                    labelSelectedCrossPen = value;
            }
        }

        private SizeF labelCrossDX;

        public SizeF LabelCrossDX
        {
            get
            {
                if (project != null)
                    return project.LabelCrossDX;
                return labelCrossDX;
            }
            set
            {
                if (project != null)
                    project.LabelCrossDX = value;
                else
                    labelCrossDX = value;
            }
        }

        private SizeF labelCrossDY;

        public SizeF LabelCrossDY
        {
            get
            {
                if (project != null)
                    return project.LabelCrossDY;
                return labelCrossDY;
            }
            set
            {
                if (project != null)
                    project.LabelCrossDY = value;
                else
                    labelCrossDY = value;
            }
        }

        private SizeF labelFromCrossXShift;

        public SizeF LabelFromCrossXShift
        {
            get
            {
                if (project != null)
                    return project.LabelFromCrossXShift;
                return labelFromCrossXShift;
            }
            set
            {
                if (project != null)
                    project.LabelFromCrossXShift = value;
                else
                    labelFromCrossXShift = value;
            }
        }

        private SizeF labelFromCrossYShift;

        public SizeF LabelFromCrossYShift
        {
            get
            {
                if (project != null)
                    return project.LabelFromCrossYShift;
                return labelFromCrossYShift;
            }
            set
            {
                if (project != null)
                    project.LabelFromCrossYShift = value;
                else
                    labelFromCrossYShift = value;
            }
        }

        private SizeF labelShadowShift;

        public SizeF LabelShadowShift
        {
            get
            {
                if (project != null)
                    return project.LabelShadowShift;
                return labelShadowShift;
            }
            set
            {
                if (project != null)
                    project.LabelShadowShift = value;
                else
                    labelShadowShift = value;
            }
        }

        private Pen labelSelectionPen;

        public Pen LabelSelectionPen
        {
            get
            {
                if (project != null)
                    return project.LabelSelectionPen;
                return labelSelectionPen;
            }
            set
            {
                if (project != null)
                    project.LabelSelectionPen = value;
                else
                    labelSelectionPen = value;
            }
        }

        private SizeF labelSelectionAnchorSize;

        public SizeF LabelSelectionAnchorSize
        {
            get
            {
                if (project != null)
                    return project.LabelSelectionAnchorSize;
                return labelSelectionAnchorSize;
            }
            set
            {
                if (project != null)
                    project.LabelSelectionAnchorSize = value;
                else
                    labelSelectionAnchorSize = value;
            }
        }

        private Brush labelSelectionAnchorFillingBrush;

        public Brush LabelSelectionAnchorFillingBrush
        {
            get
            {
                if (project != null)
                    return project.LabelSelectionAnchorFillingBrush;
                return labelSelectionAnchorFillingBrush;
            }
            set
            {
                if (project != null)
                    project.LabelSelectionAnchorFillingBrush = value;
                else
                    labelSelectionAnchorFillingBrush = value;
            }
        }

        private Pen labelSelectionAnchorBorderPen;

        public Pen LabelSelectionAnchorBorderPen
        {
            get
            {
                if (project != null)
                    return project.LabelSelectionAnchorBorderPen;
                return labelSelectionAnchorBorderPen;
            }
            set
            {
                if (project != null)
                    project.LabelSelectionAnchorBorderPen = value;
                else
                    labelSelectionAnchorBorderPen = value;
            }
        }

        private bool drawGroupLabels;

        public bool DrawGroupLabels
        {
            get
            {
                if (project != null)
                    return project.DrawGroupLabels;
                return drawGroupLabels;
            }
            set
            {
                if (project != null)
                    project.DrawGroupLabels = value;
                else
                    drawGroupLabels = value;
            }
        }

        private bool drawGroupLabelCrosses;

        public bool DrawGroupLabelCrosses
        {
            get
            {
                if (project != null)
                    return project.DrawGroupLabelCrosses;
                return drawGroupLabelCrosses;
            }
            set
            {
                if (project != null)
                    project.DrawGroupLabelCrosses = value;
                else
                    drawGroupLabelCrosses = value;
            }
        }

        private bool drawZeroGridLines;

        public bool DrawZeroGridLines
        {
            get
            {
                if (project != null)
                    return project.DrawZeroGridLines;
                return drawZeroGridLines;
            }
            set
            {
                if (project != null)
                    project.DrawZeroGridLines = value;
                else
                    drawZeroGridLines = value;
            }
        }

        /// <summary>
        /// Pushes every stored style field into the current project. It is called right after a new
        /// PlotProject receives its data.
        /// </summary>
        private void ApplySettings()
        {
            if (project != null)
            {
                project.GridPen = gridPen;
                project.ZeroLinesPen = zeroLinesPen;
                project.PolygonsBordersPen = polygonsBordersPen;
                // The brushes go into a fresh collection, so later edits to the field's list do
                // not reach the project. The brush objects themselves are shared, not copied.
                project.PolygonsFillingBrushes = new Collection<Brush>();
                foreach (Brush b in polygonsFillingBrushes)
                    project.PolygonsFillingBrushes.Add(b);
                project.SelectedGroupFillingBrush = selectedGroupFillingBrush;
                project.BackGroundColor = backGroundColor;
                project.BackGroundBrush = backGroundBrush;
                project.LabelFont = labelFont;
                project.LabelBrush = labelBrush;
                project.LabelShadowBrush = labelShadowBrush;
                project.LabelCrossPen = labelCrossPen;
                project.LabelSelectedCrossPen = labelSelectedCrossPen;
                project.LabelCrossDX = labelCrossDX;
                project.LabelCrossDY = labelCrossDY;
                project.LabelFromCrossXShift = labelFromCrossXShift;
                project.LabelFromCrossYShift = labelFromCrossYShift;
                project.LabelShadowShift = labelShadowShift;
                project.LabelSelectionPen = labelSelectionPen;
                project.LabelSelectionAnchorSize = labelSelectionAnchorSize;
                project.LabelSelectionAnchorFillingBrush = labelSelectionAnchorFillingBrush;
                project.DrawGroupLabels = drawGroupLabels;
                project.DrawGroupLabelCrosses = drawGroupLabelCrosses;
                project.DrawZeroGridLines = drawZeroGridLines;
                project.LabelSelectionAnchorBorderPen = labelSelectionAnchorBorderPen;
            }
        }

        #endregion

        /// <summary>
        /// Renders the project into the supplied Graphics, or fills the control with EmptyColor
        /// when there is no project.
        /// </summary>
        private void MapView_Paint(object sender, PaintEventArgs e)
        {
            if (project != null)
                project.Render(e.Graphics);
            else
                e.Graphics.Clear(EmptyColor);
        }

        /// <summary>
        /// Hands the new client rectangle to the project before redrawing, so drawing uses the
        /// resized bounds. Nothing happens without a project.
        /// </summary>
        private void MapView_Resize(object sender, EventArgs e)
        {
            if (project == null)
                return;
            project.SetClientRectangle( this.ClientRectangle);            
            DrawMap();
        }
    }
}
