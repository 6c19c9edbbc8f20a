// Stand-in for the BRT pickup-point (PUDO) REST service used by BRTPudoSelect.
// Answers GET /pudo/v1/open/pickup/get-pudo-by-address, /get-pudo-by-lat-lng and /get-pudo-details
// from its own small list of points, filtered by the request; listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace BRTPudoServer
{
    public class PudoServer : IDisposable
    {
        private const string PathBase = "/pudo/v1/open/pickup/";
        private readonly HttpListener listener = new HttpListener();
        private Thread worker;

        public PudoServer(int port)
        {
            BaseAddress = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseAddress + "/");
        }

        /// <summary>Address to give the client, without a trailing slash.</summary>
        public string BaseAddress { get; private set; }

        public void Start()
        {
            listener.Start();
            worker = new Thread(Serve) { IsBackground = true };
            worker.Start();
        }

        public void Stop()
        {
            if (!listener.IsListening) return;
            listener.Stop();
            listener.Close();
            worker.Join(2000);
        }

        public void Dispose() { Stop(); }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception) { }
                finally { ctx.Response.Close(); }
            }
        }

        private static void Answer(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            if (req.HttpMethod != "GET") { ctx.Response.StatusCode = 405; return; }
            if (string.IsNullOrEmpty(req.Headers["X-API-Auth"])) { ctx.Response.StatusCode = 401; return; }
            var q = req.QueryString;
            List<Found> found;
            switch (req.Url.AbsolutePath)
            {
                case PathBase + "get-pudo-by-address":
                    found = ByAddress(q["city"], q["zipCode"], q["countryCode"], Int(q["maxDistanceSearch"]), Int(q["max_pudo_number"]));
                    break;
                case PathBase + "get-pudo-by-lat-lng":
                    double lat, lng;
                    if (!double.TryParse(q["latitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                        || !double.TryParse(q["longitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
                    { ctx.Response.StatusCode = 400; return; }
                    found = Near(lat, lng, Int(q["maxDistanceSearch"]), Int(q["max_pudo_number"]));
                    break;
                case PathBase + "get-pudo-details":
                    found = Points.Where(p => string.Equals(p.PudoId, q["pudoId"], StringComparison.OrdinalIgnoreCase))
                                  .Select(p => new Found { Point = p }).ToList();
                    break;
                default:
                    ctx.Response.StatusCode = 404; return;
            }
            var body = new
            {
                pudo = found.Select(f => new
                {
                    pudoId = f.Point.PudoId,
                    pointName = f.Point.Name,
                    street = f.Point.Street,
                    streetNumber = f.Point.Number,
                    zipCode = f.Point.Zip,
                    town = f.Point.Town,
                    country = "ITA",
                    latitude = f.Point.Lat.ToString(CultureInfo.InvariantCulture),
                    longitude = f.Point.Lng.ToString(CultureInfo.InvariantCulture),
                    distanceFromPoint = Math.Round(f.Distance),
                    enabled = true,
                    hours = Hours(f.Point.SaturdayOpen)
                }),
                timestamp = DateTime.UtcNow.ToString("o")
            };
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static List<Found> ByAddress(string city, string zip, string country, int maxMetres, int maxCount)
        {
            if (!string.IsNullOrEmpty(country) && !string.Equals(country, "IT", StringComparison.OrdinalIgnoreCase))
                return new List<Found>();
            // The search centre is the town's centre, found by postcode first and then by name.
            var town = Towns.FirstOrDefault(t => t.Zip == zip)
                       ?? Towns.FirstOrDefault(t => string.Equals(t.Name, city, StringComparison.OrdinalIgnoreCase));
            return town == null ? new List<Found>() : Near(town.Lat, town.Lng, maxMetres, maxCount);
        }

        private static List<Found> Near(double lat, double lng, int maxMetres, int maxCount)
        {
            var list = Points.Select(p => new Found { Point = p, Distance = Metres(lat, lng, p.Lat, p.Lng) })
                             .Where(f => maxMetres <= 0 || f.Distance <= maxMetres)
                             .OrderBy(f => f.Distance);
            return (maxCount > 0 ? list.Take(maxCount) : list).ToList();
        }

        private static double Metres(double lat1, double lng1, double lat2, double lng2)
        {
            const double R = 6371000;
            double dLat = (lat2 - lat1) * Math.PI / 180, dLng = (lng2 - lng1) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                       + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * R * Math.Asin(Math.Sqrt(a));
        }

        private static int Int(string s)
        {
            int v;
            return int.TryParse(s, out v) ? v : 0;
        }

        /// <summary>Monday to Friday morning and afternoon, Saturday morning where open (1 = Monday).</summary>
        private static List<object> Hours(bool saturday)
        {
            var hours = new List<object>();
            for (int day = 1; day <= (saturday ? 6 : 5); day++)
            {
                hours.Add(new { dayOfWeek = day, dayTime = "MORNING", openTime = "08:30", closeTime = "12:30", open = true, enabled = true });
                if (day < 6)
                    hours.Add(new { dayOfWeek = day, dayTime = "AFTERNOON", openTime = "15:30", closeTime = "19:30", open = true, enabled = true });
            }
            return hours;
        }

        private class Found
        {
            public Point Point;
            public double Distance;
        }

        private class Point
        {
            public string PudoId, Name, Street, Number, Zip, Town;
            public double Lat, Lng;
            public bool SaturdayOpen;
        }

        private class Town
        {
            public string Name, Zip;
            public double Lat, Lng;
        }

        private static readonly Town[] Towns =
        {
            new Town { Name = "CASERTA", Zip = "81100", Lat = 41.0747, Lng = 14.3327 },
            new Town { Name = "TRIESTE", Zip = "34131", Lat = 45.6540, Lng = 13.7790 },
            new Town { Name = "MILANO", Zip = "20121", Lat = 45.4700, Lng = 9.1880 },
            new Town { Name = "AOSTA", Zip = "11100", Lat = 45.7370, Lng = 7.3150 },
        };

        private static readonly Point[] Points =
        {
            new Point { PudoId = "IT81001", Name = "TABACCHERIA CENTRALE", Street = "VIA ROMA", Number = "12", Zip = "81100", Town = "CASERTA", Lat = 41.0760, Lng = 14.3340, SaturdayOpen = true },
            new Point { PudoId = "IT81002", Name = "EDICOLA VANVITELLI", Street = "CORSO TRIESTE", Number = "45", Zip = "81100", Town = "CASERTA", Lat = 41.0715, Lng = 14.3301 },
            new Point { PudoId = "IT81003", Name = "CARTOLERIA APPIA", Street = "VIA APPIA", Number = "210", Zip = "81020", Town = "SAN NICOLA LA STRADA", Lat = 41.0530, Lng = 14.3320, SaturdayOpen = true },
            new Point { PudoId = "IT34101", Name = "BAR UNITA", Street = "PIAZZA UNITA D'ITALIA", Number = "3", Zip = "34121", Town = "TRIESTE", Lat = 45.6500, Lng = 13.7680 },
            new Point { PudoId = "IT34102", Name = "LIBRERIA DEL PORTO", Street = "VIA ROMA", Number = "8", Zip = "34132", Town = "TRIESTE", Lat = 45.6510, Lng = 13.7740, SaturdayOpen = true },
            new Point { PudoId = "IT20101", Name = "FERRAMENTA BRERA", Street = "VIA SOLFERINO", Number = "20", Zip = "20121", Town = "MILANO", Lat = 45.4760, Lng = 9.1870 },
        };
    }
}
