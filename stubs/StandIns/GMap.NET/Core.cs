// Stand-in for the GMap.NET map control library (called members only, plain background, no tiles, no network).
using System;
using System.Globalization;

namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }
        public double Lng { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{Lat={0}, Lng={1}}}", Lat, Lng);
        }
    }

    public struct GPoint
    {
        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public long X { get; set; }
        public long Y { get; set; }
    }

    public enum AccessMode { ServerOnly, ServerAndCache, CacheOnly }

    public enum GeoCoderStatusCode { Unknow, G_GEO_SUCCESS, ERROR }

    public class Placemark
    {
        public string Address { get; set; }
    }

    public abstract class PureProjection
    {
        public abstract GPoint FromLatLngToPixel(double lat, double lng, int zoom);
        public abstract PointLatLng FromPixelToLatLng(long x, long y, int zoom);

        public GPoint FromPixelToTileXY(GPoint p)
        {
            return new GPoint(p.X / 256, p.Y / 256);
        }
    }

    public class MercatorProjection : PureProjection
    {
        const double MaxLat = 85.05112878;

        public override GPoint FromLatLngToPixel(double lat, double lng, int zoom)
        {
            lat = Math.Max(-MaxLat, Math.Min(MaxLat, lat));
            lng = Math.Max(-180, Math.Min(180, lng));
            double size = 256.0 * Math.Pow(2, zoom);
            double sin = Math.Sin(lat * Math.PI / 180);
            double x = (lng + 180) / 360;
            double y = 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
            return new GPoint((long)Math.Floor(x * size + 0.5), (long)Math.Floor(y * size + 0.5));
        }

        public override PointLatLng FromPixelToLatLng(long x, long y, int zoom)
        {
            double size = 256.0 * Math.Pow(2, zoom);
            double xx = x / size - 0.5;
            double yy = 0.5 - y / size;
            double lat = 90 - 360 * Math.Atan(Math.Exp(-yy * 2 * Math.PI)) / Math.PI;
            return new PointLatLng(lat, 360 * xx);
        }
    }

    public class GMaps
    {
        public static readonly GMaps Instance = new GMaps();

        public AccessMode Mode { get; set; }
    }
}
