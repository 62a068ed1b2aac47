/*
 * Runs a TCP client link to a radio at port 8002 and shows tracked positions and fence polygons on
 * a GMap.NET map. Conecta opens the socket and arms one asynchronous receive. Each completed
 * receive is parsed by Analiza_XNL, which runs the login handshake (opcodes 0x0002 → 0x0004,
 * 0x0005 → 0x0006, then 0x0007), acknowledges data messages and passes protocol-1 payloads to
 * Analiza_XCMP to update the receiving and transmitting flags. Each reply is staged in the shared
 * XNL_*_TX fields and then sent by Envia_XNL, which frames it through Envia_Dados_Socket. The map
 * half keeps up to ten fence polygons loaded from text files, lets the user click points into an
 * editable polygon, tests clicks against the first fence and moves integer-tagged markers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using BSE.Windows.Forms;
using Demo.WindowsForms.CustomMarkers;
using Demo.WindowsForms.Properties;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;

namespace MotoTRBO_OpenTrack
{
	public partial class Form1 : Form
	{
	  
		/// <summary>
		/// Returns true only when this call makes a new connection; it returns false when already
		/// connected, when the detected radio address is empty or differs from
		/// GlobalVar.str_RadioIP, or when the connect throws a SocketException.
		/// </summary>
		public bool Conecta()
		{
            bool RetValue = false;
            // Flag_Conectado_Socket is cleared only by Desconecta, so a new socket can be opened
            // only after a disconnect.
            if (Flag_Conectado_Socket == true) return (RetValue);
            
            bool Flag_Erro_IP = false;
            CapInterfaceRede Interface_Rede = new CapInterfaceRede();
            string IP_Captured = Interface_Rede.Captura_IPs();

            // An empty result from Captura_IPs means no matching interface was found; the error is
            // logged once and Flag_Sem_Interfaces keeps later calls quiet until a successful
            // connect clears it.
            if (IP_Captured == "")
            {
                if (!GlobalVar.Flag_Sem_Interfaces)
                {
                    GlobalVar.Flag_Sem_Interfaces = true;
                    string str = "ERRO: NÃO Encontrada nenhuma Interface MotoTRBO ";
                    Debug.WriteLine(str);
                }
                return (RetValue);
            }
            else if (IP_Captured != GlobalVar.str_RadioIP)
            {
                    // A mismatch between the detected and the configured address blocks the
                    // connection and puts a warning in the shared label text.
                    string str = "Aviso: IP Rádio MotoTRBO detectado: " + IP_Captured + ", DIFERENTE do IP Configurado: " + GlobalVar.str_RadioIP;
                    GlobalVar.str_Global_lblMessage = str;
                    Debug.WriteLine(str);                
                Flag_Erro_IP = true;
                return (RetValue);
            }
            
          
			try
			{
                GlobalVar.Flag_Erro_Conec = false;
                // The receive buffer is zeroed so bytes from an earlier session cannot be read as
                // part of a new frame.
                Flush_Buffer();

                if (!Flag_Erro_IP) GlobalVar.str_Global_lblMessage = "Conectando ao Rádio IP: " + GlobalVar.str_RadioIP + ", Por favor aguarde...";

                m_socClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                string IPRadio = GlobalVar.str_RadioIP;
                string PortRadio = "8002";
                // The port text is parsed in base 10, giving 8002.
                int PortNo = Convert.ToInt16(PortRadio, 10);

                IPAddress IpaddressRadio = IPAddress.Parse(IPRadio);

                IPEndPoint Radioipendpoint = new IPEndPoint(IpaddressRadio, PortNo);

                // Connect blocks until the link is made or throws; only SocketException is caught
                // below, so a parse error in the configured address leaves this method as an
                // exception.
                m_socClient.Connect(Radioipendpoint);

                if (m_socClient.Connected)
                {
                    GlobalVar.str_Global_lblMessage = "Conectado OK";
                    // The reconnect timer stops once linked and the broadcast timer starts, so the
                    // two do not run together after a connect.
                    tmrReconecSocket.Enabled = false;

                    GlobalVar.Flag_Sem_Interfaces = false;

                    // Only one receive is pending at a time; ReceiveData arms the next one after
                    // it has parsed the current buffer.
                    m_socClient.BeginReceive(bytes, 0, size, SocketFlags.None, new AsyncCallback(ReceiveData), m_socClient);
             
                    tmrRxMasterBRCST.Enabled = true;
                    
                    Flag_Conectado_Socket = true;
                    
                    RetValue =  true;

                }


			}
			catch (SocketException)
			{
                // Flag_Conectado_Socket stays false here, so the next Conecta call tries again
                // with a new socket.
                GlobalVar.Flag_Erro_Conec = true;
                m_socClient.Close();
 			}

            return (RetValue);

        }

		/// <summary>
		/// Clears the socket and XNL state flags and stops the broadcast timer, so a later Conecta
		/// starts again from the handshake; all exceptions are logged and swallowed.
		/// </summary>
		private void Desconecta()
		{
            try
            {
                if (Flag_Conectado_Socket == true)
                {
                    button8.Text = "Conectar";

                    // Clearing Flag_Rx_Mast_BRDCST makes the broadcast timer send its query again
                    // after a reconnect.
                    Flag_Rx_Mast_BRDCST = false;
                    Flag_Conectado_Socket = false;
                    Flag_Conectado_XNL = false;

                    tmrRxMasterBRCST.Enabled = false;

                    if (m_socClient.Connected)
                    {
                        m_socClient.Disconnect(true);
                    }
                    // Conecta opens a new socket, so this one is released.
                    m_socClient.Close();
                }
            }
            catch( Exception e)
            {
                Debug.WriteLine("Erro Desconecta() " + e.ToString());
            }
		}

        /// <summary>
        /// Completion callback for BeginReceive; each completed receive is parsed as a single frame
        /// starting at bytes[0].
        /// </summary>
        private void ReceiveData(IAsyncResult iar)
        {
            try
            {
                // A closed socket, or zero bytes when the radio closes the link, is handled as a
                // lost link, so the last frame is not parsed again.
                if(!m_socClient.Connected || m_socClient.EndReceive(iar) == 0) throw new SocketException((int)SocketError.Disconnecting);

                Analiza_XNL();

                // The next receive is armed only after parsing because both use the same bytes
                // buffer; arming it first could let new data overwrite the frame being parsed.
                if (m_socClient.Connected) m_socClient.BeginReceive(bytes, 0, size, SocketFlags.None, new AsyncCallback(ReceiveData), m_socClient);
            }
            catch (SocketException)
            {
                // Flag_EstavaConectado is set before Desconecta runs, because Desconecta clears
                // both flags that show a full link was up.
                if(Flag_Conectado_Socket & Flag_Conectado_XNL)Flag_EstavaConectado = true;
                Desconecta();
            }

        }

        /// <summary>
        /// Parses the frame in bytes: a 2-byte length prefix, a 12-byte header read from offsets 2
        /// to 13, then the payload from offset 14. Each big-endian field is stored high byte at
        /// index 1, so BitConverter reads it as a little-endian number.
        /// </summary>
        private void Analiza_XNL()
        {
            // JJ starts past the 2-byte length prefix that Envia_Dados_Socket also writes; after
            // the 11 pre-increments below it is 13, so the payload is read from offset 14.
            int JJ = 2;
            
            XNL_Opcode_RX[1] = bytes[JJ]; XNL_Opcode_RX[0] = bytes[++JJ];  XNL_Protocol_Id_RX[0] = bytes[++JJ]; XNL_Flags_RX[0] = bytes[++JJ];
            XNL_Dest_Adr_RX[1] = bytes[++JJ];  XNL_Dest_Adr_RX[0] = bytes[++JJ];  XNL_Source_Adr_RX[1] = bytes[++JJ]; XNL_Source_Adr_RX[0] = bytes[++JJ];
            XNL_Trans_Id_RX[1] = bytes[++JJ];  XNL_Trans_Id_RX[0] = bytes[++JJ]; XNL_Payload_Lenght_RX[1] = bytes[++JJ]; XNL_Payload_Lenght_RX[0] = bytes[++JJ];

            Flush_XNLPayload();

            // Example: header bytes 0x00 0x0C give a payload length of 12.
            int Bytes_PayLoad_RX_Size = BitConverter.ToInt16(XNL_Payload_Lenght_RX, 0);

            // A negative length, one larger than XNL_PayLoad_RX, or one that would read past bytes
            // leaves the frame unparsed; the payload buffer has already been zeroed by then.
            if (Bytes_PayLoad_RX_Size < 0 || Bytes_PayLoad_RX_Size > XNL_PayLoad_RX.Length || JJ + Bytes_PayLoad_RX_Size >= bytes.Length) return;

            for(int D = 0; D < Bytes_PayLoad_RX_Size  ;D++)
            {
                XNL_PayLoad_RX[D] = bytes[++JJ];
            }

            // Receiving a broadcast stops the timer that keeps sending opcode 0x0003 queries.
            if (Compara_Int(0x0002, XNL_Opcode_RX)  )//Master Broadcast
			{
                Flag_Rx_Mast_BRDCST = true;
                tmrRxMasterBRCST.Enabled = false;

                // Once Flag_Conectado_XNL is set, later broadcasts are not answered, so the
                // handshake is not restarted.
                if (!Flag_Conectado_XNL)
                {
                    XNL_Opcode_TX = System.BitConverter.GetBytes((UInt16)0x0004); 
                    XNL_Protocol_Id_TX[0] = 0x00; XNL_Flags_TX[0] = 0x00; 
                    // The reply is addressed back to the broadcast's source address, with a source
                    // address of zero.
                    XNL_Dest_Adr_TX[1] = XNL_Source_Adr_RX[1]; XNL_Dest_Adr_TX[0] = XNL_Source_Adr_RX[0];
                    XNL_Source_Adr_TX[1] = 0x00; XNL_Source_Adr_TX[0] = 0x00;
                    XNL_Trans_Id_TX[1] = 0x00; XNL_Trans_Id_TX[0] = 0x00;
                    XNL_Payload_Lenght_TX[1] = 0x00; XNL_Payload_Lenght_TX[0] = 0x00;
                    Envia_XNL();
                }
            }
			else if(Compara_Int(0x0005, XNL_Opcode_RX))
			{
                // Payload bytes 0 and 1 hold an address that is used as the source of the 0x0006
                // reply and of later acknowledgements.
                XNL_My_XNL_Addr[1] = XNL_PayLoad_RX[0];
                XNL_My_XNL_Addr[0] = XNL_PayLoad_RX[1];

                XNL_Opcode_TX = System.BitConverter.GetBytes((UInt16)0x0006);
                XNL_Protocol_Id_TX[0] = 0x00;
                XNL_Flags_TX[0] = 0x00;
                XNL_Dest_Adr_TX[1] = XNL_Source_Adr_RX[1];
                XNL_Dest_Adr_TX[0] = XNL_Source_Adr_RX[0];
                XNL_Source_Adr_TX[1] = XNL_My_XNL_Addr[1];
                XNL_Source_Adr_TX[0] = XNL_My_XNL_Addr[0];
                XNL_Trans_Id_TX[1] = 0x00;
                XNL_Trans_Id_TX[0] = 0x00;
                XNL_Payload_Lenght_TX[1] = 0x00;
                // The length of 12 matches the 4 fixed bytes at indices 8–11 plus the 8 encrypted
                // bytes at indices 0–7 of XNL_PayLoad_TX.
                XNL_Payload_Lenght_TX[0] = 0x0C;

                // XNL_PayLoad_TX is kept in reverse order, because Envia_XNL sends index 11 first;
                // these four bytes go out as 0, 0, 10, 1 just after the header.
                XNL_PayLoad_TX[11] = 0;
                XNL_PayLoad_TX[10] = 0;
                XNL_PayLoad_TX[9] = 10;
                XNL_PayLoad_TX[8] = 1;

                int PayloadRecPointer = 2;

                // Payload bytes 2–9 are loaded in reverse: payload[2] goes to Data_To_Encrypt[7]
                // and payload[9] to Data_To_Encrypt[0].
                for (int VV = 7; VV >= 0; VV--) Data_To_Encrypt[VV] = XNL_PayLoad_RX[PayloadRecPointer++];

                // Cypher works on the shared Data_To_Encrypt and Data_Encrypted fields, so it must
                // run between the load above and the copy below.
                Cypher();

                // Data_Encrypted[0..7] goes into TX indices 0–7, so on the wire the encrypted
                // bytes follow the four fixed bytes, last index first.
                for (int VV = 0; VV < 8; VV++) XNL_PayLoad_TX[VV] = Data_Encrypted[VV];

                Envia_XNL();
            }

			else if(Compara_Int(0x0007, XNL_Opcode_RX))
			{
                // Only a first payload byte of 0x01 completes the login; any other value leaves
                // Flag_Conectado_XNL false and the handshake unfinished.
                if (XNL_PayLoad_RX[0] == 0x01)
                {
                    // This byte becomes the high byte of the transaction id in every data
                    // acknowledgement.
                    XNL_Trans_Id_Base[0] = XNL_PayLoad_RX[1];

                    XNL_My_XNL_Addr[1] = XNL_PayLoad_RX[2];
                    // The address from this reply replaces the one taken from the 0x0005 message
                    // and is used as the source of later frames.
                    XNL_My_XNL_Addr[0] = XNL_PayLoad_RX[3];

                    Flag_Conectado_XNL = true;
                }
            }
			else if(Compara_Int(0x000B, XNL_Opcode_RX))//DATA MESSAGE
			{
                // The acknowledgement is sent for every data message, whatever protocol id it
                // carries, and before its payload is decoded.
                Envia_DATA_MSG_ACK();

                if (XNL_Protocol_Id_RX[0] == 0x01)
                {
                    Analiza_XCMP();
                }
			}

		}

        /// <summary>
        /// Decodes the payload of a protocol-1 data message and updates Flag_Recebendo and
        /// Flag_Transmitindo for call alert (1054) and emergency (1045) notifications; other
        /// opcodes change nothing.
        /// </summary>
        private void Analiza_XCMP()
        {  
            int z;

            byte[] XCMP_Header = new byte[2];

            // The working buffer is zeroed first, so any byte beyond the copied length reads as 0.
            for (z = 0; z < XCMP_Buffer.Length; z++) XCMP_Buffer[z] = 0;

            // The copy length is bounded by both buffers, so a header length longer than either
            // cannot overrun them.
            int XCMP_Len = Math.Min((int)BitConverter.ToInt16(XNL_Payload_Lenght_RX, 0), Math.Min(XCMP_Buffer.Length, XNL_PayLoad_RX.Length));

            for (z = 0; z < XCMP_Len; z++) XCMP_Buffer[z] = XNL_PayLoad_RX[z];

            XCMP_Header[1] = XCMP_Buffer[0];
            XCMP_Header[0] = XCMP_Buffer[1];

            UInt16 XCMP_OPCODE = BitConverter.ToUInt16(XCMP_Header, 0);
            // Masking with 4095 keeps the low 12 bits; for example 0xB41E becomes 0x041E, which is
            // 1054.
            XCMP_OPCODE &= 4095;

 
            if (XCMP_OPCODE == 1054)//Call Alert Notification
            {
                XCMP_Call_Type[0] = XCMP_Buffer[2];
                XCMP_Call_State[0] = XCMP_Buffer[3];
                XCMP_Remote_Adr_Type[0] = XCMP_Buffer[4];
                XCMP_Remote_Adr_Size[0] = XCMP_Buffer[5];
            
                // States 1 and 2 mark an incoming call; the remote address is then rebuilt from
                // the bytes after offset 5.
                if ((XCMP_Call_State[0] == 0x01) | (XCMP_Call_State[0] == 0x02))
                {
                    Flag_Recebendo = true;
                    Flag_Transmitindo = false;
                    for (z = 0; z < XCMP_Remote_Adr.Length; z++) XCMP_Remote_Adr[z] = 0;
                    z = XCMP_Remote_Adr_Size[0];
                    // A size larger than XCMP_Remote_Adr, or one that runs to the end of the
                    // buffer, is treated as 0, so no address bytes are copied and the address
                    // stays zeroed.
                    if (z > XCMP_Remote_Adr.Length || 5 + z >= XCMP_Buffer.Length) z = 0;
                    int Start = z;
                    // The address is copied in reverse: for size 3, Remote_Adr[0] gets Buffer[8],
                    // [1] gets Buffer[7] and [2] gets Buffer[6].
                    while (z != 0)
                    {
                        XCMP_Remote_Adr[Start - z] = XCMP_Buffer[5 + z];
                        z--;
                    }
                }
                else if ((XCMP_Call_State[0] == 0x03) | (XCMP_Call_State[0] == 0x07))
                {
                    // States 3 and 7 clear both flags; any other state leaves them as they were.
                    Flag_Recebendo = false;
                    Flag_Transmitindo = false;
                }
            }
            
            if (XCMP_OPCODE == 1045)//Emergency Alert Type Notification
            {
                byte[] EmergCallState = new byte[1];

                // Only the byte at offset 3 is read for this notification.
                EmergCallState[0] = XCMP_Buffer[3];

                // States 1 and 2 set the transmitting flag and 0 clears both flags; other values
                // change nothing.
                if ((EmergCallState[0] == 0x01) | (EmergCallState[0] == 0x02))
                {
                    Flag_Recebendo = false;
                    Flag_Transmitindo = true;
                }
                else if (EmergCallState[0] == 0x00)
                {
                    Flag_Recebendo = false;
                    Flag_Transmitindo = false;
                }
            }
        }

		/// <summary>
		/// Zeroes the whole receive buffer; Conecta calls it before opening the socket.
		/// </summary>
		private void Flush_Buffer()
		{
			for(int cnt=0; cnt < bytes.Length; cnt++)
			{
				bytes[cnt] = 0;
			}
		}

		/// <summary>
		/// Zeroes the payload buffer before each frame is parsed, so a shorter payload cannot keep
		/// bytes from an earlier one.
		/// </summary>
		private void Flush_XNLPayload()
		{
            for (int cnt = 0; cnt < XNL_PayLoad_RX.Length; cnt++)
			{
                XNL_PayLoad_RX[cnt] = 0;
			}
		}

        /// <summary>
        /// Reverses the array in place and returns the same instance; with an odd length the middle
        /// element stays where it is.
        /// </summary>
        private static byte[] ReverseBytes(byte[] inArray)
        {
            byte temp;
 
            int highCtr = inArray.Length - 1;
 
            for (int ctr = 0; ctr < inArray.Length / 2; ctr++)
            {
                temp = inArray[ctr];
                inArray[ctr] = inArray[highCtr];
                inArray[highCtr] = temp;
                highCtr -= 1;
            }
            return inArray;
        }

        /// <summary>
        /// Stages a 0x000C acknowledgement with an empty payload. Protocol id and flags are copied
        /// from the received frame and the reply goes back to its source.
        /// </summary>
        private void Envia_DATA_MSG_ACK()
        {
            XNL_Opcode_TX = BitConverter.GetBytes((UInt16)0x000C);
            XNL_Protocol_Id_TX[0] = XNL_Protocol_Id_RX[0];
            XNL_Flags_TX[0] = XNL_Flags_RX[0];
            XNL_Dest_Adr_TX[1] = XNL_Source_Adr_RX[1];
            XNL_Dest_Adr_TX[0] = XNL_Source_Adr_RX[0];
            XNL_Source_Adr_TX[1] = XNL_My_XNL_Addr[1];
            XNL_Source_Adr_TX[0] = XNL_My_XNL_Addr[0];
            // The transaction id combines the base byte from the 0x0007 reply (high) with the low
            // byte of the received transaction id.
            XNL_Trans_Id_TX[1] = XNL_Trans_Id_Base[0];
            XNL_Trans_Id_TX[0] = XNL_Trans_Id_RX[0];
            XNL_Payload_Lenght_TX[1] = 0x00;
            XNL_Payload_Lenght_TX[0] = 0x00;

            Envia_XNL();
        }

        /// <summary>
        /// Serialises the staged TX fields into a 12-byte big-endian header plus payload and passes
        /// it to Envia_Dados_Socket.
        /// </summary>
        private void Envia_XNL()
        {
            byte[] XNL_Buf_Envia = new byte[512];

            // Each TX field holds its high byte at index 1, so index 1 is written first to give
            // network byte order.
            XNL_Buf_Envia[0] = XNL_Opcode_TX[1];
            XNL_Buf_Envia[1] = XNL_Opcode_TX[0];
            XNL_Buf_Envia[2] = XNL_Protocol_Id_TX[0];
            XNL_Buf_Envia[3] = XNL_Flags_TX[0];
            XNL_Buf_Envia[4] = XNL_Dest_Adr_TX[1];
            XNL_Buf_Envia[5] = XNL_Dest_Adr_TX[0];
            XNL_Buf_Envia[6] = XNL_Source_Adr_TX[1];
            XNL_Buf_Envia[7] = XNL_Source_Adr_TX[0];
            XNL_Buf_Envia[8] = XNL_Trans_Id_TX[1];
            XNL_Buf_Envia[9] = XNL_Trans_Id_TX[0];
            XNL_Buf_Envia[10] = XNL_Payload_Lenght_TX[1];
            XNL_Buf_Envia[11] = XNL_Payload_Lenght_TX[0];

            int Bytes_To_Send;

            // With a zero length only the 12-byte header is sent.
            if (XNL_Payload_Lenght_TX[1] == 0x00 & XNL_Payload_Lenght_TX[0] == 0x00) Bytes_To_Send = 12;
            else
            {
                // Only the low length byte is added to the size, so a payload counts as at most
                // 255 bytes here.
                Bytes_To_Send = 12 + XNL_Payload_Lenght_TX[0];
                int i;
                // The payload is read from index 11 down; for the 12-byte 0x0006 reply this sends
                // indices 11 to 0 in that order.
                int Payload_Index = 11;
                for( i = 12; i < Bytes_To_Send; i++) XNL_Buf_Envia[i] = XNL_PayLoad_TX[Payload_Index--];
            }
            Envia_Dados_Socket(XNL_Buf_Envia, Bytes_To_Send);
        }

        /// <summary>
        /// Prefixes the frame with its length as 2 big-endian bytes and sends it; when the socket
        /// is not connected nothing is sent, and any exception is swallowed.
        /// </summary>
        private void Envia_Dados_Socket(byte[] Dados, int size)
        {
            try
            {
                if (!m_socClient.Connected)
                {
                    return;
                }

                int JJ = 0;
                int send;
                byte[] Temp_var = new byte[512];
                byte[] Pack_Size_Mototrbo = new byte[2];

                // The low two bytes of the little-endian int give the prefix; for size 24 the
                // bytes sent are 0x00 then 0x18.
                Pack_Size_Mototrbo = BitConverter.GetBytes(size);
                Temp_var[0] = Pack_Size_Mototrbo[1];
                Temp_var[1] = Pack_Size_Mototrbo[0];


                // The frame is copied in after the 2-byte prefix, so size may be at most 510 to
                // fit the 512-byte buffer.
                for (send = 2; send < (size + 2); send++)
                {
                    Temp_var[send] = Dados[send - 2];
                }
                // The count Send returns is stored but not checked against size + 2.
                JJ = m_socClient.Send(Temp_var, size + 2, SocketFlags.None);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each tick, until a broadcast arrives, sends a 0x0003 query with an empty payload;
        /// Conecta enables the timer and Analiza_XNL or Desconecta disables it.
        /// </summary>
        private void tmrRxMasterBRCST_Tick(object sender, EventArgs e)
        {
            if (!Flag_Rx_Mast_BRDCST)
            {
                XNL_Opcode_TX = BitConverter.GetBytes((UInt16)0x0003);
                XNL_Protocol_Id_TX[0] = 0x00; XNL_Flags_TX[0] = 0x00;
                // The destination is the source of the last frame received, which may still be
                // zero if nothing has arrived since start.
                XNL_Dest_Adr_TX[1] = XNL_Source_Adr_RX[1]; XNL_Dest_Adr_TX[0] = XNL_Source_Adr_RX[0];
                XNL_Source_Adr_TX[1] = 0x00; XNL_Source_Adr_TX[0] = 0x00;
                XNL_Trans_Id_TX[1] = 0x00; XNL_Trans_Id_TX[0] = 0x00;
                XNL_Payload_Lenght_TX[1] = 0x00; XNL_Payload_Lenght_TX[0] = 0x00;
                Envia_XNL(); 
            }
        }
          
        /// <summary>
        /// Tests whether a point lies inside the polygon using even-odd ray casting: each edge that
        /// spans pointLng and whose latitude at that longitude is below pointLat flips the result.
        /// Fewer than one vertex gives false.
        /// </summary>
        public bool FindPoint(double pointLat, double pointLng, List<PointLatLng> PontosPolig)
        {
            // Number of points in polygon
            int PolySides = PontosPolig.Count();

            int i, j;
            i = 0;
            // j trails i by one vertex, starting at the last, so the closing edge from the last
            // vertex back to the first is also tested.
            j = PolySides - 1;

            bool oddNodes = false;

            for (i = 0; i < PolySides; i++)
            {
                // One endpoint is strictly below pointLng and the other is at or above it, so a
                // vertex lying exactly on the ray is counted once, and the two longitudes always
                // differ in the division below.
                if (PontosPolig[i].Lng < pointLng && PontosPolig[j].Lng >= pointLng || PontosPolig[j].Lng < pointLng && PontosPolig[i].Lng >= pointLng)
                {
                    // Example with the square (0,0), (0,10), (10,10), (10,0) and point (5,5): the
                    // edge at latitude 0 crosses below 5 and flips once, the edge at latitude 10
                    // does not, so the result is true.
                    if (PontosPolig[i].Lat + (pointLng - PontosPolig[i].Lng) / (PontosPolig[j].Lng - PontosPolig[i].Lng) * (PontosPolig[j].Lat - PontosPolig[i].Lat) < pointLat)
                    {
                        oddNodes = !oddNodes;
                    }
                }

                j = i;
            }
            
            return oddNodes;
        }

        /// <summary>
        /// Rebuilds the edited polygon from the GMapMarkerRect markers in the polygons overlay, in
        /// the order they were added; other marker types are skipped for points but still get the
        /// "EditPolig" tag.
        /// </summary>
        private void RegeneratePolygon()
        {
            List<PointLatLng> points = new List<PointLatLng>();

            string polygonName = "polygonName";
            foreach (GMapMarker m in polygons.Markers)
            {
                m.Tag = "EditPolig";
                if (m is GMapMarkerRect)
                {
                    points.Add(m.Position);
                }
            }

            // The first call creates the polygon and adds it to the overlay; later calls replace
            // its points.
            if (polygon == null)
            {
                polygon = new GMapPolygon(points, polygonName);
                polygon.IsHitTestVisible = true;
                polygon.Tag = "Cerca: " + CercaNome_str;
                polygons.Polygons.Add(polygon);
            }
            else
            {

                polygon.Points.Clear();
                polygon.Points.AddRange(points);
                // If the overlay's polygon list has been emptied, the same polygon object is added
                // back; otherwise only its screen position is recomputed.
                if (polygons.Polygons.Count == 0)
                {
                    polygons.Polygons.Add(polygon);
                }
                else
                {
                    gMapControl1.UpdatePolygonLocalPosition(polygon);
                }
            }
        }
          
        /// <summary>
        /// Reads fence points from a text file and, when Carrega_Na_Tela is set, shows them in the
        /// first free slot of polygon1 to polygon10. Returns false only when the file does not
        /// exist.
        /// </summary>
        public bool LoadPoints(string polygonFile, string polygonName, bool Carrega_Na_Tela)
        {
            if (!File.Exists(polygonFile)) return false;
            
            int P1,P2;
            double Latof = 0, Lngof = 0;

            using (StreamReader Polygon_Read = new StreamReader(polygonFile))
            {
                // LoadedPoints is shared; it is cleared here before parsing and again after a
                // fence is shown.
                LoadedPoints.Clear();
                while (!Polygon_Read.EndOfStream)
                {
                    string line = Polygon_Read.ReadLine();

                    // Lines without "{Lat=" are ignored; a matching line also needs ", Lng=" for
                    // the substrings below.
                    P1 = line.IndexOf("{Lat=");

                    if (P1 > -1)
                    {
                        P2 = line.IndexOf(", Lng=");
                        Latof = (Convert.ToDouble(line.Substring(P1 + 5, P2 - (P1 + 5))));
                        // The length stops one character short of the line's end, dropping the
                        // closing brace and giving "-46.6".
                        Lngof = (Convert.ToDouble(line.Substring(P2 + 6, line.Length - (P2 + 7))));
                        PointLatLng Localpoint = new PointLatLng(Latof, Lngof);
                        LoadedPoints.Add(Localpoint);
                    }
                }
                Polygon_Read.Close();
            }

            // When nothing is to be shown, the parsed points stay in LoadedPoints for the caller
            // to use.
            if (!Carrega_Na_Tela) return true;

            // An alpha of 0 leaves the fence unfilled; only the outline is drawn, 2 pixels wide at
            // alpha 155.
            Brush Cor_Fill = new SolidBrush(Color.FromArgb(0, Color.White));
            Pen Cor_Pen = new Pen(Color.FromArgb(155, Color.MidnightBlue), 2);

            // Slots are filled from polygon1 onward, so the first fence loaded is the one that
            // click tests use.
            if (polygon1 == null)
            {
                polygon1 = new GMapPolygon(LoadedPoints, polygonName);
                polygon1.IsHitTestVisible = true;
                polygon1.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon1);
                polygon1.Fill = Cor_Fill;
                polygon1.Stroke = Cor_Pen;
            }
            else if (polygon2 == null)
            {
                polygon2 = new GMapPolygon(LoadedPoints, polygonName);
                polygon2.IsHitTestVisible = true;
                polygon2.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon2);
                polygon2.Fill = Cor_Fill;
                polygon2.Stroke = Cor_Pen;
            }
            else if (polygon3 == null)
            {
                polygon3 = new GMapPolygon(LoadedPoints, polygonName);
                polygon3.IsHitTestVisible = true;
                polygon3.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon3);
                polygon3.Fill = Cor_Fill;
                polygon3.Stroke = Cor_Pen;
            }
            else if (polygon4 == null)
            {
                polygon4 = new GMapPolygon(LoadedPoints, polygonName);
                polygon4.IsHitTestVisible = true;
                polygon4.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon4);
                polygon4.Fill = Cor_Fill;
                polygon4.Stroke = Cor_Pen;
            }
            else if (polygon5 == null)
            {
                polygon5 = new GMapPolygon(LoadedPoints, polygonName);
                polygon5.IsHitTestVisible = true;
                polygon5.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon5);
                polygon5.Fill = Cor_Fill;
                polygon5.Stroke = Cor_Pen;
            }
            else if (polygon6 == null)
            {
                polygon6 = new GMapPolygon(LoadedPoints, polygonName);
                polygon6.IsHitTestVisible = true;
                polygon6.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon6);
                polygon6.Fill = Cor_Fill;
                polygon6.Stroke = Cor_Pen;
            }
            else if (polygon7 == null)
            {
                polygon7 = new GMapPolygon(LoadedPoints, polygonName);
                polygon7.IsHitTestVisible = true;
                polygon7.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon7);
                polygon7.Fill = Cor_Fill;
                polygon7.Stroke = Cor_Pen;
            }
            else if (polygon8 == null)
            {
                polygon8 = new GMapPolygon(LoadedPoints, polygonName);
                polygon8.IsHitTestVisible = true;
                polygon8.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon8);
                polygon8.Fill = Cor_Fill;
                polygon8.Stroke = Cor_Pen;
            }
            else if (polygon9 == null)
            {
                polygon9 = new GMapPolygon(LoadedPoints, polygonName);
                polygon9.IsHitTestVisible = true;
                polygon9.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon9);
                polygon9.Fill = Cor_Fill;
                polygon9.Stroke = Cor_Pen;
            }
            else if (polygon10 == null)
            {
                polygon10 = new GMapPolygon(LoadedPoints, polygonName);
                polygon10.IsHitTestVisible = true;
                polygon10.Tag = "Cerca: " + polygonName;
                polygons.Polygons.Add(polygon10);
                polygon10.Fill = Cor_Fill;
                polygon10.Stroke = Cor_Pen;
            }
            else
            {
                // With all ten slots taken, the error box is shown and the method still returns
                // true.
                MessageBox.Show("Excedido Número Máximo de cercas ativas carregadas (máx. " + NUMERO_MAXIMO_POLIGONS.ToString() + ")",
                    ".:: ERRO ::.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            LoadedPoints.Clear();
            return true;
        }
        
        /// <summary>
        /// Finds the marker whose integer Tag equals id, as set by AddMarker or AddMarkerLandMark,
        /// and moves it and updates its tooltip; with no match nothing changes.
        /// </summary>
        public void UpdateMarkerPosition(double lat, double lng, int id, String toolTip, Color Cor_ToolTip)
        {
            foreach (GMarkerGoogle m in objects.Markers)
            {
                if (m.Tag != null)
                {
                    // Landmark tags share this integer space with ids, so the first marker with a
                    // matching number is the one updated.
                    if ((int)m.Tag == id)
                    {
                        m.Position = new PointLatLng(lat, lng);
                        m.ToolTip.Stroke.Color = Cor_ToolTip;
                        m.ToolTipText = toolTip;
                        break;
                    }
                }
            }
        }
         
        /// <summary>
        /// Adds a marker whose tooltip is always visible and whose Tag holds id, so
        /// UpdateMarkerPosition can find it later.
        /// </summary>
        public void AddMarker(double lat, double lng, int id, String toolTip, Bitmap bmp, Color Cor_ToolTip)
        {
            GMarkerGoogle marker = new GMarkerGoogle(new PointLatLng(lat, lng), bmp);
            objects.Markers.Add(marker);
              
            marker.ToolTip = new GMapRoundedToolTip(marker);
           
            marker.ToolTipText = toolTip;
            marker.ToolTip.Stroke.Color = Cor_ToolTip; 
            // Always mode keeps the label on screen without hovering.
            marker.ToolTipMode = MarkerTooltipMode.Always;
            marker.Tag = id;
        }

        public void AddMarkerLandMark(double lat, double lng, int TAG, String toolTip, Bitmap bmp)
        {
            GMarkerGoogle marker = new GMarkerGoogle(new PointLatLng(lat, lng), bmp);

            objects.Markers.Add(marker);

            marker.ToolTip = new GMapBaloonToolTip(marker);
            marker.ToolTipText = toolTip;
            // Landmark labels appear only on mouse-over, unlike the tracked markers.
            marker.ToolTipMode = MarkerTooltipMode.OnMouseOver;
            marker.Tag = TAG;
        }
         
        /// <summary>
        /// On a left click, moves currentMarker to the clicked point and then, depending on state,
        /// adds a polygon edit point or tests the point against the first fence.
        /// </summary>
        private void MainMap_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isMouseDown = true;

                // When currentMarker is hidden it is not moved, so the steps below use its
                // previous position.
                if (currentMarker.IsVisible)
                {
                    currentMarker.Position = gMapControl1.FromLocalToLatLng(e.X, e.Y);
                    GPoint PixelEstimado = gMapControl1.MapProvider.Projection.FromLatLngToPixel(currentMarker.Position.Lat, currentMarker.Position.Lng, (int)gMapControl1.Zoom);
                    GPoint Tile = gMapControl1.MapProvider.Projection.FromPixelToTileXY(PixelEstimado);
                }

                // In edit mode each click adds a small blue pin wrapped in a GMapMarkerRect; only
                // the GMapMarkerRect markers become polygon points.
                if (FLAG_EDIT_POLIG)
                {
                    GMarkerGoogle m = new GMarkerGoogle(currentMarker.Position, GMarkerGoogleType.blue_small);
                    GMapMarkerRect mBorders = new GMapMarkerRect(currentMarker.Position);
                    {
                        mBorders.InnerMarker = m;

                        // The tag is the number of points the polygon already has, so it gives the
                        // new point's index; before the polygon exists the tag is left unset.
                        if (polygon != null) mBorders.Tag = polygon.Points.Count;
                        
                        mBorders.ToolTipMode = MarkerTooltipMode.Always;

                        Placemark Endereco = null;

                        GeoCoderStatusCode status;
                        // Reverse geocoding uses the Google provider; if it fails or returns
                        // nothing, the tooltip shows the raw coordinates instead.
                        var pm = GMapProviders.GoogleMap.GetPlacemark(currentMarker.Position, out status);
                        if (status == GeoCoderStatusCode.G_GEO_SUCCESS && pm != null)
                        {
                            Endereco = pm;
                        }

                        if (Endereco != null)
                        {
                            m.ToolTipText = Endereco.Address;
                        }
                        else
                        {
                            m.ToolTipText = currentMarker.Position.ToString();
                        }
                    }

                    polygons.Markers.Add(m);
                    polygons.Markers.Add(mBorders);
                    // The first point only sets the flag; the polygon is built from the second
                    // click on.
                    if (FLAG_EDIT_POLIG_FIRST_POINT)
                        FLAG_EDIT_POLIG_FIRST_POINT = false;
                    else
                        RegeneratePolygon();
                }

                // With the checkbox ticked and editing off, each click reports whether the point
                // is inside the fence.
                if (checkBox1.Checked)
                {
                    if (!FLAG_EDIT_POLIG && polygon1 != null)
                    {
                        // Only polygon1 is tested, so a fence must be loaded into the first slot;
                        // with none loaded the click is not tested.
                        List<PointLatLng> Pontos = polygon1.Points;

                        bool isInsideThePolygon = FindPoint(currentMarker.Position.Lat, currentMarker.Position.Lng, Pontos);

                        if (isInsideThePolygon) MessageBox.Show("Dentro");
                        else MessageBox.Show("FORA !");
                    }
                }
            }
        }
         
        private void MainMap_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
    }
}
