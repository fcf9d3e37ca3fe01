/*
 * Draws plots of explicit functions y = f(x) and lets the user pan and zoom them with the mouse.
 * PrepareDiagramShapes runs in two passes. The first pass samples every item across the logical
 * frame's x range and maps the results through the item's scales; it either clips them to the
 * frame or, with FitLogicalFrameHeight, widens the frame's y range to hold them. The second pass
 * builds each visible item's polylines, then its grid lines, then the label strips placed on those
 * grid lines, and finally hides labels that would overlap. The mouse handlers share isMousePanning
 * and lastMouseLocation across press, move and release, and change the logical frame directly
 * before redrawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ElveVel;
using ElveVel.Diagrams;
using ElveVel.Diagrams.Shapes;
using ElveVel.Plots.Elements;
using ElveVel.Plots.Shapes;
using ElveVel.Drawing;

namespace ElveVel.Plots
{
  /// <summary>
  /// Control for plots of explicit functions
  /// </summary>
  public class ExplicitFunctionPlotControl : DiagramControl
  {
    #region Private data
    
    /// <summary>
    /// Container created in InitializeComponent and disposed in Dispose when disposing is true.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Logical point under the cursor when the pan button was pressed. OnMouseMove measures every
    /// drag offset from this point and does not refresh it, so the grabbed logical point is pulled
    /// back under the cursor after each move.
    /// </summary>
    private ElveVel.Drawing.Point lastMouseLocation = new ElveVel.Drawing.Point();
    /// <summary>
    /// True from a pan-button press until the matching release; OnMouseMove pans only while it is
    /// set.
    /// </summary>
    private bool isMousePanning = false;

    #endregion
    #region Protected data

    /// <summary>
    /// Plotted items. Their order in this collection is also the index into the per-item y lists in
    /// PrepareDiagramShapes, and the first item alone supplies the shared x samples.
    /// </summary>
    protected DiagramElementCollection<ExplicitFunctionPlotItem> items;
    protected bool enableMouseZoom = true;
    protected bool enableMousePan = true;
    /// <summary>
    /// Compared for equality with the event's button, not tested as a flag, so a press pans only
    /// when its button equals this value exactly.
    /// </summary>
    protected MouseButtons mouseButtonsToPan = MouseButtons.Right;
    /// <summary>
    /// A forward wheel notch passes 1 / 1.1 ≈ 0.909 to ZoomLogicalFrame, and a backward notch
    /// passes 1.1.
    /// </summary>
    protected double mouseZoomFactor = 1.1;
    /// <summary>
    /// When set, PrepareDiagramShapes overwrites LogicalFrameYMin/YMax from the sampled values
    /// instead of clamping samples to the current frame.
    /// </summary>
    protected bool fitLogicalFrameHeight = false;

    #endregion
    #region Constructors

    /// <summary>
    /// InitializeComponent runs first. The item collection is then bound to the base class's
    /// diagramElementsContainer, so items added here become elements of the diagram.
    /// </summary>
    public ExplicitFunctionPlotControl()
    {
      this.InitializeComponent();
      items = new DiagramElementCollection<ExplicitFunctionPlotItem>(diagramElementsContainer);
    }

    #endregion
    #region Destructor

    /// <summary>
    /// Disposes the designer container only on an explicit Dispose call, not from the finalizer
    /// path, and then lets the base control release its own resources.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion
    #region Component Designer generated code
    
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion

    #region Public interface
    #region Properties

    /// <summary>
    /// Read only by the next PrepareDiagramShapes call; changing it does not redraw by itself.
    /// </summary>
    [ RuntimeBrowsable( true ) ]
    [ Category( "Appearance" ) ]
    [ Description( "Gets or sets flag indicating whether logical frame height will be automatically fit to show all plots" ) ]
    public bool FitLogicalFrameHeight
    {
      get { return fitLogicalFrameHeight; }
      set { fitLogicalFrameHeight = value; }
    }
  
    /// <summary>
    /// Exposes the live collection, not a copy. It is hidden from designer serialization, so items
    /// must be added in code.
    /// </summary>
    [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
    public DiagramElementCollection<ExplicitFunctionPlotItem> Items
    {
      get { return items; }
    }
    
    [ RuntimeBrowsable( true ) ]
    [ Category( "Mouse control" ) ]
    [ Description( "Enables or disables mouse zoom of the plot" ) ]
    public bool EnableMouseZoom
    {
      get { return enableMouseZoom; }
      set { enableMouseZoom = value; }
    }

    [ RuntimeBrowsable( true ) ]
    [ Category( "Mouse control" ) ]
    [ Description( "Enables or disables mouse pan of the plot" ) ]
    public bool EnableMousePan
    {
      get { return enableMousePan; }
      set { enableMousePan = value; }
    }
    
    [ RuntimeBrowsable( true ) ]
    [ Category( "Mouse control" ) ]
    [ Description( "Mouse buttons to pan the plot" ) ]
    public MouseButtons MouseButtonsToPan
    {
      get { return mouseButtonsToPan; }
      set { mouseButtonsToPan = value; }
    }

    [ RuntimeBrowsable( true ) ]
    [ Category( "Mouse control" ) ]
    [ Description( "Mouse zoom factor" ) ]
    public double MouseZoomFactor
    {
      get { return mouseZoomFactor; }
      set { mouseZoomFactor = value; }
    }
    
    /// <summary>
    /// Overridden only to attach the designer attributes; get and set pass straight to the base.
    /// </summary>
    [ RuntimeBrowsable( true ) ]
    [ Category( "Appearance" ) ]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }

    #endregion
    #endregion

    /// <summary>
    /// The sampling loop runs for every item, including invisible ones, and finishes before any
    /// shape is built. As a result, a fitted y range covers every item's samples before grid lines
    /// and polylines are placed against it.
    /// </summary>
    protected override void PrepareDiagramShapes()
    {
      // One y list per item, in Items order. All items are sampled at the same x values, so only
      // one x list is kept.
      List<List<double>> yValuesForItems = new List<List<double>>();
      List<double> xValues = new List<double>();
      List<double> yValues;
      foreach( ExplicitFunctionPlotItem item in Items )
      {
        yValues = new List<double>();
        // Takes one sample per two pixels of control width, with the divisor held at 2 or more.
        // For a frame from 0 to 10 in a 400-pixel-wide control, the step is 10 / 200 = 0.05,
        // giving about 200 samples. XMax itself is excluded by the < test.
        for( double x = this.logicalFrameXMin; x < this.logicalFrameXMax; x += LogicalFrameWidth / Math.Max( this.Width / 2, 2 ) )
        {
          // scaled x
          double scaledX = item.HorizontalScale.GetScaledValue( x );
          // corresponding function value
          double functionValue = item.DataSet.GetValue( scaledX );
          // corresponding unscaled y
          double yValue = item.VerticalScale.GetUnscaledValue( functionValue );
          // The first sample of the first item discards the previous y range and starts a new one
          // 5% either side of that value: y = 20 gives 19..21, and y = -20 gives -21..-19. At y =
          // 0 the range has zero height until later samples widen it.
          if( this.fitLogicalFrameHeight && (this.Items.IndexOf( item ) == 0) && (x == this.logicalFrameXMin) )
          {
            this.LogicalFrameYMin = yValue - Math.Abs( yValue * 0.05 );
            this.LogicalFrameYMax = yValue + Math.Abs( yValue * 0.05 );
          }
          // A sample above the frame either raises the top to 5% beyond it in fit mode, or is
          // clamped onto the top border. The polyline code relies on clamped values sitting
          // exactly on the border. NaN fails both comparisons and passes through unchanged.
          if( yValue > this.logicalFrameYMax )
          {
            if( this.fitLogicalFrameHeight )
            {
              this.LogicalFrameYMax = yValue + Math.Abs( yValue * 0.05 );
            }
            else
            {
              yValue = this.logicalFrameYMax;
            }
          }
          // Mirror of the upper check: in fit mode the bottom drops to 5% below the sample;
          // otherwise the sample is clamped onto the bottom border.
          if( yValue < this.logicalFrameYMin )
          {
            if( this.fitLogicalFrameHeight )
            {
              this.LogicalFrameYMin = yValue - Math.Abs( yValue * 0.05 );
            }
            else
            {
              yValue = this.logicalFrameYMin;
            }
          }
          yValues.Add( yValue );
          // x values are recorded only while sampling the first item, so xValues has the same
          // length as that item's y list.
          if( this.Items.IndexOf( item ) == 0 )
          {
            xValues.Add( x );
          }
        }
        yValuesForItems.Add( yValues );
      }
      // Drawing pass. It reads the final frame bounds, which fit mode may have changed during
      // sampling.
      foreach( ExplicitFunctionPlotItem item in Items )
      {
        if( !item.Visible )
          continue;

        // plot line of the item
        if( item.PlotLine.Visible )
        {
          // Splits the curve where it runs along the border. A point on or beyond the border
          // closes the current polyline, with that point included. Further border points are
          // skipped. The next inside point starts a new polyline from the previous border point.
          // For example, inside, inside, max, max, inside gives the polylines p0–p1–p2 and p3–p4.
          List<ElveVel.Drawing.Point> plotLinePoints = new List<ElveVel.Drawing.Point>();
          // True while a polyline is open and collecting points; false after it has been closed at
          // the border.
          bool newLine = true;
          for( int i = 0; i < xValues.Count; i++ )
          {
            // Samples with a NaN or infinite coordinate are dropped without changing newLine, so
            // an open polyline continues straight across them.
            if( !double.IsInfinity( xValues[i] ) && !double.IsNaN( xValues[i] ) &&
                !double.IsInfinity( yValuesForItems[this.Items.IndexOf( item )][i] ) &&
                !double.IsNaN( yValuesForItems[this.Items.IndexOf( item )][i] ) )
            {
              if( newLine )
              {
                plotLinePoints.Add( this.FromLogicalToPhysical( xValues[i], yValuesForItems[this.Items.IndexOf( item )][i] ) );
                // Points are clamped onto the border outside fit mode, so reaching the border is
                // tested with >= and <=.
                if( (yValuesForItems[this.Items.IndexOf( item )][i] >= this.logicalFrameYMax) ||
                    (yValuesForItems[this.Items.IndexOf( item )][i] <= this.logicalFrameYMin) )
                {
                  // out of frame --- make Polyline and reset polyline creation
                  item.PlotLine.Shapes.Add( new ElveVel.Diagrams.Shapes.Polyline( plotLinePoints, item.PlotLine.Pen, item.PlotLine.ZOrder ) );
                  // Closed polylines are already added to PlotLine.Shapes, so the final check
                  // after the loop does not add this one again.
                  newLine = false;
                }
              }
              else
              {
                // While the line is closed, only a point strictly inside the frame reopens it;
                // further border points are skipped.
                if( (yValuesForItems[this.Items.IndexOf( item )][i] < this.logicalFrameYMax) &&
                    (yValuesForItems[this.Items.IndexOf( item )][i] > this.logicalFrameYMin) )
                {
                  // Starts a fresh list rather than clearing the old one, because the closed
                  // polyline was built from the old list.
                  plotLinePoints = new List<ElveVel.Drawing.Point>();
                  // Starting from the preceding border point joins the new segment to the edge
                  // where the curve came back in.
                  if( i > 0 )
                    plotLinePoints.Add( this.FromLogicalToPhysical( xValues[i-1], yValuesForItems[this.Items.IndexOf( item )][i-1] ) );
                  plotLinePoints.Add( this.FromLogicalToPhysical( xValues[i], yValuesForItems[this.Items.IndexOf( item )][i] ) );
                  newLine = true;
                }
              }
            }
          }
          // Adds the last open polyline. If the curve ended on the border, that polyline was
          // already added when it closed.
          if( newLine )
            item.PlotLine.Shapes.Add( new ElveVel.Diagrams.Shapes.Polyline( plotLinePoints, item.PlotLine.Pen, item.PlotLine.ZOrder ) );
        }

        // Horizontal grid lines of the item
        if( item.HorizontalGrid.Visible )
        {
          // Basic step from GetGridStep, split into aux steps: a step of 2 with an aux density of
          // 4 gives aux lines every 0.5.
          double gridStep = this.GetGridStep( this.LogicalFrameHeight, item.HorizontalGrid.DesiredLineDensity );
          double auxGridStep = gridStep / item.HorizontalGrid.DesiredAuxLineDensity;
          // A positive product means both bounds have the same sign, so 0 is outside the frame. A
          // bound exactly at 0 gives 0 and takes the axis branch when DrawGridFromAxisLine is set.
          if( (LogicalFrameYMin * LogicalFrameYMax > 0) || !item.HorizontalGrid.DrawGridFromAxisLine )
          {
            // 0 is out of the logical frame or grid is not drawn from the axis line
            // calculate begin of the grid
            double gridBegin = Math.Ceiling( LogicalFrameYMin / gridStep ) * gridStep - auxGridStep;
            // aux lines below the lowermost grid line
            while( gridBegin >= logicalFrameYMin )
            {
              // Aux lines below the lowest basic line. With YMin = -3.3, step 2 and aux 0.5, the
              // lowest basic line is -2, and this loop adds -2.5 and -3.0 before -3.5 falls below
              // the frame.
              item.HorizontalGrid.AddAuxLine( this.FromLogicalToPhysical( logicalFrameXMin, gridBegin ), this.FromLogicalToPhysical( logicalFrameXMax, gridBegin ), item.VerticalScale.GetScaledValue( gridBegin ) );
              gridBegin -= auxGridStep;
            }
            // draw grid frame starting with the lowermost grid in the logical frame
            double gridLineValue = Math.Ceiling( logicalFrameYMin / gridStep ) * gridStep;
            // Basic lines run from the lowest multiple of the step inside the frame up to YMax.
            // Each is followed by its aux lines up to, but not including, the next basic line, and
            // never past YMax.
            while( gridLineValue <= logicalFrameYMax )
            {
              ElveVel.Drawing.Point gridLinePointBegin = this.FromLogicalToPhysical( logicalFrameXMin, gridLineValue );
              ElveVel.Drawing.Point gridLinePointEnd = this.FromLogicalToPhysical( logicalFrameXMax, gridLineValue );
              // A line meant to be 0 may carry a tiny floating-point residue of the added steps,
              // so one within a billionth of a step of 0 is labelled with exactly 0.
              if( Math.Abs( gridLineValue ) < gridStep * 1e-9 )
              {
                item.HorizontalGrid.AddBasicLine( gridLinePointBegin, gridLinePointEnd, item.VerticalScale.GetScaledValue( 0 ) );
              }
              else
              {
                item.HorizontalGrid.AddBasicLine( gridLinePointBegin, gridLinePointEnd, item.VerticalScale.GetScaledValue( gridLineValue ) );
              }
              // The < test on gridLineValue + gridStep keeps an aux line from landing on the next
              // basic line.
              for( double auxLineValue = gridLineValue + auxGridStep; auxLineValue < gridLineValue + gridStep && auxLineValue <= logicalFrameYMax; auxLineValue += auxGridStep )
              {
                item.HorizontalGrid.AddAuxLine( this.FromLogicalToPhysical( logicalFrameXMin, auxLineValue ), this.FromLogicalToPhysical( logicalFrameXMax, auxLineValue ), item.VerticalScale.GetScaledValue( auxLineValue ) );
              }
              // Built by repeated addition, which is why the zero check above allows a small
              // tolerance.
              gridLineValue += gridStep;
            }
          }
          else
          {
            // 0 is located within the logical frame
            ElveVel.Drawing.Point basicGridLinePointBegin = this.FromLogicalToPhysical( logicalFrameXMin, 0 );
            // On this branch 0 is inside the frame, so the zero line is added as the axis line.
            // The label strips and the label thinning look for it there.
            ElveVel.Drawing.Point basicGridLinePointEnd = this.FromLogicalToPhysical( logicalFrameXMax, 0 );
            item.HorizontalGrid.AddAxisLine( basicGridLinePointBegin, basicGridLinePointEnd, item.VerticalScale.GetScaledValue( 0 ) );
            // Aux lines between 0 and the first basic line above it, stopping at YMax if the frame
            // ends sooner.
            for( double auxLineValue = auxGridStep; auxLineValue < gridStep && auxLineValue <= logicalFrameYMax; auxLineValue += auxGridStep )
            {
              item.HorizontalGrid.AddAuxLine( this.FromLogicalToPhysical( logicalFrameXMin, auxLineValue ), this.FromLogicalToPhysical( logicalFrameXMax, auxLineValue ), item.VerticalScale.GetScaledValue( auxLineValue ) );
            }
            // The same for the aux lines between 0 and the first basic line below it, stopping at
            // YMin.
            for( double auxLineValue = -auxGridStep; auxLineValue > -gridStep && auxLineValue >= logicalFrameYMin; auxLineValue -= auxGridStep )
            {
              item.HorizontalGrid.AddAuxLine( this.FromLogicalToPhysical( logicalFrameXMin, auxLineValue ), this.FromLogicalToPhysical( logicalFrameXMax, auxLineValue ), item.VerticalScale.GetScaledValue( auxLineValue ) );
            }
            // Basic lines are counted outward from 0 in whole steps, so they fall at multiples of
            // gridStep on both sides of the axis line.
            for( double basicLineValue = gridStep; basicLineValue <= logicalFrameYMax; basicLineValue += gridStep )
            {
              basicGridLinePointBegin = this.FromLogicalToPhysical( logicalFrameXMin, basicLineValue );
              basicGridLinePointEnd = this.FromLogicalToPhysical( logicalFrameXMax, basicLineValue );
              item.HorizontalGrid.AddBasicLine( basicGridLinePointBegin, basicGridLinePointEnd, item.VerticalScale.GetScaledValue( basicLineValue ) );
              for( double auxLineValue = basicLineValue + auxGridStep; auxLineValue < basicLineValue + gridStep && auxLineValue <= logicalFrameYMax; auxLineValue += auxGridStep )
              {
                item.HorizontalGrid.AddAuxLine( this.FromLogicalToPhysical( logicalFrameXMin, auxLineValue ), this.FromLogicalToPhysical( logicalFrameXMax, auxLineValue ), item.VerticalScale.GetScaledValue( auxLineValue ) );
              }
            }
            // Negative side: basic lines at -step, -2·step, … down to YMin, each followed by the
            // aux lines below it.
            for( double basicLineValue = -gridStep; basicLineValue >= logicalFrameYMin; basicLineValue -= gridStep )
            {
              basicGridLinePointBegin = this.FromLogicalToPhysical( logicalFrameXMin, basicLineValue );
              basicGridLinePointEnd = this.FromLogicalToPhysical( logicalFrameXMax, basicLineValue );
              item.HorizontalGrid.AddBasicLine( basicGridLinePointBegin, basicGridLinePointEnd, item.VerticalScale.GetScaledValue( basicLineValue ) );
              for( double auxLineValue = basicLineValue - auxGridStep; auxLineValue > basicLineValue - gridStep && auxLineValue >= logicalFrameYMin; auxLineValue -= auxGridStep )
              {
                item.HorizontalGrid.AddAuxLine( this.FromLogicalToPhysical( logicalFrameXMin, auxLineValue ), this.FromLogicalToPhysical( logicalFrameXMax, auxLineValue ), item.VerticalScale.GetScaledValue( auxLineValue ) );
              }
            }
          }
        }

        // Vertical grid lines of the item
        if( item.VerticalGrid.Visible )
        {
          // The vertical grid repeats the horizontal algorithm along x, using the frame width and
          // the item's horizontal scale for the line values.
          double gridStep = this.GetGridStep( this.LogicalFrameWidth, item.VerticalGrid.DesiredLineDensity );
          double auxGridStep = gridStep / item.VerticalGrid.DesiredAuxLineDensity;
          // Same sign test as for the horizontal grid: a positive product puts x = 0 outside the
          // frame.
          if( (LogicalFrameXMin * LogicalFrameXMax > 0) || !item.VerticalGrid.DrawGridFromAxisLine )
          {
            // 0 is out of the logical frame or grid is not drawn from the axis line
            // calculate begin of the grid
            double gridBegin = Math.Ceiling( logicalFrameXMin / gridStep ) * gridStep - auxGridStep;
            // aux lines left of the leftmost grid line
            while( gridBegin >= logicalFrameXMin )
            {
              // Aux lines left of the leftmost basic line, stepping down from one aux step below
              // it until they pass XMin.
              item.VerticalGrid.AddAuxLine( this.FromLogicalToPhysical( gridBegin, logicalFrameYMin ), this.FromLogicalToPhysical( gridBegin, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( gridBegin ) );
              gridBegin -= auxGridStep;
            }
            // draw grid frame starting with the leftmost grid in the logical frame
            double gridLineValue = Math.Ceiling( logicalFrameXMin / gridStep ) * gridStep;
            // Basic lines from the leftmost multiple of the step inside the frame up to XMax, each
            // followed by its aux lines.
            while( gridLineValue <= logicalFrameXMax )
            {
              // On this path a line at x = 0, give or take a residue of the added steps, is added
              // as the axis line, so the label and zero-index logic below can find it.
              if( Math.Abs( gridLineValue ) < gridStep * 1e-9 )
              {
                item.VerticalGrid.AddAxisLine( this.FromLogicalToPhysical( 0, logicalFrameYMin ), this.FromLogicalToPhysical( 0, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( 0 ) );
              }
              else
              {
                item.VerticalGrid.AddBasicLine( this.FromLogicalToPhysical( gridLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( gridLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( gridLineValue ) );
              }
              // Aux lines stop before the next basic line and never pass XMax.
              for( double auxLineValue = gridLineValue + auxGridStep; auxLineValue < gridLineValue + gridStep && auxLineValue <= logicalFrameXMax; auxLineValue += auxGridStep )
              {
                item.VerticalGrid.AddAuxLine( this.FromLogicalToPhysical( auxLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( auxLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( auxLineValue ) );
              }
              gridLineValue += gridStep;
            }
          }
          else
          {
            // x=0 is located within the logical frame
            item.VerticalGrid.AddAxisLine( this.FromLogicalToPhysical( 0, logicalFrameYMin ), this.FromLogicalToPhysical( 0, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( 0 ) );
            // Aux lines between the axis and the first basic line on the right.
            for( double auxLineValue = auxGridStep; auxLineValue < gridStep && auxLineValue <= logicalFrameXMax; auxLineValue += auxGridStep )
            {
              item.VerticalGrid.AddAuxLine( this.FromLogicalToPhysical( auxLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( auxLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( auxLineValue ) );
            }
            // Aux lines between the axis and the first basic line on the left.
            for( double auxLineValue = -auxGridStep; auxLineValue > -gridStep && auxLineValue >= logicalFrameXMin; auxLineValue -= auxGridStep )
            {
              item.VerticalGrid.AddAuxLine( this.FromLogicalToPhysical( auxLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( auxLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( auxLineValue ) );
            }
            // Basic lines to the right of the axis at whole steps, each followed by the aux lines
            // that come after it.
            for( double basicLineValue = gridStep; basicLineValue <= logicalFrameXMax; basicLineValue += gridStep )
            {
              item.VerticalGrid.AddBasicLine( this.FromLogicalToPhysical( basicLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( basicLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( basicLineValue ) );
              for( double auxLineValue = basicLineValue + auxGridStep; auxLineValue < basicLineValue + gridStep && auxLineValue <= logicalFrameXMax; auxLineValue += auxGridStep )
              {
                item.VerticalGrid.AddAuxLine( this.FromLogicalToPhysical( auxLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( auxLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( auxLineValue ) );
              }
            }
            // Basic lines to the left of the axis, each followed by the aux lines below it.
            for( double basicLineValue = -gridStep; basicLineValue >= logicalFrameXMin; basicLineValue -= gridStep )
            {
              item.VerticalGrid.AddBasicLine( this.FromLogicalToPhysical( basicLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( basicLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( basicLineValue ) );
              for( double auxLineValue = basicLineValue - auxGridStep; auxLineValue > basicLineValue - gridStep && auxLineValue >= logicalFrameXMin; auxLineValue -= auxGridStep )
              {
                item.VerticalGrid.AddAuxLine( this.FromLogicalToPhysical( auxLineValue, logicalFrameYMin ), this.FromLogicalToPhysical( auxLineValue, logicalFrameYMax ), item.HorizontalScale.GetScaledValue( auxLineValue ) );
              }
            }
          }
        }

        // Generate Horizontal Label Strip
        if( item.HorizontalLabelStrip.Visible )
        {
          // Screen row of the horizontal strip; stays at topMargin when the chosen grid line is
          // missing.
          int topOfStrip = this.topMargin;
          switch( item.HorizontalLabelStrip.Position )
          {
            case HorizontalLabelStripPosition.UpperBorder:
              topOfStrip = this.topMargin;
              break;
            case HorizontalLabelStripPosition.LowerBorder:
              topOfStrip = this.Height - this.bottomMargin;
              break;
            case HorizontalLabelStripPosition.AxisGridLine:
              // With no horizontal axis line, the AxisGridLine position falls back to topMargin.
              if( item.HorizontalGrid.AxisLine != null )
                topOfStrip = (int)item.HorizontalGrid.AxisLine.Begin.Y;
              break;
            // Highest means smallest physical Y among the basic lines; axis and aux lines are not
            // considered.
            case HorizontalLabelStripPosition.HighestGridLine:
              ElveVel.Plots.Shapes.GridLine topGridLine = null;
              foreach( ElveVel.Plots.Shapes.GridLine basicGridLine in item.HorizontalGrid.BasicLines )
              {
                if( (topGridLine == null) || (basicGridLine.Begin.Y < topGridLine.Begin.Y) )
                  topGridLine = basicGridLine;
              }
              if( topGridLine != null )
                topOfStrip = (int)topGridLine.Begin.Y;
              break;
            // Lowest means largest physical Y among the basic lines.
            case HorizontalLabelStripPosition.LowestGridLine:
              ElveVel.Plots.Shapes.GridLine bottomGridLine = null;
              foreach( ElveVel.Plots.Shapes.GridLine basicGridLine in item.HorizontalGrid.BasicLines )
              {
                if( (bottomGridLine == null) || (basicGridLine.Begin.Y > bottomGridLine.Begin.Y) )
                  bottomGridLine = basicGridLine;
              }
              if( bottomGridLine != null )
                topOfStrip = (int)bottomGridLine.Begin.Y;
              break;
          }
          // Labels along the x axis sit on the vertical grid lines, one per axis or basic line;
          // aux lines get no label. Each label shows the line's Value as text.
          if( item.VerticalGrid.AxisLine != null )
          {
            item.HorizontalLabelStrip.AddLabel( new ElveVel.Drawing.Point( item.VerticalGrid.AxisLine.Begin.X, topOfStrip ), item.VerticalGrid.AxisLine.Value, item.VerticalGrid.AxisLine.Value.ToString() );
          }
          foreach( ElveVel.Plots.Shapes.GridLine basicLine in item.VerticalGrid.BasicLines )
          {
            item.HorizontalLabelStrip.AddLabel( new ElveVel.Drawing.Point( basicLine.Begin.X, topOfStrip ), basicLine.Value, basicLine.Value.ToString() );
          }
        }

        // Generate Vertical Label Strip
        if( item.VerticalLabelStrip.Visible )
        {
          // Column of the vertical strip; stays at leftMargin when the chosen grid line is
          // missing.
          int leftOfStrip = this.leftMargin;
          switch( item.VerticalLabelStrip.Position )
          {
            case VerticalLabelStripPosition.LeftBorder:
              leftOfStrip = this.leftMargin;
              break;
            // Right border uses the control width minus the right margin.
            case VerticalLabelStripPosition.RightBorder:
              leftOfStrip = this.Width - this.rightMargin;
              break;
            case VerticalLabelStripPosition.AxisGridLine:
              if( item.VerticalGrid.AxisLine != null )
                leftOfStrip = (int)item.VerticalGrid.AxisLine.Begin.X;
              break;
            // Leftmost means smallest physical X among the vertical basic lines.
            case VerticalLabelStripPosition.LeftmostGridLine:
              ElveVel.Plots.Shapes.GridLine leftGridLine = null;
              foreach( ElveVel.Plots.Shapes.GridLine basicGridLine in item.VerticalGrid.BasicLines )
              {
                if( (leftGridLine == null) || (basicGridLine.Begin.X < leftGridLine.Begin.X) )
                  leftGridLine = basicGridLine;
              }
              if( leftGridLine != null )
                leftOfStrip = (int)leftGridLine.Begin.X;
              break;
            // Rightmost means largest physical X among the vertical basic lines.
            case VerticalLabelStripPosition.RightmostGridLine:
              ElveVel.Plots.Shapes.GridLine rightGridLine = null;
              foreach( ElveVel.Plots.Shapes.GridLine basicGridLine in item.VerticalGrid.BasicLines )
              {
                if( (rightGridLine == null) || (basicGridLine.Begin.X > rightGridLine.Begin.X) )
                  rightGridLine = basicGridLine;
              }
              if( rightGridLine != null )
                leftOfStrip = (int)rightGridLine.Begin.X;
              break;
          }
          // Labels along the y axis sit on the horizontal grid lines, again one per axis or basic
          // line.
          if( item.HorizontalGrid.AxisLine != null )
          {
            item.VerticalLabelStrip.AddLabel( new ElveVel.Drawing.Point( leftOfStrip, item.HorizontalGrid.AxisLine.Begin.Y ), item.HorizontalGrid.AxisLine.Value, item.HorizontalGrid.AxisLine.Value.ToString() );
          }
          foreach( ElveVel.Plots.Shapes.GridLine basicLine in item.HorizontalGrid.BasicLines )
          {
            item.VerticalLabelStrip.AddLabel( new ElveVel.Drawing.Point( leftOfStrip, basicLine.Begin.Y ), basicLine.Value, basicLine.Value.ToString() );
          }
        }
        // calculate if grid line labels fit; try reduce their number to make them fit
        List<GridLine> allHorizontalGridLines = new List<GridLine>( item.HorizontalGrid.BasicLines );
        // Thinning for the y-axis labels. Grid lines and labels are both sorted by Value, so they
        // share indexes, and the zero line's index is used directly in the label list.
        if( item.HorizontalGrid.AxisLine != null )
          allHorizontalGridLines.Add( item.HorizontalGrid.AxisLine );
        List<GridLabel> verticalLabels = new List<GridLabel>( item.VerticalLabelStrip.Labels );
        if( ( allHorizontalGridLines.Count > 1 ) && ( verticalLabels.Count > 1 ) )
        {
          // After sorting, neighbouring entries are adjacent grid lines, so the first two give the
          // spacing used below.
          allHorizontalGridLines.Sort( delegate( ElveVel.Plots.Shapes.GridLine a, ElveVel.Plots.Shapes.GridLine b ) { return a.Value.CompareTo( b.Value ); } );
          verticalLabels.Sort( delegate( GridLabel a, GridLabel b ) { return a.Value.CompareTo( b.Value ); } );
          // Index of zero gridline --- to start reduction from it outwards
          int indexOfZeroGridLine = allHorizontalGridLines.FindIndex( delegate( ElveVel.Plots.Shapes.GridLine a ) { return a.Value == 0; } );
          // first maximal grid line label height
          int maxGridLineLabelHeight = 1;
          foreach( ElveVel.Plots.Shapes.GridLabel verticalLabel in verticalLabels )
          {
            // The tallest label box, at least 1 pixel, is the space each visible label needs.
            maxGridLineLabelHeight = Math.Max( verticalLabel.LabelBoxHeight, maxGridLineLabelHeight );
          }
          // second: maximal label "radius"
          int maxGridLineLabelRadius = maxGridLineLabelHeight;
          // third: calculate shortest distance between grid lines
          int minGridLinesDistance = (int)Math.Abs( allHorizontalGridLines[0].Begin.Y - allHorizontalGridLines[1].Begin.Y );
          // calc how many intervals between grid lines to be maximally zero-symmetrically 
          // spread to have only one label for the interval larger than the radius
          int numberOfContiguousGridLinesToHaveOneVisibleLabel = Math.Max( 1, ( int )Math.Ceiling( ( maxGridLineLabelRadius + 5 ) / ( double )minGridLinesDistance ) );
          if( indexOfZeroGridLine == -1 )
          {
            // zero gridline does not exist --- grid borders to be fitted in logical frame
            for( int i = 0; i < verticalLabels.Count; ++i )
            {
              verticalLabels[i].Visible = ( i % numberOfContiguousGridLinesToHaveOneVisibleLabel == 0 );
            }
          }
          else
          {
            // With a zero line, counting goes outward from it in both directions, so the labels at
            // ±n, ±2n lines stay visible. The zero label's own visibility is not changed here.
            for( int i = 1; ( i + indexOfZeroGridLine ) < verticalLabels.Count; ++i )
            {
              verticalLabels[i + indexOfZeroGridLine].Visible = ( i % numberOfContiguousGridLinesToHaveOneVisibleLabel == 0 );
            }
            for( int i = 1; indexOfZeroGridLine - i >= 0; ++i )
            {
              verticalLabels[indexOfZeroGridLine - i].Visible = ( i % numberOfContiguousGridLinesToHaveOneVisibleLabel == 0 );
            }
          }
        }
        // calculate if grid line labels fit; try reduce their number to make them fit
        List<GridLine> allVerticalGridLines = new List<GridLine>( item.VerticalGrid.BasicLines );
        // The same thinning for the x-axis labels, using the widest label box instead of the
        // tallest.
        if( item.VerticalGrid.AxisLine != null )
          allVerticalGridLines.Add( item.VerticalGrid.AxisLine );
        List<GridLabel> horizontalLabels = new List<GridLabel>( item.HorizontalLabelStrip.Labels );
        if( ( allVerticalGridLines.Count > 1 ) && ( horizontalLabels.Count > 1 ) )
        {
          allVerticalGridLines.Sort( delegate( ElveVel.Plots.Shapes.GridLine a, ElveVel.Plots.Shapes.GridLine b ) { return a.Value.CompareTo( b.Value ); } );
          horizontalLabels.Sort( delegate( GridLabel a, GridLabel b ) { return a.Value.CompareTo( b.Value ); } );
          // Index of zero gridline --- to start reduction from it outwards
          int indexOfZeroGridLine = allVerticalGridLines.FindIndex( delegate( ElveVel.Plots.Shapes.GridLine a ) { return a.Value == 0; } );
          // first maximal horizontal grid line label width
          int maxGridLineLabelWidth = 1;
          foreach( GridLabel horizontalLabel in horizontalLabels )
          {
            // The widest label box, at least 1 pixel, sets how far apart visible labels must be.
            maxGridLineLabelWidth = Math.Max( horizontalLabel.LabelBoxWidth, maxGridLineLabelWidth );
          }
          // second: maximal label "radius"
          int maxGridLineLabelRadius = maxGridLineLabelWidth;
          // third: calculate shortest distance between grid lines
          int minGridLinesDistance = ( int )Math.Abs( allVerticalGridLines[0].Begin.X - allVerticalGridLines[1].Begin.X );
          // calc how many intervals between grid lines to be maximally zero-symmetrically 
          // spread to have only one label for the interval larger than the radius
          int numberOfContiguousGridLinesToHaveOneVisibleLabel = Math.Max( 1, ( int )Math.Ceiling( ( maxGridLineLabelRadius + 5 ) / ( double )minGridLinesDistance ) );
          // Same choice as for the y axis: count from the lowest label, or outward from the zero
          // line when there is one.
          if( indexOfZeroGridLine == -1 )
          {
            // zero gridline does not exist --- grid borders to be fitted in logical frame
            for( int i = 0; i < horizontalLabels.Count; ++i )
            {
              horizontalLabels[i].Visible = ( i % numberOfContiguousGridLinesToHaveOneVisibleLabel == 0 );
            }
          }
          else
          {
            // Right of zero, every nth label stays visible.
            for( int i = 1; ( i + indexOfZeroGridLine ) < horizontalLabels.Count; ++i )
            {
              horizontalLabels[i + indexOfZeroGridLine].Visible = ( i % numberOfContiguousGridLinesToHaveOneVisibleLabel == 0 );
            }
            // Left of zero, counting again starts one line out from zero.
            for( int i = 1; indexOfZeroGridLine - i >= 0; ++i )
            {
              horizontalLabels[indexOfZeroGridLine - i].Visible = ( i % numberOfContiguousGridLinesToHaveOneVisibleLabel == 0 );
            }
          }
        }
        // hide horizontal and vertical origins if both look at origin
        if( verticalLabels.Count > 0 )
          if( ( item.HorizontalLabelStrip.Position == HorizontalLabelStripPosition.AxisGridLine ) &&
              ( item.VerticalLabelStrip.Position == VerticalLabelStripPosition.AxisGridLine ) &&
              ( item.HorizontalGrid.AxisLine != null ) &&
              ( item.VerticalGrid.AxisLine != null ) )
          {
            // When both strips sit on their axis lines they cross at the origin, so the y-axis
            // zero label is hidden and only the x-axis one shows there.
            GridLabel originLabel = verticalLabels.Find( delegate( GridLabel a ) { return a.Value == 0; } );
            if( originLabel != null )
              originLabel.Visible = false;
          }
      }
    }

    /// <summary>
    /// Picks whichever of 1, 2, 5 or 10 × 10^floor(log10(raw)) is closest to raw = interval /
    /// desired count. For 17 / 5 = 3.4, the magnitude is 1 and the mismatches are 2.4, 1.4, 1.6 and
    /// 6.6, so the step is 2. The tests are strict, so a tie keeps the smaller step: 3.5 gives 2,
    /// not 5.
    /// </summary>
    protected virtual double GetGridStep( double intervalLength, int desiredStepsCount )
    {
      double rawStep = intervalLength / desiredStepsCount;
      double logRound = Math.Floor( Math.Log10( rawStep ) );
      double orderOfMagnitude = Math.Pow( 10, logRound );
      double smallestMismatch = Math.Abs( rawStep - orderOfMagnitude );
      double gridStep = orderOfMagnitude;
      if( smallestMismatch > Math.Abs( rawStep - 2 * orderOfMagnitude ) )
      {
        smallestMismatch = Math.Abs( rawStep - 2 * orderOfMagnitude );
        gridStep = 2 * orderOfMagnitude;
      }
      if( smallestMismatch > Math.Abs( rawStep - 5 * orderOfMagnitude ) )
      {
        smallestMismatch = Math.Abs( rawStep - 5 * orderOfMagnitude );
        gridStep = 5 * orderOfMagnitude;
      }
      if( smallestMismatch > Math.Abs( rawStep - 10 * orderOfMagnitude ) )
      {
        smallestMismatch = Math.Abs( rawStep - 10 * orderOfMagnitude );
        gridStep = 10 * orderOfMagnitude;
      }
      return gridStep;
    }


    // Interactions

    protected override void OnMouseDown( MouseEventArgs e )
    {
      // Selecting the control gives it focus, which WinForms needs before it sends wheel events
      // here.
      base.OnMouseDown( e );
      if( this.enableMouseZoom )
      {
        this.Select();
      }
      if( this.enableMousePan )
      {
        // Starts panning only for the configured button; the press point is stored in logical
        // coordinates.
        if( e.Button == this.mouseButtonsToPan )
        {
          lastMouseLocation = FromPhysicalToLogical( e.X, e.Y );
          this.isMousePanning = true;
          this.Cursor = Cursors.SizeAll;
        }
      }
    }

    protected override void OnMouseUp( MouseEventArgs e )
    {
      // Only releasing the pan button ends panning; releasing other buttons leaves it active.
      base.OnMouseUp( e );
      if( this.enableMousePan )
      {
        if( e.Button == this.mouseButtonsToPan )
        {
          this.isMousePanning = false;
          this.Cursor = Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Moves while not panning still convert the cursor position but change nothing.
    /// </summary>
    protected override void OnMouseMove( MouseEventArgs e )
    {
      base.OnMouseMove( e );
      if( this.enableMousePan )
      {
        ElveVel.Drawing.Point newMouseLocation = FromPhysicalToLogical( e.X, e.Y );
        if( this.isMousePanning && ( lastMouseLocation != null ) )
        {
          // Shifts the frame by the logical distance from the press point to the cursor, with the
          // sign reversed, so the content follows the drag. For example, dragging until the
          // cursor's logical x is 0.5 more than at the press shifts the frame by -0.5.
          double deltaX = -( newMouseLocation.X - lastMouseLocation.X );
          double deltaY = -( newMouseLocation.Y - lastMouseLocation.Y );
          MoveLogicalFrame( deltaX, deltaY );
          Redraw();
        }
      }
    }

    /// <summary>
    /// Each wheel event zooms one step whatever the size of Delta, so a Delta of 240 zooms the same
    /// as 120. A Delta of 0 does nothing.
    /// </summary>
    protected override void OnMouseWheel( MouseEventArgs e )
    {
      base.OnMouseWheel( e );
      if( this.enableMouseZoom )
      {
        if( e.Delta > 0 )
        {
          ZoomLogicalFrame( 1 / mouseZoomFactor );
          Redraw();
        }
        if( e.Delta < 0 )
        {
          ZoomLogicalFrame( mouseZoomFactor );
          Redraw();
        }
      }
    }
  }
}
