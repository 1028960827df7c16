// Stand-in for the attribution service's SDK (AppsFlyer): once the install's conversion data (JSON) arrives, it goes to the listener that asked for it.
namespace AppsFlyerSDK
{
    public interface IAppsFlyerConversionData { void onConversionDataSuccess(string conversionData); }

    public static class AppsFlyer
    {
        private static IAppsFlyerConversionData listener;
        public static void getConversionData(IAppsFlyerConversionData l) => listener = l;
        // The service's side: the data has arrived.
        public static void Arrive(string conversionData) => listener?.onConversionDataSuccess(conversionData);
    }
}
