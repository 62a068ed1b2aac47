// Stand-in for the GMap.NET map control library (called members only, plain background, no tiles, no network).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsForms
{
    public class GMapControl : UserControl
    {
        double zoom = 2;
        PointLatLng position;
        readonly List<GMapPolygon> entered = new List<GMapPolygon>();

        public GMapControl()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(236, 240, 232);
            MapProvider = GMapProviders.OpenStreetMap;
            MinZoom = 2;
            MaxZoom = 17;
            Overlays = new ObservableCollection<GMapOverlay>();
            Overlays.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (GMapOverlay o in e.NewItems)
                    {
                        o.Control = this;
                    }
                }
                RequestRedraw();
            };
        }

        public event MarkerClick OnMarkerClick;
        public event PolygonEnter OnPolygonEnter;
        public event PolygonLeave OnPolygonLeave;

        public GMaps Manager
        {
            get { return GMaps.Instance; }
        }

        public GMapProvider MapProvider { get; set; }
        public int MinZoom { get; set; }
        public int MaxZoom { get; set; }
        public bool ShowCenter { get; set; }
        public ObservableCollection<GMapOverlay> Overlays { get; private set; }

        public double Zoom
        {
            get { return zoom; }
            set
            {
                zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
                RequestRedraw();
            }
        }

        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = value;
                RequestRedraw();
            }
        }

        GPoint CenterPixel()
        {
            return MapProvider.Projection.FromLatLngToPixel(position.Lat, position.Lng, (int)zoom);
        }

        public PointLatLng FromLocalToLatLng(int x, int y)
        {
            GPoint c = CenterPixel();
            return MapProvider.Projection.FromPixelToLatLng(c.X + x - Width / 2, c.Y + y - Height / 2, (int)zoom);
        }

        public GPoint FromLatLngToLocal(PointLatLng p)
        {
            GPoint c = CenterPixel();
            GPoint q = MapProvider.Projection.FromLatLngToPixel(p.Lat, p.Lng, (int)zoom);
            return new GPoint(q.X - c.X + Width / 2, q.Y - c.Y + Height / 2);
        }

        public void Offset(int x, int y)
        {
            Position = FromLocalToLatLng(Width / 2 - x, Height / 2 - y);
        }

        public void UpdatePolygonLocalPosition(GMapPolygon polygon)
        {
            RequestRedraw();
        }

        internal void RequestRedraw()
        {
            try
            {
                if (!InvokeRequired)
                {
                    Invalidate();
                }
                else if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(Invalidate));
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        static List<T> Snapshot<T>(IList<T> items)
        {
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    return new List<T>(items);
                }
                catch (ArgumentException)
                {
                }
            }
            return new List<T>();
        }

        Point ToPoint(PointLatLng p)
        {
            GPoint g = FromLatLngToLocal(p);
            return new Point((int)g.X, (int)g.Y);
        }

        void Locate(GMapMarker m)
        {
            Point p = ToPoint(m.Position);
            m.LocalPosition = new Point(p.X + m.Offset.X, p.Y + m.Offset.Y);
        }

        List<GMapMarker> AllMarkers()
        {
            List<GMapMarker> all = new List<GMapMarker>();
            foreach (GMapOverlay o in Snapshot(Overlays))
            {
                all.AddRange(Snapshot(o.Markers));
            }
            return all;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            foreach (GMapOverlay o in Snapshot(Overlays))
            {
                foreach (GMapPolygon poly in Snapshot(o.Polygons))
                {
                    List<PointLatLng> pts = Snapshot(poly.Points);
                    if (pts.Count < 2)
                    {
                        continue;
                    }
                    Point[] local = pts.ConvertAll(ToPoint).ToArray();
                    if (poly.Fill != null)
                    {
                        g.FillPolygon(poly.Fill, local);
                    }
                    if (poly.Stroke != null)
                    {
                        g.DrawPolygon(poly.Stroke, local);
                    }
                }
                List<GMapMarker> markers = Snapshot(o.Markers).FindAll(m => m.IsVisible);
                foreach (GMapMarker m in markers)
                {
                    Locate(m);
                    m.OnRender(g);
                }
                foreach (GMapMarker m in markers)
                {
                    bool show = m.ToolTipMode == MarkerTooltipMode.Always
                        || (m.ToolTipMode == MarkerTooltipMode.OnMouseOver && m.IsMouseOver);
                    if (show && m.ToolTip != null && !string.IsNullOrEmpty(m.ToolTipText))
                    {
                        m.ToolTip.OnRender(g, m.ToolTipText);
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool changed = false;
            PointLatLng ll = FromLocalToLatLng(e.X, e.Y);
            foreach (GMapOverlay o in Snapshot(Overlays))
            {
                foreach (GMapPolygon poly in Snapshot(o.Polygons))
                {
                    bool inside = poly.IsHitTestVisible && poly.IsInside(ll);
                    if (inside && !entered.Contains(poly))
                    {
                        entered.Add(poly);
                        changed = true;
                        OnPolygonEnter?.Invoke(poly);
                    }
                    else if (!inside && entered.Remove(poly))
                    {
                        changed = true;
                        OnPolygonLeave?.Invoke(poly);
                    }
                }
            }
            foreach (GMapMarker m in AllMarkers())
            {
                Locate(m);
                bool over = m.IsVisible && m.IsHitTestVisible && m.LocalArea.Contains(e.Location);
                if (over != m.IsMouseOver)
                {
                    m.IsMouseOver = over;
                    changed = true;
                }
            }
            if (changed)
            {
                RequestRedraw();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            List<GMapMarker> all = AllMarkers();
            for (int i = all.Count - 1; i >= 0; i--)
            {
                GMapMarker m = all[i];
                if (!m.IsVisible || !m.IsHitTestVisible)
                {
                    continue;
                }
                Locate(m);
                if (m.LocalArea.Contains(e.Location))
                {
                    OnMarkerClick?.Invoke(m, e);
                    break;
                }
            }
        }
    }
}
