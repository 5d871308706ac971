// Stand-in for the Gappalytics library, which the package registry here does not serve. It holds
// only the members that the program calls. An analytics service is not rebuilt: Send sends nothing.
namespace Gappalytics.Core
{
    public class AnalyticsSession
    {
        public AnalyticsSession(string domain, string trackingCode)
        {
        }

        public PageViewRequest CreatePageViewRequest(string page, string title)
        {
            return new PageViewRequest();
        }
    }

    public class PageViewRequest
    {
        public void Send()
        {
        }
    }
}
