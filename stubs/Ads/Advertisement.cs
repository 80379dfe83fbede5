// Stands in for the Unity Ads service (UnityEngine.Advertisements): one ad at a time, each finishing after a short real-time wait.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        const float AdSeconds = 1f;
        static string _showing;
        static float _showStart = float.NegativeInfinity;

        // An ad can be shown while no other is showing (for AdSeconds of unscaled time from its start).
        public static bool IsReady(string placementId)
        {
            return Time.unscaledTime < _showStart || Time.unscaledTime >= _showStart + AdSeconds;
        }

        // Reports Finished after AdSeconds of unscaled time, or Failed (on the next frame) while another ad is showing.
        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId))
            {
                Debug.Log("Advertisement: " + placementId + " failed, " + _showing + " is showing");
                Engine.Invoke(() => { Report(options, ShowResult.Failed); });
                return;
            }
            _showing = placementId;
            _showStart = Time.unscaledTime;
            Debug.Log("Advertisement: showing " + placementId);
            Engine.Invoke(() =>
            {
                Debug.Log("Advertisement: " + placementId + " finished");
                Report(options, ShowResult.Finished);
            }, AdSeconds, true);
        }

        static void Report(ShowOptions options, ShowResult result)
        {
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public enum ShowResult
    {
        Failed,
        Finished
    }
}
