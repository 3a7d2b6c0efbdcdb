// Stand-in for the phone's on-screen keyboard: the host types into the one that is open and finishes it.
namespace UnityEngine
{
    public class iPhoneKeyboard
    {
        internal static iPhoneKeyboard open;
        public string text;
        public bool done;

        public static iPhoneKeyboard Open(string text) => open = new iPhoneKeyboard { text = text };
    }
}
