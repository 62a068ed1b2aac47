namespace MotoTRBO_OpenTrack
{
    // Values shared by the form, its timers and the socket callbacks.
    public static class GlobalVar
    {
        public const string ApplicationName = "MotoTRBO OpenTrack";
        public const string AppCryptoKey = "MotoTRBO_OpenTrack";

        // Radio link
        public static string str_RadioIP = string.Empty;
        public static string str_LocalIP = string.Empty;
        public static string REDE_CAI = string.Empty;
        public static string UDP_Port = "4001";
        public static string ARS_UDP_Port = "4005";
        public static int Tempo_Atualizacao;

        // Screen texts built off the UI thread
        public static string MostraTextoARSstring = string.Empty;
        public static string str_Global_lblMessage = string.Empty;

        public static bool Flag_Sem_Interfaces;
        public static bool Flag_Erro_Conec;
        public static bool FlagAutoZoomMovel;
        public static bool Flag_AutoConnect;
    }
}
