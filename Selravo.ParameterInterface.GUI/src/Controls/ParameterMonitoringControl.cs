/*
 * Plots live values of one or more Parameter objects as time-based line charts in a ZedGraph
 * control, for a rolling time window. Each ParameterMonitoringItem subscribes to its parameter's
 * NewValueEvent and queues timestamped ValuePoints. A 120 ms timer calls UpdateChart, which trims
 * points older than DisplayHistoryWindow, drains each queue into the item's curve, applies the Y
 * scale settings and redraws. GenerateGraphArea rebuilds curves, axes, colours and fixed lines
 * whenever the item list, the theme or the axis mode changes. The order of _monitoringItems is
 * shared state: an item's index picks its default colour and, in multi-axis mode, whether it goes
 * on the left or right axis. A built-in context menu and an optional external menu are merged into
 * one menu through a ContextMenuStripCombiner.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Selravo.DataTypes;
using RalvoLix.Controls;
using RalvoLix.Helper;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.GUI.Properties;
using ZedGraph;
using Timer = System.Windows.Forms.Timer;
using Label = System.Windows.Forms.Label;
using Generic = MelroVel;

namespace Selravo.ParameterInterface.GUI.Controls
{
    /// <summary>
    /// Usage:
    /// ParameterMonitoringControl paramMonitoringControl = new ParameterMonitoringControl();
    /// paramMonitoringControl.AddMonitoringItem(new ParameterMonitoringControl.ParameterMonitoringItem(_parameter, new ParameterMonitoringControl.ParameterMonitoringItemConfig("Temp", "°C")));
    /// </summary>
    public class ParameterMonitoringControl : UserControl
    {
        /// <summary>
        /// Read only by GenerateGraphArea, so a new title appears at the next rebuild rather than
        /// when it is set.
        /// </summary>
        private string _customChartTitle;
        private bool _multiYAxisGraph;
        private bool _lockAllYAxis;
        private bool _darkModeTheme;
        /// <summary>
        /// Null means no items at all, and most members check for that. The list order sets each
        /// item's palette index and axis side, and it is read from the timer path under lock(this).
        /// </summary>
        private List<ParameterMonitoringItem> _monitoringItems;

        private IContainer components;
        private ModernLabel lblObjectValue;
        private ModernGroupBox grpMonitoringControl;
        private ZedGraphControl zedGraphControl;
        private Label labelDragNDrop;
        private Timer tmrUpdateChart;
        private Label lblShowChartContextMenu;

        /// <summary>
        /// Name of the chart
        /// </summary>
        [Description("Name of the chart")]
        [Category("Appearance")]
        public string ChartTitle
        {
            get => _customChartTitle;
            set => _customChartTitle = value;
        }
        
        /// <summary>
        /// Shows multiple Y-Axis when enabled, otherwise first occurrence of ValueUnit
        /// </summary>
        [Description("Shows multiple Y-Axis when enabled, otherwise first occurrence of ValueUnit")]
        [Category("Appearance")]
        public bool MultiYAxisGraph
        {
            get => _multiYAxisGraph;
            set
            {
                // The axis layout is only built in GenerateGraphArea, so the whole pane is rebuilt
                // for the new mode.
                _multiYAxisGraph = value;
                GenerateGraphArea();
            }
        }

        /// <summary>
        /// Locks all Y axis in chart
        /// </summary>
        [Description("Locks all Y axis in chart")]
        [Category("Appearance")]
        public bool LockAllYAxis
        {
            get => _lockAllYAxis;
            set
            {
                // Taken so the timer's UpdateChart, which also locks this, does not read the Y
                // scale settings while they are being rewritten.
                lock (this)
                {
                    _lockAllYAxis = value;
                    if (_monitoringItems != null)
                    {
                        foreach (var item in _monitoringItems)
                        {
                            // Locking copies each item's current axis range into its Settings and
                            // turns auto-range off. Unlocking turns auto-range on and zeroes the
                            // stored range.
                            item.LockYAxisScale(_lockAllYAxis);
                        }

                        // The new auto-range flags and fixed ranges reach the axes only in
                        // UpdateChart, so it runs straight away instead of waiting for the next
                        // tick.
                        UpdateChart();
                    }
                }
            }
        }

        /// <summary>
        /// Disable drawing of chart. Aka Freeze (new data will be lost)
        /// </summary>
        [Description("Disable drawing of chart. Aka Freeze (new data will be lost)")]
        [Category("Appearance")]
        public bool DisableChartUpdate { get; set; } = false;
        
        /// <summary>
        /// Use darkmode theme
        /// </summary>
        [Description("Use darkmode theme")]
        [Category("Appearance")]
        public bool DarkModeTheme
        {
            get => _darkModeTheme;
            set
            {
                _darkModeTheme = value;
                GenerateGraphArea();
            }
        }
        
        /// <summary>
        /// Monitoring items (Parameters) to display
        /// </summary>
        [Description("Monitoring items (Parameters) to display")]
        [Category("Data")]
        public ReadOnlyCollection<ParameterMonitoringItem> MonitoringItems
        {
            get
            {
                // Returns a read-only wrapper over the live list, so later adds and removes show
                // through it. It returns null, not an empty collection, when there are no items.
                if (_monitoringItems != null)
                    return _monitoringItems.AsReadOnly();
                return null;
            }
            set
            {
                lock (this)
                {
                    // Previous items that are not in the new list are disposed, which unsubscribes
                    // them from their parameters and disposes their queues.
                    if (_monitoringItems != null)
                        foreach (var mi in _monitoringItems)
                            if (value == null || !value.Contains(mi))
                                mi.Dispose();

                    if (value != null)
                    {
                        // Checked before the field is replaced, so an oversized list leaves
                        // _monitoringItems as it was. Items not in the new list have already been
                        // disposed by that point.
                        if (value.Count > MAX_CURVES_PER_CHART)
                            throw new Exception("Failed to add " + value.Count + " items. Currently we're supporting " + MAX_CURVES_PER_CHART + " lines per graph.");

                        // Copies the incoming collection, so later changes to the caller's list do
                        // not affect the chart.
                        _monitoringItems = new List<ParameterMonitoringItem>(value);
                    }
                    else
                    {
                        _monitoringItems = null;
                    }

                    // The rebuild comes before the event, so handlers see the new chart state.
                    GenerateGraphArea();
                    OnMonitoringItemsChanged();
                }
            }
        }

        public delegate void MonitoringItemsChangedEvent(ParameterMonitoringControl sender, IReadOnlyCollection<ParameterMonitoringItem> parameterMonitoringItems);
        public event MonitoringItemsChangedEvent MonitoringItemsChanged;

        /// <summary>
        /// Each subscriber is started separately with the delegate's BeginInvoke, so the caller
        /// does not wait for handlers and they run away from the calling thread. Handlers get the
        /// read-only view, which may be null after all items are cleared.
        /// </summary>
        private void OnMonitoringItemsChanged()
        {
            var handlers = this.MonitoringItemsChanged;
            // The handler field is copied first, so a subscriber that unsubscribes during the call
            // cannot null it between the check and the loop.
            if (handlers != null)
                foreach (MonitoringItemsChangedEvent handler in handlers.GetInvocationList())
                    handler.BeginInvoke(this, MonitoringItems, null, null);
        }

        /// <summary>
        /// Drag events are wired to the group box, the placeholder label and the chart in
        /// InitializeComponent, so the flag is passed on to each of them. GenerateGraphArea also
        /// uses it to decide whether the placeholder label shows.
        /// </summary>
        public override bool AllowDrop
        {
            get => base.AllowDrop;
            set
            {
                base.AllowDrop = value;
                this.labelDragNDrop.AllowDrop = base.AllowDrop;
                this.zedGraphControl.AllowDrop = base.AllowDrop;
                this.grpMonitoringControl.AllowDrop = base.AllowDrop;
            }
        }
        
        /// <summary>
        /// X Axis label enabled
        /// </summary>
        [Description("X Axis label enabled")]
        [Category("Appearance")]
        public bool XAxisLabelsEnable { get; set; } = true;
        
        /// <summary>
        /// X Axis label format
        /// </summary>
        [Description("X Axis label format")]
        [Category("Appearance")]
        public string XAxisLabelFormat { get; set; } = "HH:mm:ss";

        /// <summary>
        /// Display data of the last X seconds
        /// </summary>
        [Description("Display data of the last X seconds")]
        [Category("Appearance")]
        public uint DisplayHistoryWindow { get; set; } = 30;

        /// <summary>
        /// Merges the built-in menu and any menu set through ContextMenuStrip into the single menu
        /// that is attached to the child controls.
        /// </summary>
        private ContextMenuStripCombiner _combinedContextMenu = new ContextMenuStripCombiner();

        /// <summary>
        /// Matches the 16 entries of CHART_LINE_COLORS, which are indexed by item position, so the
        /// limit keeps that index in range.
        /// </summary>
        private const int MAX_CURVES_PER_CHART = 16;

        /// <summary>
        /// Indexed by the item's position in _monitoringItems. Curves, multi-axis scale labels and
        /// titles, and axis lines all take their colour from here.
        /// </summary>
        private readonly Color[] CHART_LINE_COLORS = new[]
        {
            Color.FromArgb(32, 192, 092),
            Color.FromArgb(237, 073, 073),
            Color.FromArgb(254, 212, 042),
            Color.FromArgb(028, 142, 215),
            Color.FromArgb(070, 130, 180),
            Color.FromArgb(186, 085, 211),
            Color.FromArgb(238, 130, 238),
            Color.FromArgb(222, 184, 135),
            Color.FromArgb(100, 149, 237),
            Color.FromArgb(255, 020, 147),
            Color.FromArgb(255, 000, 255),
            Color.FromArgb(188, 143, 143),
            Color.FromArgb(250, 240, 230),
            Color.FromArgb(000, 000, 128),
            Color.FromArgb(255, 140, 000),
            Color.FromArgb(255, 218, 185)
        };

        /// <summary>
        /// InitializeComponent has to run first, because the menu setup and the graph build both
        /// use the child controls it creates. GenerateGraphArea then shows the empty state with the
        /// placeholder label.
        /// </summary>
        public ParameterMonitoringControl()
        {
            InitializeComponent();
            InitLocalContextMenu();

            GenerateGraphArea();
        }
        /// <summary>
        /// Setting MonitoringItems to null disposes every current item, which unsubscribes them
        /// from their parameters before the control goes away.
        /// </summary>
        public void Dispose()
        {
            this.MonitoringItems = null;
            this._combinedContextMenu.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Rebuilds the whole pane from _monitoringItems: it clears the curves, axes and graph
        /// objects and adds them back with the current theme and axis mode, then calls
        /// UpdateChart(true). Each item keeps its LineItem across rebuilds, so the plotted history
        /// survives a change of theme or axis mode.
        /// </summary>
        private void GenerateGraphArea()
        {
            lock (this)
            {
                // Layout stays suspended while colours and visibility of several child controls
                // change. ResumeLayout is reached even when the try block fails, because the catch
                // does not rethrow.
                this.SuspendLayout();

                try
                {
                    GraphPane myPane = zedGraphControl.GraphPane;
                    
                    myPane.Margin.All = 1f;

                    // All text specs share Segoe UI 12 and the theme background fill, and the Near
                    // alignment also decides where the first scale label sits.
                    FontSpec XaxisFS = new FontSpec("Segoe UI", 12.0f, this.DarkModeTheme ? Color.FromArgb(0x88, 0x88, 0x88) : Color.Black, false, false, false)
                    {
                        Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255)),
                        Border = { IsVisible = false },
                        
                        StringAlignment = StringAlignment.Near, //also controls first label position inside axis scale area
                        
                        Angle = 0
                    };

                    // Starts from the X spec, only rotated, so left-axis scale labels match the X
                    // labels in font and colour.
                    FontSpec mainYaxisFS = new FontSpec(XaxisFS)
                    {
                        Angle = 90
                    };
                    FontSpec mainYAxisTitleFS = new FontSpec("Segoe UI", 12f, this.DarkModeTheme ? Color.FromArgb(0x92, 0x92, 0x92) : Color.Black, true, false, false)
                    {
                        Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255)),
                        IsAntiAlias = true,
                        Border = {IsVisible = false},
                        StringAlignment = StringAlignment.Near, //also controls first label position inside axis scale area
                        Angle = 180
                    };

                    FontSpec subYaxisFS = new FontSpec("Segoe UI", 12.0f, this.DarkModeTheme ? Color.FromArgb(0x88, 0x88, 0x88) : Color.Black, false, false, false)
                    {
                        Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255)),
                        Border = {IsVisible = false},
                        StringAlignment = StringAlignment.Near, //also controls first label position inside axis scale area
                        Angle = -90
                    };
                    FontSpec subYAxisTitleFS = new FontSpec("Segoe UI", 12f, this.DarkModeTheme ? Color.FromArgb(0x92, 0x92, 0x92) : Color.Black, true, false, false)
                    {
                        Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255)),
                        IsAntiAlias = true,
                        Border = { IsVisible = false },
                        StringAlignment = StringAlignment.Near, //also controls first label position inside axis scale area
                        Angle = 180
                    };

                    FontSpec legendFS = new FontSpec("Segoe UI", 12.0f, this.DarkModeTheme ? Color.FromArgb(0x88, 0x93, 0x9C) : Color.Black, false, false, false)
                    {
                        Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255)),
                        Border = { IsVisible = false },
                        StringAlignment = StringAlignment.Near, //also controls first label position inside axis scale area
                        Angle = 0
                    };


                    // The Y and Y2 lists are emptied, so AddYAxis and AddY2Axis below hand out
                    // indexes counted from zero.
                    myPane.CurveList.Clear();
                    myPane.YAxisList.Clear();
                    myPane.Y2AxisList.Clear();
                    this.zedGraphControl.GraphPane.GraphObjList.Clear();
                    myPane.Border.IsVisible = false;
                    myPane.IsFontsScaled = false;
                    myPane.Title.IsVisible = false;
                    myPane.Legend.IsVisible = false;

                    // Every background colour is chosen the same way, dark RGB(48,54,60) or white,
                    // so the chart, the group box and the placeholder label blend together.
                    this.zedGraphControl.BackColor = this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255);
                    this.zedGraphControl.IsShowHScrollBar = false;
                    this.zedGraphControl.IsShowVScrollBar = false;
                    this.zedGraphControl.IsAutoScrollRange = false;

                    this.grpMonitoringControl.BackColor = this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255);
                    this.grpMonitoringControl.ForeColor = this.DarkModeTheme ? Color.FromArgb(0x9C, 0x9C, 0x9C) : Color.Black;
                    this.grpMonitoringControl.BorderColor = Color.Empty;

                    this.labelDragNDrop.BackColor = this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255);
                    this.labelDragNDrop.ForeColor = this.DarkModeTheme ? Color.FromArgb(0x9C, 0x9C, 0x9C) : Color.Black;

                    myPane.Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255));
                    myPane.Chart.Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255));
                    myPane.Chart.Border.IsVisible = false;

                    this.lblObjectValue.BackColor = this.DarkModeTheme ? Color.FromArgb(0x2A, 0x30, 0x34) : Color.FromArgb(244, 244, 244);
                    this.lblObjectValue.ForeColor = this.DarkModeTheme ? Color.FromArgb(0xFF, 0xFF, 0xF3) : Color.Black;
                    this.lblObjectValue.BorderColor = Color.Empty;

                    myPane.Legend.Fill = new Fill(this.DarkModeTheme ? Color.FromArgb(48, 54, 60) : Color.FromArgb(255, 255, 255));
                    myPane.Legend.Position = LegendPos.BottomCenter;
                    myPane.Legend.Border.IsVisible = false;
                    myPane.Legend.FontSpec = legendFS;

                    // Each item is wrapped in its own try, so one failing item is logged and the
                    // remaining items are still drawn.
                    if (_monitoringItems != null)
                    {
                        for (int i = 0; i < _monitoringItems.Count; ++i) {
                            try {
                                var item = _monitoringItems[i];

                                // Newly added items pick up the locked state. LockYAxisScale reads
                                // the item's previous axis here, because _yAxis is only reassigned
                                // further down.
                                if (this._lockAllYAxis)
                                    item.LockYAxisScale(_lockAllYAxis);

                                // A curve is made only once per item. Later rebuilds add the same
                                // LineItem back, so its PointPairList and points are kept.
                                if (item._inputChartCurve == null)
                                    item._inputChartCurve = myPane.AddCurve(item.Settings.ValueName, null, Color.Black, SymbolType.Circle);
                                else
                                    myPane.CurveList.Add(item._inputChartCurve);

                                Color lineColor;
                                // A configured LineColor overrides the palette for the line and
                                // symbols only. Axis, tick and label colours below still come from
                                // the palette index.
                                if(item.Settings.LineColor != null) {
                                    lineColor = item.Settings.LineColor.ToColor();
                                    // Alpha 120 makes the line semi-transparent, while the symbol
                                    // fill below uses the opaque colour, so sample points stand
                                    // out from the line.
                                    item._inputChartCurve.Line.Color = Color.FromArgb(120, lineColor);
                                } else {
                                    lineColor = CHART_LINE_COLORS[i];
                                    item._inputChartCurve.Line.Color = Color.FromArgb(120, CHART_LINE_COLORS[i]);
                                }

                                item._inputChartCurve.Line.IsOptimizedDraw = true;
                                item._inputChartCurve.Line.IsAntiAlias = true;
                                item._inputChartCurve.Line.Width = 2f;

                                item._inputChartCurve.Symbol.Type = SymbolType.Circle;
                                item._inputChartCurve.Symbol.Size = 5f;
                                item._inputChartCurve.Symbol.IsAntiAlias = false;
                                item._inputChartCurve.Symbol.Border.IsVisible = false;
                                item._inputChartCurve.Symbol.Fill = new Fill(lineColor);

                                // isY2Axis is also read by the fixed-line code below to pick the
                                // matching coordinate frame.
                                bool isY2Axis = false;
                                if (MultiYAxisGraph)
                                {
                                    // Items alternate sides by index. With three items, indexes 0
                                    // and 2 get their own left axes and index 1 gets a right Y2
                                    // axis, each titled with that item's ValueUnit.
                                    if (i % 2 != 0) //Odd
                                    {
                                        isY2Axis = true;
                                        item._inputChartCurve.IsY2Axis = true;
                                        // AddY2Axis returns the index of the new axis in
                                        // Y2AxisList. The curve's YAxisIndex must point at it, or
                                        // the curve would be scaled against another axis.
                                        int y2AxisId = myPane.AddY2Axis(item.Settings.ValueUnit);

                                        item._inputChartCurve.YAxisIndex = y2AxisId; // Link y axis to curve line

                                        myPane.Y2AxisList[y2AxisId].IsVisible = true;
                                        myPane.Y2AxisList[y2AxisId].Title.IsVisible = true;
                                        item._yAxis = myPane.Y2AxisList[y2AxisId];

                                        // Clones are needed because each axis gets its own font
                                        // colour. Changing the shared spec would recolour every
                                        // axis.
                                        FontSpec scaleFS = subYaxisFS.Clone();
                                        scaleFS.FontColor = CHART_LINE_COLORS[i];
                                        item._yAxis.Scale.FontSpec = scaleFS;
                                        FontSpec titleFS = subYAxisTitleFS.Clone();
                                        titleFS.FontColor = CHART_LINE_COLORS[i];
                                        item._yAxis.Title.FontSpec = titleFS;
                                    }
                                    else {
                                        item._inputChartCurve.IsY2Axis = false;
                                        int yAxisId = myPane.AddYAxis(item.Settings.ValueUnit);
                                        item._inputChartCurve.YAxisIndex = yAxisId;

                                        myPane.YAxisList[yAxisId].IsVisible = true;
                                        myPane.YAxisList[yAxisId].Title.IsVisible = true;
                                        item._yAxis = myPane.YAxisList[yAxisId];

                                        FontSpec scaleFS = mainYaxisFS.Clone();
                                        scaleFS.FontColor = CHART_LINE_COLORS[i];
                                        item._yAxis.Scale.FontSpec = scaleFS;
                                        FontSpec titleFS = mainYAxisTitleFS.Clone();
                                        titleFS.FontColor = CHART_LINE_COLORS[i];
                                        item._yAxis.Title.FontSpec = titleFS;
                                    }
                                }
                                else {
                                    // Single-axis mode: the first item creates YAxisList[0],
                                    // titled with its own unit, and every later item shares it. So
                                    // the first item's unit labels the whole chart.
                                    if (myPane.YAxisList.Count <= 0)
                                        myPane.AddYAxis(item.Settings.ValueUnit);
                                    
                                    item._inputChartCurve.YAxisIndex = 0; // Link y axis to curve line
                                    item._inputChartCurve.IsY2Axis = false;

                                    myPane.YAxisList[0].IsVisible = true;
                                    myPane.YAxisList[0].Title.IsVisible = true;
                                    item._yAxis = myPane.YAxisList[0];

                                    // The shared specs are assigned without cloning, which is fine
                                    // because in this mode all items point at the same axis.
                                    item._yAxis.Scale.FontSpec = mainYaxisFS;
                                    item._yAxis.Title.FontSpec = mainYAxisTitleFS;
                                }

                                item._yAxis.Title.IsVisible = true;
                                // In multi-axis mode the axis line and ticks take the item's
                                // palette colour, so each scale can be matched to its curve.
                                // Otherwise neutral greys are used for the theme.
                                item._yAxis.Color = this.MultiYAxisGraph ? Color.FromArgb(120, CHART_LINE_COLORS[i]) : (DarkModeTheme ? Color.FromArgb(0x63, 0x67, 0x6C) : Color.FromArgb(0xCC, 0xCC, 0xCC));

                                item._yAxis.MajorGrid.DashOff = 0;
                                item._yAxis.MajorGrid.Color = this.DarkModeTheme ? Color.FromArgb(0x63, 0x67, 0x6C) : Color.FromArgb(0xCC, 0xCC, 0xCC);

                                item._yAxis.MinorGrid.DashOff = 0;
                                item._yAxis.MinorGrid.Color = this.DarkModeTheme ? Color.FromArgb(0x3B, 0x3F, 0x44) : Color.FromArgb(0xEA, 0xEA, 0xEA);
                                item._yAxis.MinorGrid.PenWidth = 1f;

                                item._yAxis.MajorTic.Color = this.MultiYAxisGraph ? Color.FromArgb(120, CHART_LINE_COLORS[i]) : (DarkModeTheme ? Color.FromArgb(0x63, 0x67, 0x6C) : Color.FromArgb(0xCC, 0xCC, 0xCC));
                                item._yAxis.MajorTic.PenWidth = 1f;
                                item._yAxis.MinorTic.Color = this.MultiYAxisGraph ? Color.FromArgb(120, CHART_LINE_COLORS[i]) : (DarkModeTheme ? Color.FromArgb(0x3B, 0x3F, 0x44) : Color.FromArgb(0xEA, 0xEA, 0xEA));
                                item._yAxis.MinorTic.PenWidth = 1f;

                                item._yAxis.IsVisible = true;
                                item._yAxis.Scale.IsVisible = true;
                                item._yAxis.Type = AxisType.Linear;

                                item._yAxis.MajorGrid.IsVisible = true;
                                item._yAxis.MinorTic.IsOpposite = false;
                                
                                item._yAxis.Scale.IsSkipLastLabel = true;
                                
                                item._inputChartCurve.IsVisible = true;

                                // Add fixed horizontal lines
                                if (item.Settings.FixedHorizontalLines != null && item.Settings.FixedHorizontalLines.Count > 0) {
                                    // Each configured level becomes a dashed line across the full
                                    // chart width, drawn behind the curves.
                                    foreach (var fixedHLine in item.Settings.FixedHorizontalLines) {
                                        // X runs from 0 to 1 as a fraction of the chart width, and
                                        // Y is the level in the item's own scale units, so the
                                        // line follows that axis when it rescales.
                                        var horiLine = new LineObj(0, fixedHLine.Level, 1, fixedHLine.Level);
                                        // The frame has to match the curve's axis side, or the
                                        // level would be read against the wrong scale.
                                        if (isY2Axis)
                                            horiLine.Location.CoordinateFrame = CoordType.XChartFractionY2Scale;
                                        else
                                            horiLine.Location.CoordinateFrame = CoordType.XChartFractionYScale;

                                        horiLine.IsClippedToChartRect = true;
                                        horiLine.Line.Style = DashStyle.Dash;
                                        horiLine.Line.Color = fixedHLine.Color.ToColor();
                                        horiLine.Line.IsAntiAlias = true;
                                        horiLine.Line.Width = 2.0f;
                                        // Lines are drawn behind the curves, so data points stay
                                        // visible where they cross a level.
                                        horiLine.ZOrder = ZOrder.E_BehindCurves;

                                        zedGraphControl.GraphPane.GraphObjList.Add(horiLine);
                                    }
                                }
                            } catch (Exception e) {
                                // Failures for a single item are only logged to the console. That
                                // item may then be left partly configured.
                                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + ":MI - " + e.Message);
                            }
                        }
                    }

                    // Empty state: the chart and value label are hidden, and the drag-and-drop
                    // hint shows only when dropping is allowed.
                    if (this._monitoringItems == null || this._monitoringItems.Count == 0)
                    {
                        this.grpMonitoringControl.Text = !string.IsNullOrWhiteSpace(_customChartTitle) ? this._customChartTitle : "";

                        this.labelDragNDrop.Visible = this.AllowDrop;
                        this.labelDragNDrop.BringToFront();

                        this.lblObjectValue.Visible = false;
                        this.zedGraphControl.Visible = false;
                    }
                    else
                    {
                        this.labelDragNDrop.Visible = false;
                        this.zedGraphControl.Visible = true;

                        // With one item, the legend is replaced by the large value label, and the
                        // title falls back to the item's ValueName when no custom title is set.
                        if (this._monitoringItems.Count == 1)
                        {
                            this.lblObjectValue.Visible = true;

                            myPane.Legend.IsVisible = false;
                            this.grpMonitoringControl.Text = !string.IsNullOrWhiteSpace(_customChartTitle)
                                                                 ? this._customChartTitle
                                                                 : _monitoringItems[0].Settings.ValueName;
                        }
                        else if (this._monitoringItems.Count > 1)
                        {
                            this.grpMonitoringControl.Text =
                                !string.IsNullOrWhiteSpace(_customChartTitle) ? this._customChartTitle : "";
                            this.lblObjectValue.Visible = false;

                            myPane.Legend.IsVisible = true;
                        }
                    }

                    // When no left axis exists, for example with no items, a hidden one is added
                    // so the pane always has a YAxis and Y2Axis to work with.
                    if (myPane.YAxis == null) {
                        myPane.AddYAxis(null);
                        myPane.YAxis.Title.IsVisible = false;
                        myPane.YAxis.IsVisible = false;
                    }
                    
                    if (myPane.Y2Axis == null) {
                        myPane.AddY2Axis(null);
                        myPane.Y2Axis.Title.IsVisible = false;
                        myPane.Y2Axis.IsVisible = false;
                    }

                    
                    //Title
                    myPane.XAxis.Title.IsVisible = false;
                    
                    myPane.XAxis.MajorGrid.IsVisible = true;
                    myPane.XAxis.MinorGrid.IsVisible = true;

                    myPane.XAxis.IsAxisSegmentVisible = false;

                    // The X scale uses XDate values (days as doubles). Auto-scaling is off because
                    // UpdateChart sets Min and Max to the rolling window on every refresh.
                    myPane.XAxis.Type = AxisType.Date;
                    myPane.XAxis.Scale.MaxAuto = false;
                    myPane.XAxis.Scale.MinAuto = false;
                    // XAxisLabelFormat is applied only here, so changing it takes effect at the
                    // next rebuild.
                    myPane.XAxis.Scale.Format = XAxisLabelFormat;

                    myPane.XAxis.Scale.IsSkipCrossLabel = true;
                    myPane.XAxis.Scale.IsPreventLabelOverlap = true;

                    myPane.XAxis.Scale.FontSpec = XaxisFS;

                    myPane.XAxis.Scale.IsVisible = this.XAxisLabelsEnable;

                    // Configure the gridlines
                    myPane.XAxis.MajorGrid.DashOff = 0;
                    myPane.XAxis.MajorGrid.Color = this.DarkModeTheme ? Color.FromArgb(0x63, 0x67, 0x6C) : Color.FromArgb(0xCC, 0xCC, 0xCC);
                    myPane.XAxis.MajorGrid.PenWidth = 1f;

                    myPane.XAxis.MinorGrid.DashOff = 0;
                    myPane.XAxis.MinorGrid.Color = this.DarkModeTheme ? Color.FromArgb(0x3B, 0x3F, 0x44) : Color.FromArgb(0xEA, 0xEA, 0xEA);
                    myPane.XAxis.MinorGrid.PenWidth = 1f;

                    myPane.XAxis.MajorTic.Color = this.DarkModeTheme ? Color.FromArgb(0x63, 0x67, 0x6C) : Color.FromArgb(0xCC, 0xCC, 0xCC);
                    myPane.XAxis.MajorTic.PenWidth = 1f;
                    myPane.XAxis.MinorTic.Color = this.DarkModeTheme ? Color.FromArgb(0x3B, 0x3F, 0x44) : Color.FromArgb(0xEA, 0xEA, 0xEA);
                    myPane.XAxis.MinorTic.PenWidth = 1f;
                    
                    // Update graph
                    this.UpdateChart(true);
                }
                catch (Exception e) {
                    Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + e.Message);
                }

                // Runs after the try/catch, so layout is resumed even when the rebuild failed.
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Clears the plotted points and queued values of each item. The list is used as the lock
        /// object here, unlike the lock(this) used elsewhere.
        /// </summary>
        public void ClearHistory()
        {
            lock (_monitoringItems)
                foreach (var item in _monitoringItems)
                {
                    item.ClearHistory();
                }
        }
        /// <summary>
        /// Fires every 120 ms, as set in InitializeComponent, and drives all data intake into the
        /// chart.
        /// </summary>
        private void tmrUpdateChart_Tick(object sender, EventArgs e)
        {
            UpdateChart(true);
        }

        /// <summary>
        /// Brings every curve up to date and redraws. It returns early when there are no items or
        /// updates are disabled. While updates are disabled, values keep collecting in each item's
        /// queue and are drained on the first update after re-enabling.
        /// </summary>
        private void UpdateChart(bool forceRedraw = false)
        {
            if(_monitoringItems == null || _monitoringItems.Count == 0 || DisableChartUpdate)
                return;

            // The chart work is passed as a MethodInvoker to GUIHelper.InvokeIfRequired with this
            // control, and the body then runs under lock(this).
            GUIHelper.InvokeIfRequired(this, new MethodInvoker(delegate
            {
                lock (this)
                {
                    try
                    {
                        // One timestamp is used for the whole pass, so trimming and the X range
                        // use the same window edges for every item.
                        DateTime time = DateTime.Now;
                        double timeVal = XDate.DateTimeToXLDate(time);
                        // With the default of 30 seconds and now at 12:00:30, the window starts at
                        // 12:00:00. Both edges are turned into XDate day values.
                        double timeWindowVal = XDate.DateTimeToXLDate(time.AddSeconds(-DisplayHistoryWindow));

                        foreach (var item in _monitoringItems) {
                            // The curves are created by AddCurve with a null point list, and the
                            // code here treats their Points as a PointPairList.
                            var pointPairList = item._inputChartCurve.Points as PointPairList;

                            //remove points outside time window
                            try {
                                // The list is in time order, so this counts leading points that
                                // fall before the window start. For X values 10, 11, 12 with a
                                // start of 11.5, the count stops at 2 and the first two points are
                                // removed in one RemoveRange. Null entries are counted and removed
                                // as well.
                                int arraySplitHere = 0;
                                for (int i = 0; i < pointPairList.Count; i++) {
                                    if (pointPairList[i] != null && !(pointPairList[i].X < timeWindowVal))
                                        break;
                                    arraySplitHere++;
                                }
                                if (arraySplitHere > 0)
                                    pointPairList.RemoveRange(0, arraySplitHere); //remove points below this.
                            } catch (Exception ex) {
                                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - ChartCleanupError: " + ex.Message);
                            }
                            
                            //Add new points
                            try {
                                // Drains everything queued since the last tick. The X value comes
                                // from each ValuePoint's own timestamp, not from the time of this
                                // pass.
                                while (item._newValuesQueue.Count > 0)
                                {
                                    var newV = item._newValuesQueue.Take();
                                    pointPairList.Add(XDate.DateTimeToXLDate(newV.valueTimestamp), newV.value);
                                }
                               
                            } catch (Exception ex) {
                                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - ChartAddDataError: " + ex.Message);
                            }
                            
                            // Y axis auto range
                            item._yAxis.Scale.MinAuto = item.Settings.YAxisAutoRange;
                            // The auto flags are applied again on every pass, so toggling
                            // YAxisAutoRange or locking takes effect on the next tick without a
                            // rebuild.
                            item._yAxis.Scale.MaxAuto = item.Settings.YAxisAutoRange;
                            item._yAxis.Scale.MagAuto = item.Settings.YAxisAutoRange;
                            if (!item.Settings.YAxisAutoRange)
                            {
                                // These are the values LockYAxisScale captured from the axis, or
                                // whatever the caller put in Settings.
                                item._yAxis.Scale.Min = item.Settings.YAxisScaleMin;
                                item._yAxis.Scale.Max = item.Settings.YAxisScaleMax;
                                item._yAxis.Scale.Exponent = item.Settings.YAxisScaleExponent;
                            }
                        }

                        // The X range always ends at now and spans DisplayHistoryWindow seconds,
                        // which makes the chart scroll even when no new data arrives.
                        zedGraphControl.GraphPane.XAxis.Scale.Min = timeWindowVal;
                        zedGraphControl.GraphPane.XAxis.Scale.Max = timeVal;

                        // AxisChange recalculates the auto-scaled Y ranges from the new points,
                        // and Invalidate then schedules the repaint.
                        zedGraphControl.AxisChange();

                        zedGraphControl.Invalidate();

                        // The value label is only in use in single-item mode, and
                        // GenerateGraphArea shows it only then.
                        if (_monitoringItems.Count == 1 && lblObjectValue.Visible)
                        {
                            lblObjectValue.Text = _monitoringItems[0].LastValueToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - ChartUpdateError: " + ex.Message);
                    }
                }
            }));
        }
        
        /// <summary>
        /// Appends one item and rebuilds the chart. The maximum check can throw, but failures
        /// during the rebuild or the change event are only logged.
        /// </summary>
        public void AddMonitoringItem(ParameterMonitoringItem item)
        {
            // The getter returns null until a list exists, so the list is created here before
            // Count is read below.
            if(MonitoringItems == null)
                _monitoringItems = new List<ParameterMonitoringItem>();

            // Checked before adding, so the 17th item is rejected and the palette index never goes
            // past 15.
            if (MonitoringItems.Count >= MAX_CURVES_PER_CHART)
                throw new Exception("Maximum " + MAX_CURVES_PER_CHART + " lines per graph");

            this._monitoringItems.Add(item);

            try {
                this.GenerateGraphArea();
                OnMonitoringItemsChanged();
            }
            catch (Exception ex)
            {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - ChartUpdateError: " + ex.Message);
            }
        }
        public void RemoveMonitoringItem(ParameterMonitoringItem item)
        {
            // Only an item that was actually in the list is disposed. The rebuild and the change
            // event still run when the item was not found.
            if (this._monitoringItems.Remove(item))
                item.Dispose();
            try
            {
                this.GenerateGraphArea();
                OnMonitoringItemsChanged();
            }
            catch (Exception ex)
            {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - ChartUpdateError: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes chart mouse moves on to this control's MouseMove, so the host sees them as if
        /// they came from the user control. Returning true tells ZedGraph the event is handled.
        /// </summary>
        private bool zedGraphControl_MouseMoveEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            OnMouseMove(e);

            return true;
        }

        private void txtObjectValue_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        /// <summary>
        /// Returning false here, and in the MouseUp handler, lets ZedGraph carry on with its own
        /// handling after the event has been passed on to this control.
        /// </summary>
        private bool zedGraphControl_MouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            OnMouseDown(e);

            return false;
        }
        private bool zedGraphControl_MouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            OnMouseUp(e);

            return false;
        }

        private void txtObjectValue_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        private void txtObjectValue_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// Shared by the group box, the placeholder label and the chart. Only drag data offering
        /// the "ParameterMonitoringItem" format is accepted.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("ParameterMonitoringItem")) return;

            // The payload is read through the first format the data object lists, not by name. So
            // if that format is not the item type, the cast gives null and the drop is ignored.
            var item = e.Data.GetData(e.Data.GetFormats()[0]) as ParameterMonitoringItem;
            if (item == null) return;

            try
            {
                this.AddMonitoringItem(item);
            }
            catch(Exception ex)
            {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
                // Errors such as the 16-curve limit are shown to the user in a dialog, with Dutch
                // text.
                MessageBox.Show("Toevoegen niet gelukt " + item.Settings.ValueName + ": " + ex.Message, "Fout bij het toevoegen van parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            base.OnDragDrop(e);
        }

        /// <summary>
        /// Move is offered only for data with the "ParameterMonitoringItem" format, which matches
        /// the check in OnDragDrop. Everything else shows the no-drop cursor.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("ParameterMonitoringItem"))
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }

            base.OnDragEnter(e);
        }

        private void OnDragLeave(object sender, EventArgs e)
        {
            base.OnDragLeave(e);
        }

        #region Context menu
        /// <summary>
        /// The internal menu is built once in InitLocalContextMenu. The external menu is whatever
        /// the host assigns through ContextMenuStrip.
        /// </summary>
        private bool _enableContextMenu = false;
        private ContextMenuStrip _externalContextMenu, _internalContextMenu;

        private ToolStripMenuItem _menuItemRemoveCurve, _menuItemClearHistory;
        private ToolStripLabel _menuItemSetHistoryWindowLabel;
        private ToolStripComboBox _menuItemSetHistoryWindow;
        private ToolStripMenuItem _menuItemLockAllYAxis;
        private ToolStripMenuItem _menuItemMultiAxis;
        private ToolStripMenuItem _menuItemPauseUpdate;

        /// <summary>
        /// Adds the built-in menu to the combined menu or removes it, then re-attaches the combined
        /// menu to the child controls.
        /// </summary>
        public bool EnableBuildinContextMenu
        {
            get => _enableContextMenu;
            set
            {
                lock (this)
                {
                    _enableContextMenu = value;
                    if (_enableContextMenu)
                    {
                        _combinedContextMenu.AddContextMenu(_internalContextMenu, true, int.MaxValue);
                    }
                    else
                    {
                        _combinedContextMenu.RemoveContextMenu(_internalContextMenu);
                    }
                    UpdateContextMenuReferences();
                }
            }
        }
        /// <summary>
        /// Overridden so a host menu is merged into the combined menu instead of replacing it. The
        /// getter returns only the host's menu, never the combined one.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get => _externalContextMenu;
            set
            {
                // The old host menu is taken out of the combiner first, so swapping menus does not
                // leave stale entries behind.
                if (_externalContextMenu != null) _combinedContextMenu.RemoveContextMenu(_externalContextMenu);

                _externalContextMenu = value;

                if (_externalContextMenu != null) _combinedContextMenu.AddContextMenu(_externalContextMenu, true, int.MaxValue);

                UpdateContextMenuReferences();
            }
        }
        /// <summary>
        /// Builds the built-in menu items and their handlers. The Remove curve submenu is left
        /// empty here and filled each time the menu opens.
        /// </summary>
        private void InitLocalContextMenu()
        {
            try
            {
                // Each setup block has an empty catch, so a failure while styling or building the
                // menu does not stop the constructor.
                _combinedContextMenu.RenderMode = ToolStripRenderMode.System;
                _combinedContextMenu.BackColor = Color.White;
            }
            catch { }

            try
            {
                _internalContextMenu = new ContextMenuStrip();
                _internalContextMenu.Opening += _localContextMenu_Opening;
                _internalContextMenu.RenderMode = ToolStripRenderMode.System;
                _internalContextMenu.BackColor = Color.White;

                _menuItemRemoveCurve = new ToolStripMenuItem("Remove curve", Resources.remove);
                _internalContextMenu.Items.Add(_menuItemRemoveCurve);

                _menuItemClearHistory = new ToolStripMenuItem("Clear display history");
                _menuItemClearHistory.Click += _menuItemClearHistory_Click;
                _menuItemClearHistory.Image = Resources.delete;
                _internalContextMenu.Items.Add(_menuItemClearHistory);

                _menuItemSetHistoryWindowLabel = new ToolStripLabel();
                _menuItemSetHistoryWindowLabel.Image = Resources.history;
                _menuItemSetHistoryWindowLabel.Size = new Size(181, 22);
                _menuItemSetHistoryWindowLabel.Text = "Display history:";
                _menuItemSetHistoryWindow = new ToolStripComboBox();
                // The preset texts are parsed by TimeHelper.ParseRelativeTimeString when the
                // selection changes. Typed text is applied when Enter is pressed.
                _menuItemSetHistoryWindow.Items.AddRange(new object[] {
                                            "30 Seconds",
                                            "60 Seconds",
                                            "5 Minutes",
                                            "10 Minutes",
                                            "30 Minutes",
                                            "1 Hour",
                                            "2 Hours"});
                _menuItemSetHistoryWindow.Text = "30 Seconds";
                _menuItemSetHistoryWindow.Size = new Size(121, 23);
                _menuItemSetHistoryWindow.SelectedIndexChanged += _menuItemSetHistoryWindow_SelectedIndexChanged;
                _menuItemSetHistoryWindow.KeyPress += _menuItemSetHistoryWindow_KeyPress;
                _internalContextMenu.Items.Add(_menuItemSetHistoryWindow);

                _internalContextMenu.Items.Add("-");

                _menuItemMultiAxis = new ToolStripMenuItem("Display multi Y-axis");
                _menuItemMultiAxis.Click += _menuItemMultiAxis_Click;
                _internalContextMenu.Items.Add(_menuItemMultiAxis);

                _menuItemLockAllYAxis = new ToolStripMenuItem("Lock all Y-axis scale");
                _menuItemLockAllYAxis.Click += _menuItemLockYAxis_Click;
                _internalContextMenu.Items.Add(_menuItemLockAllYAxis);

                _menuItemPauseUpdate = new ToolStripMenuItem("Pause update");
                _menuItemPauseUpdate.Click += _menuItemPauseUpdate_Click;
                _internalContextMenu.Items.Add(_menuItemPauseUpdate);

                // Runs while _enableContextMenu is still false and there is no host menu, so the
                // child controls start without a menu and the menu button stays hidden.
                UpdateContextMenuReferences();
                
            }
            catch
            {
            }
        }
        /// <summary>
        /// Attaches the combined menu to the group box, value label and chart whenever at least one
        /// source menu exists. The small menu button is shown under the same condition.
        /// </summary>
        private void UpdateContextMenuReferences()
        {
            this.grpMonitoringControl.ContextMenuStrip = (_enableContextMenu || (_externalContextMenu != null)) ? 
                _combinedContextMenu : null;

            this.lblObjectValue.ContextMenuStrip = (_enableContextMenu || (_externalContextMenu != null)) ?
                _combinedContextMenu : null;

            this.zedGraphControl.ContextMenuStrip = (_enableContextMenu || (_externalContextMenu != null)) ?
                _combinedContextMenu : null;

            this.lblShowChartContextMenu.Visible = (_enableContextMenu || (_externalContextMenu != null));
            
        }

        /// <summary>
        /// Returns the internal menu even when EnableBuildinContextMenu is false, so hosts can
        /// reuse or change its items.
        /// </summary>
        public ContextMenuStrip GetBuildinContextMenu()
        {
            return _internalContextMenu;
        }

        /// <summary>
        /// Brings the check marks and the history text in line with the current properties each
        /// time the menu opens, because they can also be changed in code.
        /// </summary>
        private void _localContextMenu_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                lock (this) {
                    _menuItemMultiAxis.Checked = this.MultiYAxisGraph;
                    _menuItemLockAllYAxis.Checked = this.LockAllYAxis;
                    _menuItemPauseUpdate.Checked = this.DisableChartUpdate;

                    try
                    {
                        // Shows the current window as a duration string, for example 30 seconds as
                        // a readable duration. On failure the box turns red and the error is
                        // logged.
                        _menuItemSetHistoryWindow.Text = Generic.Helper.TimeHelper.TimespanToDurationString(TimeSpan.FromSeconds((int)this.DisplayHistoryWindow), false);
                        _menuItemSetHistoryWindow.BackColor = Color.White;
                    }
                    catch (Exception ex)
                    {
                        _menuItemSetHistoryWindow.BackColor = Color.Red;
                        Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
                    }

                    // The submenu is rebuilt on every opening, so it lists exactly the current
                    // items. Each entry keeps its item in Tag for removeCurveMenuItem_Click.
                    _menuItemRemoveCurve.DropDownItems.Clear();
                    _menuItemRemoveCurve.DropDown.BackColor = Color.White;
                    _menuItemRemoveCurve.DropDown.RenderMode = ToolStripRenderMode.System;

                    var removeAllMenuItem = new ToolStripMenuItem("All curves");
                    removeAllMenuItem.Font = new Font("Segoe UI Semibold", 9.75f, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                    removeAllMenuItem.Click += removeAllCurvesMenuItem_Click;
                    _menuItemRemoveCurve.DropDownItems.Add(removeAllMenuItem);

                    _menuItemRemoveCurve.DropDownItems.Add("-");
                    // MonitoringItems is null when nothing is plotted, and the outer catch then
                    // ends the rebuild after the "All curves" entry and the separator.
                    foreach (var item in this.MonitoringItems)
                    {
                        var subMenuItem = new ToolStripMenuItem(item.Settings.ValueName);
                        subMenuItem.Tag = item;
                        subMenuItem.Click += removeCurveMenuItem_Click;

                        _menuItemRemoveCurve.DropDownItems.Add(subMenuItem);
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Toggles the freeze flag. UpdateChart checks it at the start of every tick.
        /// </summary>
        private void _menuItemPauseUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                this.DisableChartUpdate = !this.DisableChartUpdate;
            }
            catch (Exception ex) {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }

        private void _menuItemClearHistory_Click(object sender, EventArgs e)
        {
            try
            {
                ClearHistory();
            }
            catch (Exception ex) {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }

        /// <summary>
        /// The small label acts as a menu button and opens the combined menu at the click position.
        /// </summary>
        private void lblShowChartContextMenu_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                _combinedContextMenu.Show(lblShowChartContextMenu, new Point(e.X, e.Y));
            }
            catch (Exception ex) {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }

        /// <summary>
        /// Parses the combo text into a TimeSpan and stores whole seconds. A red background shows
        /// text that could not be parsed, and the previous window stays in effect.
        /// </summary>
        private void _menuItemSetHistoryWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // For example, "5 Minutes" should parse to 300 seconds, and the next tick then
                // trims and scales to a 300-second window.
                TimeSpan timHour = Generic.Helper.TimeHelper.ParseRelativeTimeString(_menuItemSetHistoryWindow.Text);
                this.DisplayHistoryWindow = (uint)timHour.TotalSeconds;
                _menuItemSetHistoryWindow.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                _menuItemSetHistoryWindow.BackColor = Color.Red;
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }
        /// <summary>
        /// Char 13 is Enter. It applies free-typed text through the same handler, which ignores its
        /// EventArgs.
        /// </summary>
        private void _menuItemSetHistoryWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                this._menuItemSetHistoryWindow_SelectedIndexChanged(sender, null);
            }
        }

        /// <summary>
        /// The Checked state was synced to LockAllYAxis when the menu opened, so negating it
        /// toggles the lock.
        /// </summary>
        private void _menuItemLockYAxis_Click(object sender, EventArgs e)
        {
            try
            {
                this.LockAllYAxis = !_menuItemLockAllYAxis.Checked;
            }
            catch (Exception ex) {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }

        /// <summary>
        /// Toggling the property rebuilds the pane with alternating left and right axes, or back to
        /// one shared axis.
        /// </summary>
        private void _menuItemMultiAxis_Click(object sender, EventArgs e)
        {
            try
            {
                this.MultiYAxisGraph = !this.MultiYAxisGraph;
            }
            catch (Exception ex) {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }

        /// <summary>
        /// Setting null disposes every item and returns the control to its drag-and-drop
        /// placeholder state.
        /// </summary>
        private void removeAllCurvesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.MonitoringItems = null;
            }
            catch (Exception ex) {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }

        /// <summary>
        /// The item comes from the Tag set when the menu opened. Removal errors are logged and also
        /// shown to the user in a dialog.
        /// </summary>
        private void removeCurveMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var menuItem = sender as ToolStripMenuItem;
                if (menuItem == null) return;

                try
                {
                    this.RemoveMonitoringItem((ParameterMonitoringItem)menuItem.Tag);
                }
                catch(Exception ex)
                {
                    Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
                    MessageBox.Show("Verwijderen niet gelukt " + menuItem.Text + ": " + ex.Message, "Fout verwijderen parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (Exception ex) {
                Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }

        #endregion

        #region Component designer

        /// <summary>
        /// When disposing, clearing MonitoringItems unsubscribes and disposes each item before the
        /// combined menu and the designer components, including the timer, are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_monitoringItems != null)
                    this.MonitoringItems = null;
                this._combinedContextMenu.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls. The update timer is enabled at 120 ms, drag events are wired
        /// on the group box, placeholder label and chart, and every built-in ZedGraph zoom, pan,
        /// edit and context-menu interaction is turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParameterMonitoringControl));
            this.tmrUpdateChart = new Timer(this.components);
            this.grpMonitoringControl = new ModernGroupBox();
            this.labelDragNDrop = new Label();
            this.zedGraphControl = new ZedGraphControl();
            this.lblObjectValue = new ModernLabel();
            this.lblShowChartContextMenu = new Label();
            this.grpMonitoringControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrUpdateChart
            // 
            this.tmrUpdateChart.Enabled = true;
            this.tmrUpdateChart.Interval = 120;
            this.tmrUpdateChart.Tick += new EventHandler(this.tmrUpdateChart_Tick);
            // 
            // grpMonitoringControl
            // 
            this.grpMonitoringControl.AutoIndent = false;
            this.grpMonitoringControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.grpMonitoringControl.BorderColor = Color.LightGray;
            this.grpMonitoringControl.Controls.Add(this.labelDragNDrop);
            this.grpMonitoringControl.Controls.Add(this.zedGraphControl);
            this.grpMonitoringControl.Controls.Add(this.lblObjectValue);
            this.grpMonitoringControl.Controls.Add(this.lblShowChartContextMenu);
            this.grpMonitoringControl.Dock = DockStyle.Fill;
            this.grpMonitoringControl.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.grpMonitoringControl.Location = new Point(0, 0);
            this.grpMonitoringControl.Name = "grpMonitoringControl";
            this.grpMonitoringControl.Padding = new Padding(1);
            this.grpMonitoringControl.Size = new Size(567, 347);
            this.grpMonitoringControl.TabIndex = 15;
            this.grpMonitoringControl.Text = "ValueName";
            this.grpMonitoringControl.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.grpMonitoringControl.DragEnter += new DragEventHandler(this.OnDragEnter);
            this.grpMonitoringControl.DragLeave += new EventHandler(this.OnDragLeave);
            // 
            // labelDragNDrop
            // 
            this.labelDragNDrop.BackColor = Color.Transparent;
            this.labelDragNDrop.Dock = DockStyle.Fill;
            this.labelDragNDrop.Font = new Font("Segoe UI", 12f, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.labelDragNDrop.Location = new Point(1, 25);
            this.labelDragNDrop.Name = "labelDragNDrop";
            this.labelDragNDrop.Size = new Size(565, 298);
            this.labelDragNDrop.TabIndex = 15;
            this.labelDragNDrop.Text = "Drag && Drop a Parameter\r\nto this panel to display a chart";
            this.labelDragNDrop.TextAlign = ContentAlignment.MiddleCenter;
            this.labelDragNDrop.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.labelDragNDrop.DragEnter += new DragEventHandler(this.OnDragEnter);
            this.labelDragNDrop.DragLeave += new EventHandler(this.OnDragLeave);
            // 
            // zedGraphControl
            // 
            this.zedGraphControl.Dock = DockStyle.Fill;
            this.zedGraphControl.EditButtons = MouseButtons.None;
            this.zedGraphControl.EditModifierKeys = Keys.None;
            this.zedGraphControl.IsAutoScrollRange = true;
            this.zedGraphControl.IsEnableHPan = false;
            this.zedGraphControl.IsEnableHZoom = false;
            this.zedGraphControl.IsEnableVPan = false;
            this.zedGraphControl.IsEnableVZoom = false;
            this.zedGraphControl.IsEnableWheelZoom = false;
            this.zedGraphControl.IsPrintFillPage = false;
            this.zedGraphControl.IsPrintKeepAspectRatio = false;
            this.zedGraphControl.IsPrintScaleAll = false;
            this.zedGraphControl.IsShowContextMenu = false;
            this.zedGraphControl.IsShowCopyMessage = false;
            this.zedGraphControl.LinkButtons = MouseButtons.None;
            this.zedGraphControl.Location = new Point(1, 25);
            this.zedGraphControl.Name = "zedGraphControl";
            this.zedGraphControl.PanButtons = MouseButtons.None;
            this.zedGraphControl.PanButtons2 = MouseButtons.None;
            this.zedGraphControl.ScrollGrace = 0D;
            this.zedGraphControl.ScrollMaxX = 0D;
            this.zedGraphControl.ScrollMaxY = 0D;
            this.zedGraphControl.ScrollMaxY2 = 0D;
            this.zedGraphControl.ScrollMinX = 0D;
            this.zedGraphControl.ScrollMinY = 0D;
            this.zedGraphControl.ScrollMinY2 = 0D;
            this.zedGraphControl.Size = new Size(565, 298);
            this.zedGraphControl.TabIndex = 14;
            this.zedGraphControl.UseExtendedPrintDialog = true;
            this.zedGraphControl.ZoomButtons = MouseButtons.None;
            this.zedGraphControl.MouseDownEvent += new ZedGraphControl.ZedMouseEventHandler(this.zedGraphControl_MouseDownEvent);
            this.zedGraphControl.MouseUpEvent += new ZedGraphControl.ZedMouseEventHandler(this.zedGraphControl_MouseUpEvent);
            this.zedGraphControl.MouseMoveEvent += new ZedGraphControl.ZedMouseEventHandler(this.zedGraphControl_MouseMoveEvent);
            this.zedGraphControl.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.zedGraphControl.DragEnter += new DragEventHandler(this.OnDragEnter);
            this.zedGraphControl.DragLeave += new EventHandler(this.OnDragLeave);
            // 
            // lblObjectValue
            // 
            this.lblObjectValue.BackColor = Color.WhiteSmoke;
            this.lblObjectValue.BorderColor = Color.Transparent;
            this.lblObjectValue.Dock = DockStyle.Bottom;
            this.lblObjectValue.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblObjectValue.ForeColor = Color.Black;
            this.lblObjectValue.Location = new Point(1, 323);
            this.lblObjectValue.Margin = new Padding(5);
            this.lblObjectValue.Name = "lblObjectValue";
            this.lblObjectValue.Size = new Size(565, 23);
            this.lblObjectValue.TabIndex = 11;
            this.lblObjectValue.Text = "0,000";
            this.lblObjectValue.TextAlign = ContentAlignment.MiddleCenter;
            this.lblObjectValue.MouseDown += new MouseEventHandler(this.txtObjectValue_MouseDown);
            this.lblObjectValue.MouseMove += new MouseEventHandler(this.txtObjectValue_MouseMove);
            this.lblObjectValue.MouseUp += new MouseEventHandler(this.txtObjectValue_MouseUp);
            // 
            // lblShowChartContextMenu
            // 
            this.lblShowChartContextMenu.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblShowChartContextMenu.BackColor = Color.Transparent;
            this.lblShowChartContextMenu.Font = new Font("Segoe UI", 12f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblShowChartContextMenu.Image = ((Image)(resources.GetObject("lblShowChartContextMenu.Image")));
            this.lblShowChartContextMenu.Location = new Point(547, 2);
            this.lblShowChartContextMenu.Name = "lblShowChartContextMenu";
            this.lblShowChartContextMenu.Size = new Size(18, 21);
            this.lblShowChartContextMenu.TabIndex = 17;
            this.lblShowChartContextMenu.MouseClick += new MouseEventHandler(this.lblShowChartContextMenu_MouseClick);
            // 
            // ParameterMonitoringControl
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.grpMonitoringControl);
            this.DoubleBuffered = true;
            this.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ParameterMonitoringControl";
            this.Size = new Size(567, 347);
            this.grpMonitoringControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Parameter monitoring item model

        /// <summary>
        /// Links one Parameter to one chart curve. Values arrive through the parameter's event and
        /// wait in _newValuesQueue until the control's UI-side update drains them into
        /// _inputChartCurve.
        /// </summary>
        public class ParameterMonitoringItem
        {
            /// <summary>
            /// When set, it replaces the default "value unit" text in the single-item value label.
            /// It is not used when EnumFlagFilter is set.
            /// </summary>
            [Description("To string conversion override")]
            [Category("Events")]
            public Func<object, string> ToStringCall;

            [Description("To double conversion override")]
            [Category("Events")]
            public Func<object, double> ToDoubleCall;
            /// <summary>
            /// One queued sample: the plotted double value and the time it was received.
            /// </summary>
            public class ValuePoint
            {
                public double value;
                public DateTime valueTimestamp;

                public ValuePoint(double value)
                {
                    this.value = value;
                    // The timestamp is taken when the event is handled, not supplied by the
                    // parameter, so the X position reflects when the value arrived.
                    this.valueTimestamp = DateTime.Now;
                }
            }

            internal Parameter _parameter;
            public ParameterMonitoringItemConfig Settings { get; set; }

            /// <summary>
            /// Set and reused by GenerateGraphArea, and null until the item has been placed in a
            /// chart once.
            /// </summary>
            internal LineItem _inputChartCurve;
            /// <summary>
            /// Filled from the parameter event and drained by the control on the UI side, so adding
            /// and taking can happen on different threads.
            /// </summary>
            internal BlockingCollection<ValuePoint> _newValuesQueue;
            internal Axis _yAxis;
            /// <summary>
            /// The raw, unconverted value, kept only for the text label.
            /// </summary>
            internal object _lastValue;

            /// <summary>
            /// A null settings object is replaced by defaults, which means auto-range on and no
            /// name or unit. A null parameter throws after the queue has been created.
            /// </summary>
            public ParameterMonitoringItem(Parameter parameter, ParameterMonitoringItemConfig settings = null)
            {
                this._parameter = parameter;

                if(settings == null)
                    this.Settings = new ParameterMonitoringItemConfig();
                else
                    this.Settings = settings;

                // The queue has to exist before subscribing, because an event could fire as soon
                // as the handler is attached.
                _newValuesQueue = new BlockingCollection<ValuePoint>();

                if (_parameter == null)
                    throw new Exception("Invalid parameter reference");
                _parameter.NewValueEvent += Parameter_NewValueEvent;
            }
            /// <summary>
            /// Unsubscribes before disposing the queue, so the event handler does not add to a
            /// disposed collection.
            /// </summary>
            public void Dispose()
            {
                _parameter.NewValueEvent -= Parameter_NewValueEvent;
                _newValuesQueue.Dispose();
            }

            public Parameter.ParameterStatus GetParameterStatus()
            {
                return _parameter.Status;
            }
            /// <summary>
            /// Clears both the plotted points and any values not yet drawn, so old samples do not
            /// come back on the next tick.
            /// </summary>
            public void ClearHistory()
            {
                lock (this)
                {
                    this._inputChartCurve.Clear();
                    while (_newValuesQueue.Count > 0) _newValuesQueue.Take();
                }
            }

            /// <summary>
            /// Returns an empty string until a first non-null value has been received.
            /// </summary>
            internal string LastValueToString()
            {
                if (_lastValue != null)
                {
                    if (Settings.EnumFlagFilter == null)
                    {
                        if (ToStringCall != null)
                            return ToStringCall(_lastValue);

                        // For example, a last value of 21.5 with unit "°C" gives "21.5 °C", with
                        // the number formatted by the current culture.
                        return _lastValue.ToString() + " " + Settings.ValueUnit;
                    }
                    else
                        return Parameter.HasFlag(Settings.EnumFlagFilter, Convert.ToUInt32(_lastValue)).ToString();
                }
                return "";
            }

            /// <summary>
            /// Locking freezes the axis at whatever range it shows now. Unlocking goes back to
            /// auto-scaling. UpdateChart applies these Settings to the axis on every tick.
            /// </summary>
            internal void LockYAxisScale(bool lockAxis)
            {
                lock (this)
                {
                    if (lockAxis)
                    {     
                        if (this._yAxis != null)
                        {
                            // Only done when the item already has an axis. Otherwise the stored
                            // range is kept as it is, and only auto-range is switched off.
                            Settings.YAxisScaleMin = this._yAxis.Scale.Min;
                            Settings.YAxisScaleMax = this._yAxis.Scale.Max;
                            Settings.YAxisScaleExponent = this._yAxis.Scale.Exponent;
                        }
                        Settings.YAxisAutoRange = false;
                    }
                    else {
                        // The stored range is zeroed, so a later lock captures a fresh range
                        // instead of reusing the old one.
                        Settings.YAxisAutoRange = true;

                        Settings.YAxisScaleMin = 0;
                        Settings.YAxisScaleMax = 0;
                        Settings.YAxisScaleExponent = 0;
                    }
                }
            }
            /// <summary>
            /// Runs on whatever thread raises the parameter event, so it only queues data and
            /// leaves all chart work to UpdateChart.
            /// </summary>
            private void Parameter_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
            {
                try
                {
                    // Null values are skipped completely: nothing is plotted and the last value is
                    // not changed.
                    if (e.newValue != null)
                    {
                        if (Settings.EnumFlagFilter == null)
                            _newValuesQueue.Add(new ValuePoint((ToDoubleCall == null) ? Convert.ToDouble(e.newValue) : ToDoubleCall(e.newValue)));
                        else {
                            // With a flag filter, the curve shows 1 or 0 from sender.HasFlag for
                            // that filter, producing a step-like on/off trace.
                            _newValuesQueue.Add(new ValuePoint(sender.HasFlag(Settings.EnumFlagFilter) ? 1 : 0));
                        }
                        // Set only after the value was queued, so a value that fails to convert
                        // changes neither the curve nor the label.
                        _lastValue = e.newValue;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(this.GetType().Name + " - " + MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Holds per-item display settings: name, unit, colour, flag filter, fixed reference lines
        /// and the Y scale, which LockYAxisScale writes back into.
        /// </summary>
        [Serializable]
        public class ParameterMonitoringItemConfig
        {
            /// <summary>
            /// A reference level in the item's Y units, drawn as a dashed line in its own colour.
            /// </summary>
            public class FixedLine
            {
                public double Level { get; set; }
                public RGBAColor Color { get; set; }
            }
            
            public List<FixedLine> FixedHorizontalLines { get; set; }
            /// <summary>
            /// True lets ZedGraph scale the axis from the data. False makes UpdateChart apply
            /// YAxisScaleMin, YAxisScaleMax and YAxisScaleExponent.
            /// </summary>
            public bool YAxisAutoRange { get; set; } = true;

            public string ValueName { get; set; }
            public string ValueUnit { get; set; }
            public RGBAColor LineColor { get; set; }
            /// <summary>
            /// When set, plotted values become 0 or 1 and the value label shows the flag test
            /// result instead of the number.
            /// </summary>
            public Enum EnumFlagFilter { get; set; }

            /// <summary>
            /// Used only while YAxisAutoRange is false.
            /// </summary>
            public double YAxisScaleMin { get; set; }
            public double YAxisScaleMax { get; set; }
            public double YAxisScaleExponent { get; set; }
            
            public ParameterMonitoringItemConfig() {}
            /// <summary>
            /// Passes null for the line colour and the flag filter, so the palette colour and plain
            /// numeric plotting are used.
            /// </summary>
            public ParameterMonitoringItemConfig(string valueName, string valueUnit = null) : this(valueName, valueUnit, null, null)
            {
                
            }
            public ParameterMonitoringItemConfig(string valueName, string valueUnit, Enum enumFlagFilter = null) : this(valueName, valueUnit, null, enumFlagFilter)
            {

            }
            /// <summary>
            /// All shorter constructors end here. Each null argument means palette colour, no unit
            /// or no flag filter.
            /// </summary>
            public ParameterMonitoringItemConfig(string valueName, string valueUnit, RGBAColor lineColor = null, Enum enumFlagFilter = null)
            {
                this.ValueName = valueName;
                this.ValueUnit = valueUnit;
                this.EnumFlagFilter = enumFlagFilter;
                this.LineColor = lineColor;
            }
        }
        #endregion

        
    }
}
