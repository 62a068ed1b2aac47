// Stand-in for the USB hard-key licence device (PenDriveHardKey). There is no such device here:
// every check refuses, and no key data is ever given.
namespace PenDriveHardKey
{
    public static class HardKeyResult
    {
        // 0 = no key found; the program takes only 2 as a key with stored data.
        public static int HardKeyResult_GlobalVar = 0;
        public static string HardKeyData_GlobalVar = string.Empty;
        public static string HardKeySerie_GlobalVar = string.Empty;
    }

    public class PenDriveHardKeyClass
    {
        public bool Start_Verifica_HardKey(string Reg_Key, int Check_Interval)
        {
            HardKeyResult.HardKeyResult_GlobalVar = 0;
            return false;
        }
    }
}
