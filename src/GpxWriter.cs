/*
 * Appends one track point per call to a GPX 1.1 file named after the unit. The first call creates
 * the file with an empty track and segment, and later calls extend it, even across runs. The
 * result is reported as a bool rather than thrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace MotoTRBO_OpenTrack
{
    // Track of a unit in GPX 1.1: <Nome>.gpx in the working folder, one trkpt a position.
    public class GpxWriter
    {
        private static readonly XNamespace Gpx = "http://www.topografix.com/GPX/1/1";

        public bool SalvaGPX(string Nome, double Lat, double Lng)
        {
            try
            {
                string Arquivo = Nome + ".gpx";
                XDocument Doc = File.Exists(Arquivo) ? XDocument.Load(Arquivo) : new XDocument(
                    new XElement(Gpx + "gpx", new XAttribute("version", "1.1"), new XAttribute("creator", GlobalVar.ApplicationName),
                        new XElement(Gpx + "trk", new XElement(Gpx + "name", Nome), new XElement(Gpx + "trkseg"))));

                // Coordinates are written with the invariant culture, so the decimal separator is
                // a dot on any locale. The point's time is the current UTC second with a Z suffix.
                Doc.Root.Element(Gpx + "trk").Element(Gpx + "trkseg").Add(new XElement(Gpx + "trkpt",
                    new XAttribute("lat", Lat.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute("lon", Lng.ToString(CultureInfo.InvariantCulture)),
                    new XElement(Gpx + "time", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture))));
                Doc.Save(Arquivo);
                return true;
            }
            catch (Exception)
            {
                // Any failure makes the method return false: an I/O error, malformed XML, or a
                // loaded file without trk or trkseg.
                return false;
            }
        }
    }
}
