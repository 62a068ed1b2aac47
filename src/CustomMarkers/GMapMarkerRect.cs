using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;

namespace Demo.WindowsForms.CustomMarkers
{
    // A fence vertex being drawn: a small square around the point, paired with its pin.
    public class GMapMarkerRect : GMapMarker
    {
        public Pen Pen = new Pen(Brushes.Blue, 2);

        public GMarkerGoogle InnerMarker;

        public GMapMarkerRect(PointLatLng p)
            : base(p)
        {
            Size = new Size(12, 12);
            Offset = new Point(-Size.Width / 2, -Size.Height / 2);
        }

        public override void OnRender(Graphics g)
        {
            g.DrawRectangle(Pen, new Rectangle(LocalPosition, Size));
        }
    }
}
