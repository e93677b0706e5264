// Stands in for the phone's com.velnovan.bridge.PhoneManager: the device facts the game asks for.
namespace com.velnovan.bridge
{
    public class PhoneManager
    {
        static readonly PhoneManager instance = new PhoneManager();

        public static PhoneManager GetInstance()
        {
            return instance;
        }

        public string GetDeviceID()
        {
            return "0000000000000000";
        }
    }
}
