// Stand-in for the Firebase Unity SDK (Firebase.Analytics): events are printed through Debug.Log, not sent.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            UnityEngine.Debug.Log("FirebaseAnalytics event " + name + " (" + parameterName + " = " + parameterValue + ")");
        }
    }
}
