/*
 * Draws point markers for every enabled series of a chart layer from screen positions computed
 * beforehand. A caller sizes storage with AllocatePoints, fills it through SetPoint, then calls
 * Render, which places the drawing plane at the layer's depth and pairs the n-th enabled series
 * with the n-th row of positions. ClearPoints drops the storage afterwards. When the X axis is a
 * point axis, each row is offset by its scroll position, so entry 0 belongs to the first visible
 * point.
 */
namespace Buffers {
    /// <summary>
    /// Base marker strategy
    /// </summary>
    internal class MarkerRenderer {
        #region Private
        /// <summary>
        /// One row per enabled series and one entry per visible point. It is null until
        /// AllocatePoints runs and again after ClearPoints, so Render has to be called between the
        /// two.
        /// </summary>
        protected System.Drawing.PointF[][] seriesPoints = null;
        private readonly ChartCore.ChartLayer layer = null;
        private float zDepth = 0;
        private int zScale = 0;
        #endregion
        #region Construction
        /// <summary>
        /// Initializes strategy
        /// </summary>
        /// <param name="layer">Graph layer</param>
        /// <param name="zDepth">Relative Z-axis depth</param>
        /// <param name="zScale">Relative Z-axis scale</param>
        public MarkerRenderer(ChartCore.ChartLayer layer, float zDepth, int zScale) {
            this.layer = layer;
            this.zDepth = zDepth;
            this.zScale = zScale;
        }
        #endregion
        #region Virtual Methods
        /// <summary>Preprocesses state</summary>
        public void AllocatePoints(int seriesCount, int pointCount) {
            // Entries start as PointF.Empty, and DrawSeriesMarkers skips those, so a point that
            // SetPoint never filled draws no marker.
            seriesPoints = new System.Drawing.PointF[seriesCount][];
            for (int i = 0; i < seriesCount; i++)
                seriesPoints[i] = new System.Drawing.PointF[pointCount];
        }
        /// <summary>
        /// Order matters here. DrawAllSeries indexes rows by position in this list, so a disabled
        /// series moves every later series up one row. For example, with series A, B (disabled) and
        /// C, row 1 holds C.
        /// </summary>
        public virtual System.Collections.IEnumerable GetFilteredSeriesColl() {
            System.Collections.ArrayList coll = new System.Collections.ArrayList();

            foreach (ChartCore.ChartSeries sv in layer.SeriesCollection) {
                if (sv.IsEnabled)
                    coll.Add(sv);
            }

            return coll;
        }
        /// <summary>Clears processed state</summary>
        public void ClearPoints() {
            seriesPoints = null;
        }
        /// <summary>Computes marker poisiton in model space</summary>
        /// <param name="seriesNo">Series number</param>
        /// <param name="pointNo">Point number</param>
        /// <param name="pos">Position</param>
        public void SetPoint(int seriesNo, int pointNo, System.Drawing.PointF pos) {
            seriesPoints[seriesNo][pointNo] = pos;
        }
        /// <summary>Draws all markers</summary>
        protected void DrawAllSeries(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device) {
            int i = 0;
           
            foreach(ChartCore.ChartSeries sv in GetFilteredSeriesColl()){
                DrawSeriesMarkers(device, sv, seriesPoints[i++]);
            }
        }
        /// <summary>Draws markers for the single series</summary>
        /// <param name="device">Destination rendering device</param>
        /// <param name="sv">Series to draw</param>
        /// <param name="markerPoints">Point positions</param>
        protected void DrawSeriesMarkers(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device, ChartCore.ChartSeries sv, System.Drawing.PointF[] markerPoints) {
            // Example: the point axis is scrolled to 3, the series has 10 points and rows hold 5
            // entries. Then first = 3 and last = min(5, 10 - 3) = 5, so entries 0..4 draw points
            // 3..7. A negative scroll is clamped to 0 by the next line.
            int first = (layer.AxisX is ChartCore.PointAxis) ? (int)layer.AxisX.ScrollPosition : 0;
            first = System.Math.Max(0, first);
            int last = System.Math.Min(markerPoints.Length, sv.FirstPoint.Count - first);
            for (int i = 0; i < last; i++) {
                int pointNo = first + i;
                ChartCore.LegendMarker marker = sv.PointStyles[pointNo].Marker;
                // A point without its own marker falls back to the series default, and if both are
                // null the point is skipped.
                if (marker == null)
                    marker = sv.DefaultShape;
                if (marker != null && markerPoints[i] != System.Drawing.PointF.Empty) {
                    marker.LabelStyle.Bounds = new System.Drawing.RectangleF(0f, 0f, layer.AxisX.Extent, layer.AxisY.Extent);
                    using (new ChartData.ChartUtil.RegisteredDrawScope(sv.Container, device, pointNo))
                    {
                        marker.FillStyle.Backdrop.IsInvertedY = true;
                        marker.DrawAt(device, markerPoints[i], layer.FormatLabel(sv, pointNo, marker.LabelStyle.Text));
                    }
                }
            }
        }
        /// <summary>Draws markers from the preprocessed marker coords</summary>
        /// <param name="device">Destination rendering device</param>
        public void Render(DataDynamics.ActiveReports.Chart.Graphics.GraphicsDevice device) {
            // The plane's Z offset is ZOrder times zScale, so layer order 2 with a scale of 10
            // gives a depth of 20.
            device.SetPlane(new DataDynamics.ActiveReports.Chart.Graphics.Vector3d(0, 0, layer.ZOrder * zScale), layer.AxisX.Scale, layer.AxisY.Scale);
            device.AntiAlias = true;
                DrawAllSeries(device);
        }
        #endregion
    }
}
