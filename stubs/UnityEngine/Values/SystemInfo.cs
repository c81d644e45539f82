// Stand-in for Unity 4's UnityEngine.SystemInfo: only the device id, stable on one machine and user.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + System.Environment.UserName);
                return System.Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(data)).ToLowerInvariant();
            }
        }
    }
}
