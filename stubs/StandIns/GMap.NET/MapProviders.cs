// Stand-in for the GMap.NET map control library (called members only, plain background, no tiles, no network).
using System.Net;

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        public static IWebProxy WebProxy;

        static readonly PureProjection mercator = new MercatorProjection();

        public PureProjection Projection
        {
            get { return mercator; }
        }

        public Placemark GetPlacemark(PointLatLng location, out GeoCoderStatusCode status)
        {
            status = GeoCoderStatusCode.ERROR;
            return null;
        }
    }

    public class OpenStreetMapProvider : GMapProvider
    {
        public static readonly OpenStreetMapProvider Instance = new OpenStreetMapProvider();
    }

    public class GoogleMapProvider : GMapProvider
    {
        public static readonly GoogleMapProvider Instance = new GoogleMapProvider();
    }

    public static class GMapProviders
    {
        public static readonly OpenStreetMapProvider OpenStreetMap = OpenStreetMapProvider.Instance;
        public static readonly GoogleMapProvider GoogleMap = GoogleMapProvider.Instance;
    }
}
