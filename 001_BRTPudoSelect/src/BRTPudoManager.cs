/*
 * Queries a remote pickup/drop-off point service over HTTPS and maps its JSON reply onto plain
 * objects that carry Italian display helpers. The public search methods of BRTPudoManager convert
 * kilometre distances to metres and delegate to private builders, which upper-case each value into
 * a query string, append it to the configured base URL and hand it to CallRestulApi. That method
 * sends a GET with an auth header, deserializes the body into PUSResponsePY and stamps a result
 * Code: 200 for a non-empty list, -400 for an empty one and -200 when the web request fails. Every
 * search first clears the static MessageLog, which GetLastMessageLog then reports for the latest
 * call. PUSPudoPoint and PUSPointHour hold the returned fields and format distance, weekday and
 * opening-hour text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;


namespace BRTPudoSelect
{
    #region Manager
    /// <summary>
    /// Stateless apart from the static MessageLog, so every member is static and callers never
    /// create an instance.
    /// </summary>
    public class BRTPudoManager
    {
        // appSettings "BRTPudoBaseUrl" can point the client at another server (e.g. a local test one).
        private static string BaseUrl => System.Configuration.ConfigurationManager.AppSettings["BRTPudoBaseUrl"] ?? "https://api.brt.it";
        /// <summary>
        /// Sent unchanged as the X-API-Auth header on every request made by CallRestulApi.
        /// </summary>
        private static string API_Token = "YOUR_API_TOKEN";
        /// <summary>
        /// Shared by all calls in the process: each search overwrites it, so it only describes the
        /// most recent request.
        /// </summary>
        private static string MessageLog { get; set; }

        /// <summary>
        /// Servizio per verificare se il servizio BRT Pudo Go è operativo
        /// </summary>
        public static int CheckPudoService()
        {
            // Calls the private builder directly, so 10000 is already in metres (10 km), with at
            // most 10 results.
            var puds = getPudosByAdress("CASERTA", "81100", 10000, 10);

            // Code is 200 only when the request succeeded and returned at least one point, so an
            // empty result also reports the service as down (0).
            return puds.Code == 200 ? 1 : 0;
        }

        /// <summary>
        /// Ricerca di un Pudo per città, cap  e numero massimo di Pudo e distanza Massima
        /// </summary>
        /// <param name="city">Città in Italiano</param>
        /// <param name="zipCode">CAp</param>
        /// <param name="maxDistanceSearch">Massima Distanza di ricerca in Km</param>
        /// <param name="max_pudo_number">Numero Massimo di pudi</param>
        public static PUSResponsePY GetPudosByAdress(string city, string zipCode,int maxDistanceSearch= 10, int max_pudo_number= 10)
        {
            // The public overloads take kilometres and the API takes metres: the default 10
            // becomes maxDistanceSearch=10000.
            return getPudosByAdress(city, zipCode, maxDistanceSearch*1000, max_pudo_number, "IT");
        }
        public static PUSResponsePY GetPudosByAdress(string city,string zipCode,string countryCode, int maxDistanceSearch= 10,int max_pudo_number = 10)
        {
            return getPudosByAdress(city, zipCode, maxDistanceSearch * 1000, max_pudo_number, countryCode);
        }
        public static PUSResponsePY GetPudosByAdress(string city, string zipCode, string countryCode,string adress, int maxDistanceSearch = 10, int max_pudo_number = 10)
        {
            return getPudosByAdress(city, zipCode, maxDistanceSearch * 1000, max_pudo_number, countryCode, adress);
        }

        /// <summary>
        /// Unlike the other overloads, every argument here is required, so callers choose distance
        /// and count explicitly; empty strings still omit their parameters.
        /// </summary>
        public static PUSResponsePY GetPudosByAdress(string city, string zipCode, string countryCode,string address,string language, int maxDistanceSearch, int max_pudo_number,string pudotype,string servicePudo) {

            return getPudosByAdress(city, zipCode, maxDistanceSearch * 1000, max_pudo_number, countryCode, address, language, pudotype, servicePudo);
        }
        /// <summary>
        /// Ricerca di un Pudo
        /// </summary>
        /// <param name="city">Città in Italiano</param>
        /// <param name="maxDistanceSearch">Massima distanza in metri</param>
        /// <param name="countryCode">Codice Paese ISO in Inglese</param>
        /// <param name="language">Codice lingua ISO</param>
        private static PUSResponsePY getPudosByAdress(string city, string zipCode, int maxDistanceSearch = 0, int max_pudo_number = 0, string countryCode = "IT", string address = "", string language = "", string pudotype = "", string servicePudo = "")
        {
            // Cleared before the request so a message left by an earlier failed call is not
            // mistaken for this one.
            MessageLog = "";
            var query = "";
            if (query != "") query = query + "&";
            // Values are upper-cased and concatenated as given, with no URL encoding; for city
            // "trieste", zip "34131" and defaults the query becomes
            // city=TRIESTE&countryCode=IT&zipCode=34131&maxDistanceSearch=10000&max_pudo_number=10.
            query = query + "city=" + city.ToUpper();
            if (query != "") query = query + "&";
            query = query + "countryCode=" + countryCode.ToUpper();
            if (query != "") query = query + "&";
            query = query + "zipCode=" + zipCode.ToUpper();
            if (address.Trim() != "")
            {
                if (query != "") query = query + "&";
                query = query + "address=" + address.ToUpper();
            }
            if (language.Trim() != "")
            {
                if (query != "") query = query + "&";
                query = query + "language=" + language.ToUpper() ;
            }
            // Zero or negative distance and count are left out of the query entirely, leaving the
            // server's own defaults in force.
            if (maxDistanceSearch>0)
            {
                if (query != "") query = query + "&";
                query = query + "maxDistanceSearch=" + maxDistanceSearch.ToString();
            }
            if (max_pudo_number>0)
            {
                if (query != "") query = query + "&";
                query = query + "max_pudo_number=" + max_pudo_number.ToString();
            }
            if (pudotype.Trim() != "")
            {
                if (query != "") query = query + "&";
                query = query + "pudotype=" + pudotype.ToUpper();
            }
            if (servicePudo.Trim() != "")
            {
                if (query != "") query = query + "&";
                query = query + "servicePudo=" + servicePudo.ToUpper();
            }
            //https://api.brt.it/pudo/v1/open/pickup/get-pudo-by-address?city=TRIESTE&countryCode=IT&zipCode=34131
            string uriCalc = BaseUrl + "/pudo/v1/open/pickup/get-pudo-by-address?" + query;
            // The result is never null: CallRestulApi returns either the deserialized reply or an
            // error object.
            return CallRestulApi(uriCalc);
        }


        /// <summary>
        /// Ricerca di un Pudo per Longitudine e latitudine
        /// </summary>
        /// <param name="latitude">Latitudine in gradi decimali
        /// 
        /// </param>
        /// <param name="longitude">Longitudine in Gradi decimali</param>
        /// <param name="maxDistanceSearch">Distanezza massima di ricerca in KM</param>
        /// <param name="max_pudo_number">Numero massimo di Pudo</param>
        public static PUSResponsePY GetPudosByGeolocation(string latitude, string longitude, int maxDistanceSearch = 0, int max_pudo_number = 0)
        {
            // The defaults here are 0, so 0 * 1000 stays 0 and both limits are dropped from the
            // query, unlike the address overloads that default to 10 km and 10 points.
            return getPudosByGeolocation(latitude, longitude, maxDistanceSearch * 1000, max_pudo_number);
        }

        /// <summary>
        /// Category, language, pudotype and servicePudo are reachable only through this private
        /// signature; the public overload always passes their defaults, so they never reach the
        /// query.
        /// </summary>
        private static PUSResponsePY getPudosByGeolocation(string latitude, string longitude, int maxDistanceSearch = 0, int max_pudo_number = 0
                    , int category = 0, string language = "", string pudotype = "", string servicePudo = "")
        {
            MessageLog = "";
            var query = "";
            if (query != "") query = query + "&";
            query = query + "latitude=" + latitude.ToUpper();
            if (query != "") query = query + "&";
            query = query + "longitude=" + longitude.ToUpper();
            if (language.Trim() != "")
            {
                if (query != "") query = query + "&";
                query = query + "language=" + language.ToUpper();
            }
            // Category is added only when positive, matching how the distance and count limits are
            // filtered.
            if (category > 0)
            {
                if (query != "") query = query + "&";
                query = query + "category=" + category.ToString();
            }
            if (maxDistanceSearch > 0)
            {
                if (query != "") query = query + "&";
                query = query + "maxDistanceSearch=" + maxDistanceSearch.ToString();
            }
            if (max_pudo_number > 0)
            {
                if (query != "") query = query + "&";
                query = query + "max_pudo_number=" + max_pudo_number.ToString();
            }
            if (pudotype.Trim() != "")
            {
                if (query != "") query = query + "&";
                query = query + "pudotype=" + pudotype.ToUpper();
            }
            if (servicePudo.Trim() != "")
            {
                if (query != "") query = query + "&";
                query = query + "servicePudo=" + servicePudo.ToUpper();
            }
            // Latitude and longitude strings are passed through as given, so their decimal
            // separator must already be what the server expects.
            string uriCalc = BaseUrl + "/pudo/v1/open/pickup/get-pudo-by-lat-lng?" + query;
            return CallRestulApi(uriCalc);
        }

        /// <summary>
        /// Ricerca di un Pudo per codice
        /// </summary>
        public static PUSResponsePY GetPudosByPudoID(string pudoId)
        {
            MessageLog = "";

            var query = "";
            if (query != "") query = query + "&";
            // The id is upper-cased, so a lower-case id is sent in upper case; a null pudoId
            // throws here, before any request.
            query = query + "pudoId=" + pudoId.ToUpper();

            //https://api.brt.it/pudo/v1/open/pickup/get-pudo-details?pudoId=IT15286
            string uriCalc = BaseUrl + "/pudo/v1/open/pickup/get-pudo-details?" + query;
            return CallRestulApi(uriCalc);
        }

        /// <summary>
        /// Returns the text stored by the latest search: empty after success, the exception message
        /// after a WebException, or a hint about parameters after an empty result.
        /// </summary>
        public static string GetLastMessageLog()
        {
            return MessageLog;
        }

        private static PUSResponsePY CallRestulApi(string uriAdress)
        {
            // The OR adds TLS 1.2 to the process-wide protocol set without removing those already
            // enabled; it affects every later request in the process, not just this one.
            System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            PUSResponsePY res = null;
            try
            {
                WebRequest request = WebRequest.Create(uriAdress);
                request.ContentType = "application/json";
                // Authentication header attached to every call; the same token serves all three
                // endpoints.
                request.Headers.Add("X-API-Auth", API_Token);
                request.Method = "GET";

                string responseFromServer = "";
                // HttpWebRequest.GetResponse throws WebException for non-success HTTP statuses, so
                // those replies end in the catch below with Code -200 rather than being
                // deserialized.
                using (WebResponse response = request.GetResponse())
                {
                    string objstatus = ((HttpWebResponse)response).StatusDescription;
                    using (Stream dataStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            responseFromServer = reader.ReadToEnd();
                            reader.Close();
                        }
                        dataStream.Close();
                    }
                    response.Close();
                }



                //lettura dei dati json
                res = (PUSResponsePY)JsonConvert.DeserializeObject(responseFromServer, typeof(PUSResponsePY));
                // Code, Status and Message are not filled from the body; they are set here after
                // deserialization, starting from success.
                res.Code = 200;
                res.Status = "Success";
                // An empty list is turned into a -400 result, so callers can test Code alone
                // instead of inspecting Pudo.
                if (res.Pudo.Count == 0)
                {
                    res.Code = -400;
                    res.Status = "Errore";
                    res.Message = "La richiesta non ha prodotto risultati";
                    MessageLog = "Il servizio torna la lista dei pudo vuota controlla i parametri inseriti";
                }
            }
            catch (WebException ex)
            {
                MessageLog = ex.Message;
                // Any web failure, whether network, TLS or HTTP status, collapses into the same
                // -200 result; only MessageLog keeps the specific exception message.
                res = new PUSResponsePY { Code = -200, Status = "Error", Message = "Errore nella ricerca del Pudo" };

            }
            return res;
        }

    }
    #endregion

    #region Classi PUdo
    #region Pusresponse
    /// <summary>
    /// Adds the locally computed Code, Status and Message to the fields deserialized from the
    /// reply; Code is stored in the field named status while Status is stored in desstatus.
    /// </summary>
    public class PUSResponsePY : PUSResponse
    {
        private string desstatus = "";
        private string message = "";
        private int status;

        /// <summary>
        /// Result code set by CallRestulApi: 200 success, -400 empty list, -200 request failure; a
        /// fresh instance starts at 0.
        /// </summary>
        public int Code
        {
            get { return status; }
            set { status = value; }
        }

        public string Status
        {
            get { return desstatus; }
            set { desstatus = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }

    public class PUSResponse
    {
        /// <summary>
        /// Filled by Json.NET from the reply's list of points; the manager reads Pudo.Count right
        /// after deserialization.
        /// </summary>
        private List<PUSPudoPoint> pudo;
        private string timestamp;

        public List<PUSPudoPoint> Pudo
        {
            get { return pudo; }
            set { pudo = value; }
        }

        public string Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }
    }
    #endregion

    #region PUStHour
    public class PUSPointHour
    {
        private string closeTime;
        private int dayOfWeek;
        private string dayTime;
        private bool enabled;
        private bool open;
        private string openTime;

        public string CloseTime
        {
            get { return closeTime; }
            set { closeTime = value; }
        }

        public int  DayOfWeek
        {
            get { return dayOfWeek; }
            set { dayOfWeek= value; }
        }

        /// <summary>
        /// Translates the raw value for display: "morning" in any case gives MATTINA, "afternoon"
        /// gives POMERIGGIO, and null, empty or any other value gives "".
        /// </summary>
        public string DayTime
        {
            get { return string.IsNullOrEmpty(dayTime)?"": dayTime.ToUpper()== "MORNING"? "MATTINA"
                        : dayTime.ToUpper() == "AFTERNOON" ? "POMERIGGIO": ""; }
            set { dayTime = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool Open
        {
            get { return open; }
            set { open = value; }
        }

        public string OpenTime
        {
            get { return openTime; }
            set { openTime = value; }
        }


        /// <summary>
        /// Not part of the reply: HoursDistinct fills these with "open-close" ranges, the first and
        /// second slot of the same weekday.
        /// </summary>
        public string Time1 { get; set; }
        public string Time2 { get; set; }

        /// <summary>
        /// Read-only in effect: the setter only reassigns its own value parameter, so assigning
        /// this property changes nothing.
        /// </summary>
        public string DesGiorno
        {
            get { return DesDayOfWeek(); }
            set { value = ""; }
        }
        /// <summary>
        /// Maps 1 to Monday through 7 to Sunday; 0 or any number outside 1–7 yields "", which
        /// HoursDistinct also treats as a shared key.
        /// </summary>
        public string DesDayOfWeek()
        {
            if (dayOfWeek == 1) return "Lunedì" ;
            else if(dayOfWeek == 2) return "Martedì";
            else if (dayOfWeek == 3)return "Mercoledì";
            else if(dayOfWeek == 4)return "Giovedì";
            else if(dayOfWeek == 5)return "Venerdì";
            else if (dayOfWeek == 6) return "Sabato";
            else if (dayOfWeek == 7) return "Domenica";
            else return "";
        }

        /// <summary>
        /// Joins the weekday and both ranges with two spaces, e.g. day 1 with Time1 "09:00-12:30"
        /// and Time2 "15:00-19:00" gives "Lunedì: 09:00-12:30  15:00-19:00"; an unset Time2 leaves
        /// a trailing gap.
        /// </summary>
        public string DesOpenTime()
        {
            return DesDayOfWeek() + ": "+ Time1+"  " + Time2;
        }

        public string DesApertura
        {
            get { return DesOpenTime(); }
            set { value = ""; }
        }

        public override string ToString()
        {
            // Only the part after the weekday is lower-cased, so the day keeps its capital:
            // "Lunedì mattina aperto dalle 09:00 alle 12:30".
            return DesDayOfWeek() + " " + (DayTime + " aperto dalle " + OpenTime + " alle " + CloseTime).ToLower();
        }
    }
    #endregion

    #region PUSPudoPoint
    /// <summary>
    /// One pickup point as returned by the service; Json.NET fills the properties by name, while
    /// HoursDistinct, Distanza, Distance and ToolTip derive display text from them.
    /// </summary>
    public class PUSPudoPoint
    {
        private string building;
        private string carrierDepot;
        private string carrierInfo;
        private string carrierPudoId;
        private string complementaryInfo;
        private string complementaryServiceInfo;
        private string contactName;
        private string country;
        private string department;
        private bool disableAccess;
        private double distanceFromPoint;
        private bool enabled;
        private string floor;
        private List<PUSPointHour> hours;
        private string language;
        private string latitude;
        private string localizationHint;
        private string locationNumber;
        private string longitude;
        private int maxParcel;
        private double maxWeight;
        private bool parking;
        private string pointName;
        private string pointName2;
        private string pudoId;
        private string service;
        private string state;
        private string street;
        private string street2;
        private string street3;
        private string streetNumber;
        private string subArea;
        private string town;
        private string type;
        private string zipCode;
        /// <summary>
        /// Cache for HoursDistinct, built on first read and reused afterwards.
        /// </summary>
        private List<PUSPointHour> hoursd = new List<PUSPointHour>();

        public string Building
        {
            get { return building; }
            set { building = value; }
        }

        public string CarrierDepot
        {
            get { return carrierDepot; }
            set { carrierDepot = value; }
        }

        public string CarrierInfo
        {
            get { return carrierInfo; }
            set { carrierInfo = value; }
        }

        public string CarrierPudoId
        {
            get { return carrierPudoId; }
            set { carrierPudoId = value; }
        }

        public string ComplementaryInfo
        {
            get { return complementaryInfo; }
            set { complementaryInfo = value; }
        }

        public string ComplementaryServiceInfo
        {
            get { return complementaryServiceInfo; }
            set { complementaryServiceInfo = value; }
        }
        /// <summary>
        /// Second name for ComplementaryServiceInfo: both properties read and write the same field.
        /// </summary>
        public string ComplementaryServiceInfo1
        {
            get { return complementaryServiceInfo; }
            set { complementaryServiceInfo = value; }
        }
        public string ContactName
        {
            get { return contactName; }
            set { contactName = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        public string Department
        {
            get { return department; }
            set { department = value; }
        }

        public bool DisableAccess
        {
            get { return disableAccess; }
            set { disableAccess = value; }
        }

        public double DistanceFromPoint
        {
            get { return distanceFromPoint; }
            set { distanceFromPoint = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public string Floor
        {
            get { return floor; }
            set { floor = value; }
        }

        public List<PUSPointHour> Hours
        {
            get { return hours; }
            set { hours = value; }
        }
        /// <summary>
        /// Groups raw hours by weekday into one entry per day, e.g. Monday 09:00–12:30 and
        /// 15:00–19:00 become one item with Time1 "09:00-12:30" and Time2 "15:00-19:00".
        /// </summary>
        public List<PUSPointHour> HoursDistinct
        {
            get
            {
                // Built only while the cache is empty, so changes to Hours after the first read
                // are not reflected.
                if (hours.Count > 0 && hoursd.Count == 0)
                {
                    foreach (var item in hours)
                    {
                        // Days are matched by their Italian name, so every dayOfWeek outside 1–7
                        // maps to "" and shares a single entry; a third slot on the same day
                        // overwrites Time2.
                        int cnt = hoursd.Where(x => x.DesDayOfWeek() == item.DesDayOfWeek()).Count();
                        if(cnt ==0 )
                            hoursd.Add(new PUSPointHour { DayOfWeek = item.DayOfWeek, Time1 = item.OpenTime + "-" + item.CloseTime});
                        else
                            hoursd.Where(x => x.DesDayOfWeek() == item.DesDayOfWeek()).FirstOrDefault().Time2 = item.OpenTime + "-" + item.CloseTime;
                    }
                }
                    

                return hoursd;
            }
        }

        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        public string Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        public string LocalizationHint
        {
            get { return localizationHint; }
            set { localizationHint = value; }
        }

        public string LocationNumber
        {
            get { return locationNumber; }
            set { locationNumber = value; }
        }

        public string Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        public int MaxParcel
        {
            get { return maxParcel; }
            set { maxParcel = value; }
        }

        public double MaxWeight
        {
            get { return maxWeight; }
            set { maxWeight = value; }
        }

        public bool Parking
        {
            get { return parking; }
            set { parking = value; }
        }

        public string PointName
        {
            get { return pointName; }
            set { pointName = value; }
        }

        public string PointName2
        {
            get { return pointName2; }
            set { pointName2 = value; }
        }

        public string PudoId
        {
            get { return pudoId; }
            set { pudoId = value; }
        }

        public string Service
        {
            get { return service; }
            set { service = value; }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string Street
        {
            get { return street; }
            set { street = value; }
        }

        public string Street2
        {
            get { return street2; }
            set { street2 = value; }
        }

        public string Street3
        {
            get { return street3; }
            set { street3 = value; }
        }

        public string StreetNumber
        {
            get { return streetNumber; }
            set { streetNumber = value; }
        }

        public string SubArea
        {
            get { return subArea; }
            set { subArea = value; }
        }

        public string Town
        {
            get { return town; }
            set { town = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string ZipCode
        {
            get { return zipCode; }
            set { zipCode = value; }
        }
        /// <summary>
        /// Read-only in effect, like DesGiorno: the setter discards its value, and reads return
        /// Distance().
        /// </summary>
        public string Distanza
        {
            get { return Distance(); }
            set { value = ""; }
        }

        public string Distance()
        {
            // DistanceFromPoint is treated as metres: 1500 gives "1.5 Km" and 850 gives "850 m";
            // exactly 1000 is not above 1 km and gives "1,000 m". Separators follow the current
            // culture, so an Italian culture shows "1,5 Km".
            return DistanceFromPoint / 1000 > 1? 
                (DistanceFromPoint / 1000).ToString("N1") + " Km": DistanceFromPoint.ToString("N0") +" m";
        }

        public override string ToString()
        {
            return PointName + " Indirizzo: " + Street + "," + StreetNumber + " - " + Town +" - "+ZipCode  + " (distanza: " + Distance()+")";
        }

        /// <summary>
        /// Same fields as ToString, split over lines with Environment.NewLine for a multi-line
        /// display.
        /// </summary>
        public string ToolTip()
        {
            return PointName +System.Environment.NewLine+ Street+","+StreetNumber+ System.Environment.NewLine + Town + " - " + ZipCode + System.Environment.NewLine + "distanza: " + Distance();
        }
    }
    #endregion
    #endregion
}
