// Stand-in for the GMap.NET map control library (called members only, plain background, no tiles, no network).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace GMap.NET.WindowsForms
{
    public delegate void MarkerClick(GMapMarker item, MouseEventArgs e);
    public delegate void PolygonEnter(GMapPolygon item);
    public delegate void PolygonLeave(GMapPolygon item);

    public enum MarkerTooltipMode { OnMouseOver, Never, Always }

    public class GMapOverlay
    {
        public GMapOverlay() : this(null)
        {
        }

        public GMapOverlay(string id)
        {
            Id = id;
            Markers = new ObservableCollection<GMapMarker>();
            Polygons = new ObservableCollection<GMapPolygon>();
            Markers.CollectionChanged += OnMarkersChanged;
            Polygons.CollectionChanged += (s, e) => Redraw();
        }

        public string Id { get; set; }
        public ObservableCollection<GMapMarker> Markers { get; private set; }
        public ObservableCollection<GMapPolygon> Polygons { get; private set; }
        public GMapControl Control { get; internal set; }

        public void Clear()
        {
            Markers.Clear();
            Polygons.Clear();
        }

        void OnMarkersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (GMapMarker m in e.NewItems)
                {
                    m.Overlay = this;
                }
            }
            Redraw();
        }

        internal void Redraw()
        {
            GMapControl c = Control;
            if (c != null)
            {
                c.RequestRedraw();
            }
        }
    }

    public class GMapPolygon
    {
        public GMapPolygon(List<PointLatLng> points, string name)
        {
            Points = new List<PointLatLng>(points);
            Name = name;
            IsHitTestVisible = false;
            Fill = new SolidBrush(Color.FromArgb(60, Color.AliceBlue));
            Stroke = new Pen(Color.FromArgb(155, Color.MidnightBlue), 2);
        }

        public List<PointLatLng> Points { get; private set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool IsHitTestVisible { get; set; }
        public Brush Fill { get; set; }
        public Pen Stroke { get; set; }

        public bool IsInside(PointLatLng p)
        {
            bool inside = false;
            int n = Points.Count;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                PointLatLng a = Points[i];
                PointLatLng b = Points[j];
                if ((a.Lat > p.Lat) != (b.Lat > p.Lat)
                    && p.Lng < (b.Lng - a.Lng) * (p.Lat - a.Lat) / (b.Lat - a.Lat) + a.Lng)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
