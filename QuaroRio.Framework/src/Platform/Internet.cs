/*
 * Reports the connection type: Status always returns WIFI without calling the declared native
 * Internet_Status function.
 */
using System.Runtime.InteropServices;

namespace QuaroRio.Platform
{
    public class Internet
    {
        [DllImport("__Internal")] static extern int Internet_Status();

        public enum Type
        {
            NONE,
            WIFI,
            CARRIER
        }

        public static Type Status()
        {
            return Type.WIFI;
        }
    }
}
