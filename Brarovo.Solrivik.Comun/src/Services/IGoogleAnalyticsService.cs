/*
 * Google Analytics contract: native setup with a platform context, initialization with a tracking
 * id and device, login dimensions, page views and events.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IGoogleAnalyticsService
    {
        void InitializeNative(object context);

        void Initialize(string trackId, string device);

        void SetAnalyticsLoginDimensions(IEnumerable<Dimension> dimensions);

        void SetAnalyticsPageView(PageTrack pageTrack);

        void SetAnalyticsEvent(EventTrack eventTrack);
    }
}
