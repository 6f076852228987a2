// The maker's library (MTProtocol): CProtocol, the library's start (response folder, cross-promotion data).
using UnityEngine;

namespace MTProtocol
{
    public class CProtocol
    {
        // persistentDataPath + "/": where saved answers and the screenshot live.
        public static string m_response_directory;

        // Returns 0 (there is no failure to report); also starts CAdData, which queues its request.
        public static int Initialize()
        {
            m_response_directory = Application.persistentDataPath + "/";
            CAdData.Initialize();
            return 0;
        }
    }
}
