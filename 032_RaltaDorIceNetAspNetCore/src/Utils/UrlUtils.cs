using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;

namespace RaltaDor.IceNet.AspNetCore.Utils
{
    public static class UrlUtils
    {
        /// <summary>
        /// Gibt zu einer URL des aktuellen Requests zurück, ergänzt um ewentuell vorhandenen Parameter; 
        /// Bei bereits vorhandenem Parameter wird dieser nicht ergänzt, sondern nur der Value geändert.
        /// </summary>
        /// <param name="pRequest"></param>
        /// <param name="name">Name des Parameters</param>
        /// <param name="value">Neue Value des Parameters. Wenn dieser null oder leer ist, der Parameter entfernt.</param>
        /// <returns></returns>
        public static string GetUrlWithParam(HttpRequest pRequest, string name, string? value)
        {
            // GetEncodedUrl yields the full encoded address of the request, including scheme,
            // host, path and query.
            return GetUrlWithParam(pRequest.GetEncodedUrl(), name, value);
        }

        /// <summary>
        /// Gibt die URL zurück, ergänzt um den Parameter bzw. mit geändertem Value.
        /// Ein vorhandener Anker ("#") bleibt am Ende erhalten.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="name"></param>
        /// <param name="value">Wenn dieser null oder leer ist, der Parameter entfernt</param>
        /// <returns></returns>
        public static string GetUrlWithParam(string url, string name, string? value)
        {
            //Anker ermitteln:
            string Anchor = "";
            // The anchor is split off first because the part after '#' may itself contain '?' or
            // '&'. For "a?x=1#s?y=2" the anchor is "#s?y=2", and only "x=1" is treated as query.
            int i = url.IndexOf("#");
            if (i >= 0)
            {
                Anchor = url.Substring(i);
                url = url.Substring(0, i);
            }

            //parameter ermitteln
            string Params = "";
            i = url.IndexOf("?");
            if (i >= 0)
            {
                Params = url.Substring(i + 1);
                url = url.Substring(0, i);
            }

            //parameter aufteilen
            string[] plist = Params.Split(new char[] { '&' }, System.StringSplitOptions.RemoveEmptyEntries);

            //vorhandenen parameter suchen und ändern
            bool Found = false;
            for (int i1 = 0; i1 < plist.Length; i1++)
            {
                int ii = plist[i1].IndexOf("=");
                if (ii >= 0)
                {
                    // Names are URL-decoded and compared ignoring case, so "My%20Param=1" matches
                    // the name "my param".
                    string para_name = WebUtility.UrlDecode(plist[i1].Substring(0, ii));
                    // Every matching entry is handled, not just the first, so duplicates such as
                    // "a=1&A=2" are all set to the new value or all removed.
                    if (string.Equals(name, para_name, System.StringComparison.OrdinalIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            plist[i1] = name + "=" + WebUtility.UrlEncode(value);
                        }
                        else
                        {
                            // The null marks the entry for removal; the Where in the join below
                            // skips it.
                            plist[i1] = null!;//entfernen
                        }
                        Found = true;
                    }
                }
                else if (string.IsNullOrEmpty(name))
                {
                    plist[i1] = WebUtility.UrlEncode(value)!;
                    Found = true;
                }
            }

            //parameter wieder zusammenfügen
            Params = string.Join("&", plist.Where(s => s != null));
            // A parameter is appended only if no entry matched and there is a value, so removing
            // an absent parameter leaves the query as it was, apart from dropped empty entries.
            if (!Found && !string.IsNullOrEmpty(value))
            {
                //neuen Parameter hinzufügen
                if (!string.IsNullOrEmpty(Params))
                {
                    Params += "&";
                }

                // With an empty name only the encoded value is appended, which gives a nameless
                // entry such as "?a=1&x".
                Params += ((!string.IsNullOrEmpty(name)) ? WebUtility.UrlEncode(name) + "=" : "") + WebUtility.UrlEncode(value);
            }

            //url zusammenbauen
            if (!string.IsNullOrEmpty(Params))
            {
                // '?' is written only when at least one entry remains, so removing the last
                // parameter also removes the '?'.
                url += "?" + Params;
            }
            // The anchor is appended after the query, so it stays at the end.
            url += Anchor;
            return url;
        }

        /// <summary>
        /// Gibt den Value des Paramters "name" zurück. 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string? GetParamValue(string url, string name)
        {
            int i = url.IndexOf("#");
            if (i > 0)
            {
                url = url.Substring(0, i);
            }

            //Parameter der URL:
            if (url.IndexOf("?") > -1)
            {
                // Params:
                string[] ParamArr = url.Substring(url.IndexOf("?") + 1).Split('&');

                //Param-Array mit vorhandenen Parametern vergleichen:
                foreach (string sParam in ParamArr)
                {
                    // Entries without '=' are skipped, so a nameless value is never returned here.
                    if (sParam.IndexOf("=") > -1) //Param muss aus name=value bestehen!
                    {
                        string sName = sParam.Substring(0, sParam.IndexOf("="));
                        // Only the first '=' splits, so "a=1=2" gives "1=2". The value is returned
                        // raw, without URL decoding, and the name is compared undecoded.
                        string sValue = sParam.Substring(sParam.IndexOf("=") + 1);
                        if (string.Equals(sName, name, System.StringComparison.OrdinalIgnoreCase))
                        { //Geünschter Param. gefunden
                            // The first matching entry wins; later duplicates are ignored.
                            return sValue;
                        }
                    }
                }
            }
            // Null means no entry with that name and an '=' was found. A present but empty value
            // returns "".
            return null;
        }

        /// <summary>
        /// Gibt zu einer URL des aktuellen Requests einen Anker zurück
        /// Bei bereits vorhandenem Anker wird dieser überschrieben
        /// </summary>
        /// <param name="pRequest"></param>
        /// <param name="anchor"></param>
        /// <returns></returns>
        public static string GetUrlWithAnchor(HttpRequest pRequest, string anchor)
        {
            return GetUrlWithAnchor(pRequest.GetEncodedUrl(), anchor);
        }

        /// <summary>
        /// Gibt zu einer URL einen Anker zurück.
        /// Bei bereits vorhandenem Anker wird dieser überschrieben
        /// </summary>
        /// <param name="url"></param>
        /// <param name="anchor"></param>
        /// <returns></returns>
        public static string GetUrlWithAnchor(string url, string anchor)
        {
            //vorhandenen Anker entfernen
            int i = url.IndexOf("#");
            if (i > 0)
            {
                url = url.Substring(0, i);
            }

            //neuen Anker hinzufügen:
            return url + "#" + anchor;
        }

        /// <summary>
        /// prüft für den aktuellen Request, ob dieser ohne Parameternamen (also als "nameless" Param.)
        /// den Wert "value" fur übergeben bekommen hat
        /// </summary>
        /// <param name="pRequest"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ContainsNamelessUrlParameterValue(this HttpRequest pRequest, string value)
        {
            // ASP.NET Core parses "?foo" as key "foo" with an empty value, but "?foo=" parses the
            // same way, so both count as nameless. The key must match exactly, including case.
            if (pRequest.Query.Any(pair => (pair.Key == value && pair.Value.Any(s => string.IsNullOrEmpty(s)))))
            {
                return true;
            }
            return false;
        }
    }
}
