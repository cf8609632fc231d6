// Stand-in for Unity's Android bridge and the game's Android activity: sign-in answers with a user id, billing answers unpaid.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args)
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>"currentActivity" is the activity stand-in.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new Activity();
        }
    }

    /// <summary>Answers as the Android side does, by UnitySendMessage to the object named "Android".</summary>
    internal class Activity : AndroidJavaObject
    {
        /// <summary>Billing answers unpaid; only a test's own call may switch it to paid.</summary>
        internal static bool paid;

        public override void Call(string methodName, params object[] args)
        {
            string arg = args.Length > 0 ? (string)args[0] : "";
            if (methodName == "Login")
                UnitySendMessage("SDKLoginSuccess", "sdk-" + (arg == "" ? "guest" : arg));
            else if (methodName == "Pay")
            {
                if (paid)
                    UnitySendMessage("PaySuccess", arg);
                else
                    UnitySendMessage("DebugTip", "支付未完成");
            }
        }

        static void UnitySendMessage(string method, string value)
        {
            GameObject.Find("Android").SendMessage(method, value);
        }
    }
}
