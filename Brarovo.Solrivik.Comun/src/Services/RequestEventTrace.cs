/*
 * Times a named request and records its duration as a coarse bucket label rather than exact
 * milliseconds. CreateAndStartTimer builds an instance and starts its stopwatch. The caller later
 * calls StopTimer, which stops timing and adds the label under "RANGE" to the properties. The
 * finished object can then be passed to Tracker.TrackEvent like any other IEventTrace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Brarovo.Solrivik.Comun.Services
{
    public class RequestEventTrace : IEventTrace
    {
        private string requestName;
        private Stopwatch stopwatch;
        private Dictionary<string, string> properties = new Dictionary<string, string>();


        public RequestEventTrace(string requestName)
        {
            this.requestName = requestName;
            stopwatch = new Stopwatch();
        }


        public string Name
        {
            get { return requestName; }
        }


        public IDictionary<string, string> Properties
        {
            get { return properties; }
        }


        public void Start()
        {
            stopwatch.Start();
        }


        public void StopTimer()
        {
            stopwatch.Stop();
            var range = GetRange(stopwatch.ElapsedMilliseconds);
            // Dictionary.Add throws if "RANGE" is already present, so StopTimer can succeed only
            // once per instance.
            properties.Add("RANGE", range);
        }


        private static string GetRange(long milliseconds)
        {
            // This default covers 20000 ms and above. Each branch tests only an upper bound, so
            // every lower bound is inclusive: 1000 ms falls in ">1s & <1.5s" and 499 ms in
            // "<0.5s".
            string rangeTime = "20+s";

            if (milliseconds < 500)
                rangeTime = "<0.5s";
            else if (milliseconds < 1000)
                rangeTime = ">0.5s & <1s";
            else if (milliseconds < 1500)
                rangeTime = ">1s & <1.5s";
            else if (milliseconds < 2000)
                rangeTime = ">1.5s & <2s";
            else if (milliseconds < 5000)
                rangeTime = ">2s & <5s";
            else if (milliseconds < 10000)
                rangeTime = ">5s & <10s";
            else if (milliseconds < 15000)
                rangeTime = ">10s & <15s";
            else if (milliseconds < 20000)
                rangeTime = ">15S & <20s";

            return rangeTime;
        }


        public static RequestEventTrace CreateAndStartTimer(string requestName)
        {
            // A null or empty name returns null instead of a started trace, so callers must check
            // the result before calling StopTimer.
            if (String.IsNullOrEmpty(requestName))
                return null;

            var requestEventTrace = new RequestEventTrace(requestName);
            requestEventTrace.Start();
            return requestEventTrace;
        }
    }
}
