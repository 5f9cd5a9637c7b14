/*
 * Analytics contract in which every operation returns a bool; LogEvent takes optional string
 * key-value parameters that default to null.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IGoogleAnalyticsV4Service
    {
        bool AnalyticsSetup();

        bool AnalyticsEnable();

        bool AnalyticsDisable();

        bool AnalyticsSetId(string id);
        bool AnalyticsSetUserProp(string prop, string value);
        bool AnalyticsLogEvent(string eventName, IDictionary<string, string> keyValues = null);
    }
}
