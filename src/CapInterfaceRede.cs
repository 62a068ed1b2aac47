using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace MotoTRBO_OpenTrack
{
    // Finds the radio on this PC's network interfaces: the radio is the first host of an
    // interface's subnet (x.x.x.1, the PC being the radio + 1).
    public class CapInterfaceRede
    {
        // The radio's address; where several, the one equal to the configured radio IP; "" for none.
        public string Captura_IPs()
        {
            List<string> Radios = new List<string>();
            foreach (NetworkInterface Interface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Linux reports the loopback interface's state as Unknown.
                if (Interface.OperationalStatus != OperationalStatus.Up && Interface.NetworkInterfaceType != NetworkInterfaceType.Loopback) continue;

                foreach (UnicastIPAddressInformation Endereco in Interface.GetIPProperties().UnicastAddresses)
                {
                    if (Endereco.Address.AddressFamily != AddressFamily.InterNetwork || Endereco.IPv4Mask == null) continue;
                    byte[] Ip = Endereco.Address.GetAddressBytes();
                    byte[] Mascara = Endereco.IPv4Mask.GetAddressBytes();
                    for (int i = 0; i < 4; i++) Ip[i] &= Mascara[i];
                    Ip[3] += 1;
                    Radios.Add(new IPAddress(Ip).ToString());
                }
            }

            if (Radios.Contains(GlobalVar.str_RadioIP)) return GlobalVar.str_RadioIP;
            return Radios.Count > 0 ? Radios[0] : "";
        }
    }
}
