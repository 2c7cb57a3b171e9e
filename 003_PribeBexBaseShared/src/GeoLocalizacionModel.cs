/*
 * Point with latitude and longitude, an SRID defaulting to 4326 (WGS 84) and an optional
 * precision; it can build a Google Maps search link.
 */
namespace PribeBex.Base.Shared
{
    public class GeoLocalizacionModel
    {
        public decimal Latitud { get; set; }
        public decimal Longitud { get; set; }
        public int? SRID { get; set; } = 4326;
        public decimal? Precision { get; set; }

        public string Descripcion { get; set; }
        public string Url()
        {
            // Invariant culture keeps a dot separator, so 40.5 never becomes 40,5 and clashes with
            // the comma between the coordinates.
            string strLatitud = Latitud.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string strLongitud = Longitud.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return $"https://www.google.com/maps/search/?api=1&query={strLatitud},{strLongitud}";
        }
    }
}
