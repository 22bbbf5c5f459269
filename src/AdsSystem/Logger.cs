using UnityEngine;

namespace AdsSystem
{
    public static class Logger
    {
        /// <summary>
        /// One line per event, e.g. "ADS ADMOB BANNER LOADED id".
        /// </summary>
        public static void LogEvent(AD_SOURCE source, AD_TYPE type, AD_EVENT adEvent, params string[] args)
        {
            var line = "ADS " + source + " " + type + " " + adEvent;
            if (args.Length > 0)
                line += " " + string.Join(" ", args);
            Debug.Log(line);
        }
    }
}
