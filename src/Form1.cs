/*
 * Tracks two-way radios on a GMap.NET map from two UDP listeners. One listener takes registration
 * datagrams: a new unit is answered with an acknowledgement and a triggered location request, and
 * its ID and time go into two parallel lists. The other takes location reports: it decodes the
 * unit ID, latitude and longitude, looks the unit up in a bound table for name, image and fence,
 * then moves or adds its marker and appends the point to a daily GPX file. Both listeners post
 * their next receive only after handling a datagram, and both take the same lock. A one-second UI
 * timer copies shared status text into controls. Cypher runs an external tool on eight bytes and
 * waits for its output file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using BSE.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;

namespace MotoTRBO_OpenTrack
{    
    public partial class Form1 : Form
    {
        private System.ComponentModel.IContainer components = null;

        Timer tmrReconecSocket = new Timer();
        Timer Timer_ProgramCheckKey = new Timer();

        byte[] bytes = new byte[1024];
        
        int size = 1024;

        // XNL Data Variables
        byte[] XNL_Buffer = new byte[1024];

        // XCMP Data Variables
        byte[] XCMP_Buffer = new byte[1024];

        #region Fields

        /// <summary>
        /// Overlay for the centre arrow marker; it is added to the map after the other overlays.
        /// </summary>
        readonly GMapOverlay top = new GMapOverlay();
        internal readonly GMapOverlay objects = new GMapOverlay("objects");
        internal readonly GMapOverlay routes = new GMapOverlay("routes");

        internal readonly GMapOverlay polygons = new GMapOverlay("polygons");

        private int NUMERO_MAXIMO_POLIGONS = 10;

        private readonly System.Random rnd = new System.Random();

        #endregion

        /// <summary>
        /// Flags and text shared between handlers and the one-second timer.
        /// </summary>
        string mobileGpsLog = string.Empty;
        bool isMouseDown = false;
        
        bool FLAG_EDIT_POLIG = false;
        bool FLAG_EDIT_POLIG_FIRST_POINT = false;
        /// <summary>
        /// When set, the next timer tick shows StrAvisoOutFence in the warning panel and clears the
        /// flag, so each set gives one display.
        /// </summary>
        bool FLAG_OUT_FENCE = false;
        string StrAvisoOutFence = string.Empty;

        /// <summary>
        /// IDs that already have a marker: Analiza_UDP moves the marker when the ID is here, and
        /// otherwise creates one and appends the ID.
        /// </summary>
        List<int> listMoveisNoMapaList = new List<int>();
        /// <summary>
        /// Parallel with listMoveisRegARS_HR: index i of one list matches index i of the other.
        /// Every add and remove here touches both lists together, and both UDP handlers lock this
        /// list while they work.
        /// </summary>
        List<int> listMoveisRegARS_ID = new List<int>();
        List<DateTime> listMoveisRegARS_HR = new List<DateTime>();

        List<PointLatLng> LoadedPoints = new List<PointLatLng>();

        List<string> CercasLista = new List<string>();
        /// <summary>
        /// Selects which location request template Envia_P_Radio sends.
        /// </summary>
        int TIPO_CHAMADA_TRIG_LRRP = 1;
        int TIPO_CHAMADA_IMMED_LRRP = 2;
        /// <summary>
        /// Tells Processa_ARS_Registration whether a known ID came from the unit's own registration
        /// or from a position report.
        /// </summary>
        int TIPO_REGISTRO_MSU_REQUEST = 1;
        int TIPO_REGISTRO_RX_LOCALIZA = 2;

        /// <summary>
        /// Both paths use the static appPath, which is set before any instance field, so they
        /// always start from the program folder.
        /// </summary>
        string imagesPath = Path.Combine(appPath, "Imagens") + Path.DirectorySeparatorChar;
        string cercasPath = Path.Combine(appPath, "Cercas") + Path.DirectorySeparatorChar;

        /// <summary>
        /// Windows Forms timers raise Tick on the UI thread, which is why control updates are made
        /// from myTimer.
        /// </summary>
        System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer ExpirouDemonstracaoTimer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer ConexaoTempoTentarTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Cap on registered units. While it is 0, Processa_ARS_Registration rejects every new ID,
        /// because Count &lt; 0 never holds.
        /// </summary>
        private int MoveisMaximo = 0;

        #region "Licenca de Soft. de Programa"
        
        // Make sure this matches the registration key on the hard key
        string Program_Reg_Key = "1234";

        int Program_RegKey_Check_Interval = 5000;

        #endregion
        
        /// <summary>
        /// Each array has the width of one header field. The payload arrays hold up to 512 bytes.
        /// </summary>
        byte[] Packet_Size_RX = new byte[2];
        byte[] XNL_Opcode_RX = new byte[2]; 
        byte[] XNL_Protocol_Id_RX = new byte[1]; 
        byte[] XNL_Flags_RX = new byte[1];
        byte[] XNL_Dest_Adr_RX = new byte[2]; 
        byte[] XNL_Source_Adr_RX = new byte[2];
        byte[] XNL_Trans_Id_RX = new byte[2]; 
        byte[] XNL_Payload_Lenght_RX = new byte[2];
        byte[] XNL_PayLoad_RX = new byte[512];

        byte[] Packet_Size_TX = new byte[2]; 
        byte[] XNL_Opcode_TX = new byte[2]; 
        byte[] XNL_Protocol_Id_TX = new byte[1]; 
        byte[] XNL_Flags_TX = new byte[1]; 
        byte[] XNL_Dest_Adr_TX = new byte[2]; 
        byte[] XNL_Source_Adr_TX = new byte[2]; 
        byte[] XNL_Trans_Id_TX = new byte[2]; 
        byte[] XNL_Payload_Lenght_TX = new byte[2]; 
        byte[] XNL_PayLoad_TX = new byte[512];

        byte[] XNL_My_XNL_Addr = new byte[2]; 
        byte[] XNL_Trans_Id_Base = new byte[1];

        // XCMP Data Variables
        byte[] XCMP_Call_State = new byte[1]; 
        byte[] XCMP_Call_Type = new byte[1]; 
        byte[] XCMP_Remote_Adr_Type = new byte[1]; 
        byte[] XCMP_Remote_Adr_Size = new byte[1]; 
        byte[] XCMP_Remote_Adr = new byte[4]; 
        byte[] XCMP_GroupID = new byte[8];

        /// <summary>
        /// Cypher reads its 8 input bytes from Data_To_Encrypt and writes 8 result bytes to
        /// Data_Encrypted.
        /// </summary>
        byte[] Data_To_Encrypt = new byte[8]; 
        byte[] Data_Encrypted = new byte[8];

        GMapPolygon currentPolygon = null;
        // One tooltip serves every fence the mouse enters.
        ToolTip toolTip1 = new ToolTip();

        // The program's folder; imagesPath and cercasPath are built from it.
        static string appPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Arrow marker placed at the map position and excluded from hit testing.
        /// </summary>
        GMarkerGoogle currentMarker;
        GMapPolygon polygon, polygon1, polygon2, polygon3, polygon4, polygon5, polygon6, polygon7, polygon8, polygon9, polygon10;

        Socket m_socClient;
        UdpClient udpClient_LRRP;
        UdpClient udpClient_ARS;
        /// <summary>
        /// Set by each receive callback just before analysis; the analysis methods read these
        /// fields and not a parameter.
        /// </summary>
        byte[] bufferRxUDP;
        byte[] bufferARSRxUDP;

        bool Flag_Conectado_Socket = false;
        bool Flag_Conectado_XNL = false;
        bool Flag_Rx_Mast_BRDCST = false;
        bool Flag_EstavaConectado = false;
        bool Flag_ReconecSocket = false;
        bool Flag_Estado_Conec = false;
        bool Flag_Estado_ConecXNL = false;
        bool Flag_Recebendo = false;
        bool Flag_Transmitindo = false;
        /// <summary>
        /// Cypher uses this both as an early exit from its file wait and as a "process still
        /// running" marker.
        /// </summary>
        bool Flag_TempoCriaArq = false;

        string strID = string.Empty;
        double LatInit, LngInit;
        string CercaNome_str = string.Empty;
        /// <summary>
        /// Process id of the last program started by ShellExec; Cypher polls the process list for
        /// it.
        /// </summary>
        int ID_ShellExec;
        DateTime DataHoraAbriuProg = DateTime.Now;
        string Program_HardKey_SerieOpen = string.Empty;


        /// <summary>
        /// Wires the timers, picks the map access mode from a DNS probe, sets up the provider, zoom
        /// range, events and overlays, then sets the titles. The demonstration and reconnect timers
        /// get handlers and intervals here but are not started.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            // The relative path resolves against the current directory, not appPath. The splash
            // shows only when the file is absent there.
            if (!File.Exists(".\\master_user.stu"))
            {
                #region Splash com logo do provedor
                SplashForm splash = new SplashForm();
                splash.Show();
                #endregion 
            }

            // Timer 1 runs every second and updates the registered units text box
            myTimer.Tick += new EventHandler(TimerEventProcessor);
            // Ticks every second and starts at once, so status text appears within a second of
            // being written.
            myTimer.Interval = 1000;
            myTimer.Start();

            ExpirouDemonstracaoTimer.Tick += new EventHandler(ExpirouDemonstracaoTimer_Tick);
            ExpirouDemonstracaoTimer.Interval = 60000; // 60seg

            ConexaoTempoTentarTimer.Tick += new EventHandler(ConexaoTempoTentarTimer_Tick);
            ConexaoTempoTentarTimer.Interval = 15000; // 15 seg

            // Map setup is skipped in the designer, where a network probe and tile loading have no
            // place.
            if (!DesignMode)
            {
                #region primeiro se for internet nao funciona se nao tem internet mudar o GSMapControl.Mode para Local

                try
                {
                    // Serves only as an Internet probe. Any exception, such as no DNS or no
                    // network, switches the map to cached tiles and warns the user.
                    System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry("www.bing.com");
                }
                catch
                {
                    // if blocked on server, see if it was in mode override to local only, and fix it
                    gMapControl1.Manager.Mode = AccessMode.CacheOnly;

                    MessageBox.Show("Não detectada conexão com Internet, alternando para o modo Mapa no Cache(Disco Local).", GlobalVar.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // método tile provider OpenStreetMap
                gMapControl1.MapProvider = GMapProviders.OpenStreetMap; // default mapa tipo streets
                // The later assignment is the provider in effect.
                gMapControl1.MapProvider = OpenStreetMapProvider.Instance; // por causa prob. com o google
                // The cache-only mode set above when offline is kept.
                if (gMapControl1.Manager.Mode != AccessMode.CacheOnly) gMapControl1.Manager.Mode = AccessMode.ServerAndCache;
                GMapProvider.WebProxy = null;
                // Zoom is limited to levels 1 through 20.
                gMapControl1.MinZoom = 1;
                gMapControl1.MaxZoom = 20;
                gMapControl1.ShowCenter = false;
                
                // map events
                gMapControl1.OnMarkerClick += new GMap.NET.WindowsForms.MarkerClick(MainMap_OnMarkerClick);
                // Entering and leaving fence polygons drive the single shared tooltip.
                gMapControl1.OnPolygonEnter += new GMap.NET.WindowsForms.PolygonEnter(MainMap_OnPolygonEnter);
                gMapControl1.OnPolygonLeave += new GMap.NET.WindowsForms.PolygonLeave(MainMap_OnPolygonLeave);
                gMapControl1.MouseDown += new MouseEventHandler(MainMap_MouseDown);
                gMapControl1.MouseDoubleClick += new MouseEventHandler(MainMap_MouseDoubleClick);
                ToolStripManager.Renderer = new Office2007Renderer();

                // polygons
                gMapControl1.Overlays.Add(routes);
                // Overlays are added in the order routes, polygons, objects, then top, so unit
                // markers go in after fences and the centre arrow last.
                gMapControl1.Overlays.Add(polygons);

                gMapControl1.Overlays.Add(objects);
                
                gMapControl1.Overlays.Add(top);

                // hack: add marker to overlay that sits on the middle of the map when you drag it
                currentMarker = new GMarkerGoogle(gMapControl1.Position, GMarkerGoogleType.arrow);
                // Clicks pass through the centre arrow to the markers and polygons under it.
                currentMarker.IsHitTestVisible = false;
                top.Markers.Add(currentMarker);

                #endregion
            }
            
            #region tooltip no botão grande menu
            ToolTip tttMenu = new ToolTip();
            // Hover text for the large menu button.
            tttMenu.SetToolTip(this.button10, "Abrir Menu >>");
            #endregion

            this.Text = GlobalVar.ApplicationName;
            panelMenu.Text = GlobalVar.ApplicationName + " - Menu";

            // mouse hover no pic Close do box aviso
            QuadroAvisoClosepictureBox.MouseEnter += new EventHandler(QuadroAvisoClosepictureBox_MouseEnter);
            QuadroAvisoClosepictureBox.MouseLeave += new EventHandler(QuadroAvisoClosepictureBox_MouseLeave);

        } // end Form1

        private void QuadroAvisoClosepictureBox_MouseEnter(object sender, EventArgs e)
        {
            // A border marks the close icon as clickable while the mouse is over it.
            QuadroAvisoClosepictureBox.BorderStyle = BorderStyle.FixedSingle;
        }

        private void QuadroAvisoClosepictureBox_MouseLeave(object sender, EventArgs e)
        {
            QuadroAvisoClosepictureBox.BorderStyle = BorderStyle.None;
        }

        private void QuadroAvisoClosepictureBox_Click(object sender, EventArgs e)
        {
            // Only hides the panel. A later fence alert shows it again through the timer.
            QuadroAviso_panel.Visible = false;
        }

        #region Rotinas_XNL
        // definida em alguns subs
        public bool Compara_Int(int a, byte[] b)
        {
            bool retornobool = false;
            // Reads the first two bytes of b as a signed Int16 in machine byte order, so b needs
            // at least two bytes. On little-endian hardware {0x34,0x12} equals 4660, and
            // {0xFF,0xFF} equals -1, never 65535.
            int result = BitConverter.ToInt16(b, 0);
            if (a == result) retornobool = true;
            return retornobool;
        }

        /// <summary>
        /// Splits Data_To_Encrypt into two hex words with the bytes reversed and passes them to an
        /// external program. It waits for that program's output file and its exit, then decodes 16
        /// hex digits back into Data_Encrypted. Example: input bytes 00..07 give strWord0
        /// "07060504" and strWord1 "03020100".
        /// </summary>
        private void Cypher()
        {
            byte[] MyBytes = new byte[4];

            MyBytes[3] = Data_To_Encrypt[4];
            MyBytes[2] = Data_To_Encrypt[5];
            MyBytes[1] = Data_To_Encrypt[6];
            MyBytes[0] = Data_To_Encrypt[7];
            // BitConverter.ToString prints indexes 0 to 3 in order, so the word reads bytes 7, 6,
            // 5, 4 of the input.
            String strWord0 = BitConverter.ToString(MyBytes).Replace("-", "");

            MyBytes[3] = Data_To_Encrypt[0];
            MyBytes[2] = Data_To_Encrypt[1];
            MyBytes[1] = Data_To_Encrypt[2];
            MyBytes[0] = Data_To_Encrypt[3];
            String strWord1 = BitConverter.ToString(MyBytes).Replace("-", "");

            #region Criptografia versao atualizada OpenSource

            // The old output is removed first, so the wait below can only end on a file written by
            // this run.
            if (File.Exists(".\\saida.txt")) File.Delete(".\\saida.txt");
            ShellExec(".\\motoTEA.exe", strWord0 + " " + strWord1 + " 9E3779B9 KEY_PART_1 KEY_PART_2 KEY_PART_3 KEY_PART_4 " + "\".\\saida.txt\"");

            #region Aguarda arq. criado, processo complementar.exe terminar e libera Critical Section

            // GUI ficaria travada pelo While !File.Exists() enquanto nao terminasse complementar.exe
            Flag_TempoCriaArq = false;
            // Busy-waits on the calling thread until the file exists. The flag is cleared just
            // before, so only a later set ends the wait early.
            do
            {
                if (Flag_TempoCriaArq)
                {
                    break; //break o loop com condiçao while se processo complemetar.exe nao termina no timeout
                }

            }
            while (!File.Exists(".\\saida.txt"));
            // Waiting...

            int i = 0;
            // Repeats while the started process id is still listed. i counts every process entry
            // scanned, not passes: with 300 processes running, 15000 is reached after about 50
            // passes.
            do
            {
                Flag_TempoCriaArq = false;
                // Distrai o Processador principal usando "Console.Write"
                Console.Write("Retry... " + i.ToString());
                Process[] allProccess = Process.GetProcesses();

                foreach (Process p in allProccess)
                {
                    i++;
                    if (ID_ShellExec == p.Id) Flag_TempoCriaArq = true;
                }
            }
            while (Flag_TempoCriaArq & i < 15000);
            #endregion
            // When the scan limit was hit, the file is not read and Data_Encrypted keeps its
            // previous bytes.
            if (i < 15000)
            {
                #region Tratamento do Arquivo

                FileStream fs = new FileStream(".\\saida.txt", FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs);

                string linha1 = sr.ReadLine();
                string linha2 = sr.ReadLine();
                string linha3 = sr.ReadLine();
                fs.Close();
                // The second line must hold at least 16 characters; its last 16 are taken as 8 hex
                // bytes.
                string strSeedEncrypted = linha2.Substring(linha2.Length - 16, 16);
                // Hex pair a goes to index 7 - a, which reverses the order. For example,
                // "0011223344556677" gives Data_Encrypted[0] = 0x77 and Data_Encrypted[7] = 0x00.
                for (int a = 0; a < 8; a++) Data_Encrypted[7 - a] = Convert.ToByte(strSeedEncrypted.Substring(a * 2, 2), 16);

                #endregion

            }

            #endregion
        }

        #endregion

        #region ShellExec B
        /// <summary>
        /// Starts the program with no window and returns at once without waiting. Its output is
        /// redirected but never read. Backslashes in the path become the platform separator.
        /// </summary>
        public void ShellExec(string Programa, string Argumentos)
        {
            Process proc = new Process();
            proc.EnableRaisingEvents = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.FileName = Programa.Replace('\\', Path.DirectorySeparatorChar);
            proc.StartInfo.Arguments = Argumentos;
            proc.Start();
            // Cypher finds the process through this id.
            ID_ShellExec = proc.Id;

        }
        #endregion

        /// <summary>
        /// Builds a location request for a unit ID and sends it to that unit's address. The ID must
        /// be a decimal string (Convert.ToInt32 throws otherwise). Its six hex digits become three
        /// address bytes: ID 1001 gives "0003E9", so bytes 0, 3, 233. With REDE_CAI "12", the
        /// request goes to 12.0.3.233.
        /// </summary>
        public void Envia_P_Radio(string ID, int TIPO_CHAMADA)
        {
            
            int Pos = 0;

            byte[] P_XCMP_All_Bytes_TX = new byte[512];

            int Move1, Move2, Move3;
            string strMove1, strMove2, strMove3;
            byte byMove1, byMove2, byMove3;
            byte Rede;

            Move1 = Convert.ToInt32(ID); 
            // X6 pads to at least six digits. An ID above 0xFFFFFF gives seven or more, and only
            // the first six are used.
            string HEXValue = Move1.ToString("X6");

            strMove1 = HEXValue.Substring(0, 2); //M1
            strMove2 = HEXValue.Substring(2, 2); //M2
            strMove3 = HEXValue.Substring(4, 2); //M3
            // Parsing the hex pairs and printing them back in decimal gives the same values as a
            // direct hex parse. The decimal strings are also reused for the address text.
            Move1 = Int32.Parse(strMove1, System.Globalization.NumberStyles.HexNumber);
            Move2 = Int32.Parse(strMove2, System.Globalization.NumberStyles.HexNumber);
            Move3 = Int32.Parse(strMove3, System.Globalization.NumberStyles.HexNumber);

            strMove1 = Move1.ToString("D");
            strMove2 = Move2.ToString("D");
            strMove3 = Move3.ToString("D");           

            byMove1 = byte.Parse(strMove1);
            byMove2 = byte.Parse(strMove2);
            byMove3 = byte.Parse(strMove3);
            // Throws unless REDE_CAI is a decimal 0–255.
            Rede = byte.Parse(GlobalVar.REDE_CAI, System.Globalization.NumberStyles.Integer);


            // 10 ou 14 bytes
            if (TIPO_CHAMADA == TIPO_CHAMADA_IMMED_LRRP)
            {
                // Immediate request template, 11 bytes. Bytes 4 to 7 are overwritten below.
                byte[] LRRPId2bytesINIT = { 0x05, 0x09, 0x22, 0x04, 0x00, 0x00, 0x00, 0x00, 0x51, 0x62, 0x69 };
                for (Pos = 0; Pos < LRRPId2bytesINIT.Length; Pos++) P_XCMP_All_Bytes_TX[Pos] = LRRPId2bytesINIT[Pos];
            }
            else if (TIPO_CHAMADA == TIPO_CHAMADA_TRIG_LRRP)
            {
                // Triggered request template, 14 bytes. Its last byte is replaced with the update
                // interval.
                byte[] LRRPId1bytesTRIG = { 0x09, 0x0c, 0x22, 0x04, 0x00, 0x00, 0x00, 0x00, 0x51, 0x62, 0x69, 0x34, 0x31, 0x14 };
                for (Pos = 0; Pos < LRRPId1bytesTRIG.Length; Pos++) P_XCMP_All_Bytes_TX[Pos] = LRRPId1bytesTRIG[Pos];
                // Pos is 14 after the copy loop, so this writes index 13. Convert.ToByte throws
                // when Tempo_Atualizacao is outside 0–255.
                P_XCMP_All_Bytes_TX[Pos - 1] = Convert.ToByte(GlobalVar.Tempo_Atualizacao);
            }
            else
            {
                // Any other type shows a message and sends nothing.
                MessageBox.Show("Erro: não definido tipo msg à enviar");
                return;
            }

            // The network byte and the three ID bytes go at indexes 4 to 7 for both templates.
            P_XCMP_All_Bytes_TX[4] = Rede; // network cai
            P_XCMP_All_Bytes_TX[5] = byMove1;
            P_XCMP_All_Bytes_TX[6] = byMove2;
            P_XCMP_All_Bytes_TX[7] = byMove3;

            // Pos is left at the template length after the copy loop: 11 or 14 bytes.
            int sizeLRRPTX = Pos; // fim msg poll loc unit
            string strIPAdrEnviotb;                    
            strIPAdrEnviotb = GlobalVar.REDE_CAI+"."+strMove1 + "." + strMove2 + "." + strMove3;

            // IP | porta fixa
            Envia_Dados_UDP(P_XCMP_All_Bytes_TX, sizeLRRPTX, strIPAdrEnviotb);
            
        }

        #region RX ARS

        #region Create UDP Socket and Recieve - ClientUDPsocket.ReceiveAsync

        /// <summary>
        /// Binds the registration port and posts the first asynchronous receive. Returns false when
        /// the port string is not a number or the bind fails. Each later receive is posted from
        /// ReceiveDataARS.
        /// </summary>
        public bool Conecta_Recepcao_ARS()
        {
            bool retorno = false;
            try
            {
                udpClient_ARS = new UdpClient(Convert.ToInt32(GlobalVar.ARS_UDP_Port));
                udpClient_ARS.BeginReceive(new AsyncCallback(ReceiveDataARS), null);                        
                retorno = true;
            }
            catch (Exception ex)
            {
            }

            return retorno;
        }
                
        public void ReceiveDataARS(IAsyncResult iaresult)
        {
            try
            {
                // EndReceive replaces this endpoint with the sender's real address and port.
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, Convert.ToInt32(GlobalVar.ARS_UDP_Port));
                bufferARSRxUDP = udpClient_ARS.EndReceive(iaresult, ref sender);
                int DadosARSRecebidosUDPn = udpClient_ARS.Available;
                string remoteIP = sender.Address.ToString();
                // The lock keeps this socket and the position socket from changing the unit lists
                // at the same time.
                lock (listMoveisRegARS_ID) AnalizaARS_UDP(DadosARSRecebidosUDPn, remoteIP);
                // The next receive is posted only after analysis, so datagrams are handled one at
                // a time.
                udpClient_ARS.BeginReceive(new AsyncCallback(ReceiveDataARS), null);
            }
            catch (SocketException serr)
            {
                // A failed receive, such as a reset after a send to an unreachable unit, loses only
                // that datagram: the next receive is posted.
                udpClient_ARS.BeginReceive(new AsyncCallback(ReceiveDataARS), null);
            }
        }
        #endregion

        /// <summary>
        /// Accepts only datagrams whose sender's first octet equals REDE_CAI and that are at least
        /// 3 bytes long. Byte 2's low nibble is the opcode: 0 registers and 1 deregisters. When
        /// byte 1 is above 2, byte 4 gives a count n, and n bytes from index 5 are copied
        /// right-aligned into eight ASCII '0' characters.
        /// </summary>
        public void AnalizaARS_UDP(int ReceiveARSDataUDP_N_bytes, string remoteIPstr)
        {
            byte[] ARSRxPacketSize = new byte[1];  
            byte[] ARSRxPayloadSize = new byte[1];
            byte[] ARSRxPayload01 = new byte[1]; // Bits 0 - 3 opcode, bits 4 - 7 TRS identifier.
            byte[] ARSRxPayload02 = new byte[1]; // flag padding bytes
            byte[] ARSRxPayload04 = new byte[1]; // Padding Bytes   1   27  Counter (max = 7)            
            
            // Recreated on every call, so a short ID never inherits digits from an earlier
            // datagram. Example: n = 4 with the bytes "1001" yields "00001001", which the
            // registration code reads as 1001.
            byte[] ARSRxPayLoad = { 0x30, 0x30, 0x30, 0x30, 0x30, 0x30, 0x30, 0x30 };
            byte[] ARSRxIPv4byte = new byte[8];
            
            #region 

            /*
            5	0	Message Type = 0x5 (Registration Request)
            3	4	Version or Protocol ID = 0x3. (AMBTRSV3)
            6	8	Message Length	1	If length > 2, “Message” byte(s) follow.
            2	9	Source ID	    2	0 - 3:  ITSI of the radio generating the message. Network ID.
                                    4 - 7:  Source ID of the radio generating the message. Radio ID. 
            0	11	Padding Bytes	1	Number of padding bytes following the current packet.        
            */
            #endregion
            if (ReceiveARSDataUDP_N_bytes == 0) { ; }
            string[] remoteIPsplit = remoteIPstr.Split(new char[] { '.' });
            if (remoteIPsplit[0] != GlobalVar.REDE_CAI) return;

            string strArsIpAdrRecebido;
            strArsIpAdrRecebido = String.Empty;
            if (bufferARSRxUDP == null || bufferARSRxUDP.Length < 3) return;
            // Opcode 5 seria registro           
            ARSRxPacketSize[0] = bufferARSRxUDP[0];                    
            ARSRxPayloadSize[0] = bufferARSRxUDP[1];
            ARSRxPayload01[0] = bufferARSRxUDP[2];
            if (ARSRxPayloadSize[0] > 2)
            {
                // Byte 4 is read only when the datagram holds at least 5 bytes.
                if (bufferARSRxUDP.Length < 5) return;
                ARSRxPayload02[0] = bufferARSRxUDP[3];
                ARSRxPayload04[0] = bufferARSRxUDP[4];
                // Rejects a count above 8 or one that would read past the end of the datagram.
                if (ARSRxPayload04[0] > ARSRxPayLoad.Length || 5 + ARSRxPayload04[0] > bufferARSRxUDP.Length) return;
                int a = 0;
                for (int i = (8 - ARSRxPayload04[0]); i < 8; i++)
                {
                    ARSRxPayLoad[i] = bufferARSRxUDP[a++ + 5];
                }
            }
            
            // se opcode for 0 registra
            if ((ARSRxPayload01[0] & 0x0F) == 0)
            {
                string ARSRxIPv4;
                ARSRxIPv4 = System.Text.Encoding.ASCII.GetString(ARSRxPayLoad);
                Processa_ARS_Registration(ARSRxIPv4, TIPO_REGISTRO_MSU_REQUEST);
                                  
            }
            else if ((ARSRxPayload01[0] & 0x0F) == 1) // se opcode for 1 des-registra
            {
                // Deregistration identifies the unit by sender address, not by payload.
                Processa_ARS_DeRegistration(strArsIpAdrRecebido, remoteIPstr);
            }

        }

        /// <summary>
        /// Rebuilds an ID string from the sender's last three octets and converts it with ToIPv4.
        /// An ID not in the list is ignored. A match removes the same index from both lists and
        /// refreshes the shown text.
        /// </summary>
        public void Processa_ARS_DeRegistration(string IP_ARS_Recebido, string remoteIPstr)
        {      
            string[] meuIPsplit = remoteIPstr.Split(new char[] { '.' });
            meuIPsplit[0] = "0";
            string strIdFormat = "000." + meuIPsplit[1] + "." + meuIPsplit[2] + "." + meuIPsplit[3];
            int ID_int = ToIPv4(strIdFormat);
            if (listMoveisRegARS_ID.Contains(ID_int))
            {
                int pos = listMoveisRegARS_ID.IndexOf(ID_int);
                listMoveisRegARS_ID.RemoveAt(pos);
                listMoveisRegARS_HR.RemoveAt(pos);
                MostraRegistradosARS();
            }
            
        }

        /// <summary>
        /// Acknowledges a unit and records it. The ID must be a decimal string, otherwise the catch
        /// returns false. A new ID is accepted only below MoveisMaximo: it gets an ACK and a
        /// triggered request, and then the ID and current time are appended. A known ID always gets
        /// an ACK. It gets a new request and timestamp only for TIPO_REGISTRO_MSU_REQUEST.
        /// </summary>
        public bool Processa_ARS_Registration(string strArsIpAdrRecebido, int TIPO_REGISTRO)
        {
            bool retorno = false;
            try
            {
                // enviar OpCode 3 - AMBTRSv3_ACK - RCVR_DST_ADDR = 4290750667 ( 0xFF C0 87 0B )
                // 12 bytes - bytes  dest_addr 3 - ffc0870b (255.192.135.11)
                byte[] Enviaack = { 0x00, 0x02, 0xbf, 0x01 }; //0xBF | 0xC1(network class C default) 0x01
                // O ack final vai ser Order Bytes = 0xFFC0870B << 8 na ordem inv
                // calculo:
                // F for subnet mask para reservar o último Octeto em branco para o último 8 bits do ID unico de 2 bytes
                // calculo ack: 255.192.135.11 IP Radio - Final = (00.00.bf.01.15.yy.xx.yy)
                // serie Hex Radio - (00.00.00.XX.XX.XX.XX.01)
                int globalredeHex = Convert.ToInt32(GlobalVar.REDE_CAI);
                globalredeHex = globalredeHex << 24; // FFC0870B                
                int DestAdr = Convert.ToInt32(strArsIpAdrRecebido) + globalredeHex;
                string DestnumstrTXrx = DestAdr.ToString();
                IPEndPoint endPointDeACK = new IPEndPoint(IPAddress.Parse(DestnumstrTXrx), Convert.ToInt32(GlobalVar.ARS_UDP_Port));
                                
                if (!listMoveisRegARS_ID.Contains(Convert.ToInt32(strArsIpAdrRecebido)))
                {
                    // Limite Licença de Software Demonstração
                    if (listMoveisRegARS_ID.Count < MoveisMaximo)
                    {
                        // The ACK and request go out before the lists grow, so a send failure
                        // throws into the catch and the ID stays unregistered.
                        udpClient_ARS.Send(Enviaack, Enviaack.Length, endPointDeACK);

                        Envia_P_Radio(strArsIpAdrRecebido, TIPO_CHAMADA_TRIG_LRRP);

                        listMoveisRegARS_ID.Add(Convert.ToInt32(strArsIpAdrRecebido));
                        listMoveisRegARS_HR.Add(DateTime.Now);
                        Debug.WriteLine("Registrado ARS ID: " + Convert.ToInt32(strArsIpAdrRecebido) + " <" + DateTime.Now + ">");
                        retorno = true;
                    }
                    else
                    {
                        // Over the limit there is no ACK and no list change. Analiza_UDP then
                        // drops the position.
                        MessageBox.Show("Quantidade de Unidades Móveis exibidos atingiu o limite da Licença de Software adquirida, ID Móvel recebido: " + strArsIpAdrRecebido);
                        return false; // retorno = false implicito
                    }
                }
                else
                {
                    // se ID ja estiver na lista
                    udpClient_ARS.Send(Enviaack, Enviaack.Length, endPointDeACK); // soh mandar o ACK

                    // soh precisar atualizar a lista de ID e H:R se for ID movel reg or update
                if (TIPO_REGISTRO == TIPO_REGISTRO_MSU_REQUEST)
                {
                    Envia_P_Radio(strArsIpAdrRecebido, TIPO_CHAMADA_TRIG_LRRP);
                    // IndexOf finds the ID, which the enclosing branch proved is listed. The
                    // matching timestamp index is refreshed.
                    int pos = listMoveisRegARS_ID.IndexOf(Convert.ToInt32(strArsIpAdrRecebido));
                    listMoveisRegARS_HR[pos] = DateTime.Now;
                    Debug.WriteLine("Atualizado ARS ID: " + Convert.ToInt32(strArsIpAdrRecebido) + " <" + DateTime.Now + ">");
                }          

                retorno = true;
                }

                // Reached on every accepted path, so the shown list follows each change.
                MostraRegistradosARS(); // opcional
                return retorno;

            }
            catch (Exception ex)
            {
                // retorno is still false unless the exception came after it was set.
                Debug.WriteLine("Erro: _EnviaARS_ACK " + ex.ToString());
                return retorno;
            }
        } // end _EnviaARS_ACK

        /// <summary>
        /// Rebuilds GlobalVar.MostraTextoARSstring as numbered lines "n | ID | time", for example
        /// "1 | 1001 | &lt;time&gt;". It relies on both lists sharing indexes. The timer copies the
        /// text to the screen.
        /// </summary>
        public void MostraRegistradosARS()
        {
            string linhamostraARS = String.Empty;
            int i = 0;
            GlobalVar.MostraTextoARSstring = String.Empty;
            foreach (int movelmostrar in listMoveisRegARS_ID)
            {                
                linhamostraARS = (i + 1).ToString() + " | " + movelmostrar.ToString() + " | " + listMoveisRegARS_HR[i].ToString();
                GlobalVar.MostraTextoARSstring = GlobalVar.MostraTextoARSstring + linhamostraARS + "\r\n";
                i++;
            }
        }

        /// <summary>
        /// Runs on the UI thread each second and copies the text written by the receive handlers
        /// into the controls.
        /// </summary>
        public void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            MoveisRegARS_textBox.Text = GlobalVar.MostraTextoARSstring;
            lblMessage.Text = GlobalVar.str_Global_lblMessage;

            // The warning panel appears once per raised flag. Clearing it here stops the same
            // alert from reopening the panel after the user closes it.
            if (FLAG_OUT_FENCE)
            {
                QuadroAviso_label.Text = StrAvisoOutFence;
                QuadroAviso_panel.Visible = true;
                FLAG_OUT_FENCE = false;
            }
        }

        #endregion

        #region UDP Packet Recieve - https://msdn.microsoft.com/en-us/library/system.net.sockets.udpclient(v=vs.110).aspx
        /// <summary>
        /// Binds the position port and posts the first asynchronous receive. Returns false on a bad
        /// port string or a failed bind. Each later receive is posted from ReceiveDataUDP.
        /// </summary>
        public bool ConectaUDP_Recepcao()
        {
            bool retorno = false;
            try
            {
                udpClient_LRRP = new UdpClient(Convert.ToInt32(GlobalVar.UDP_Port)); // escuta na porta UDP
                udpClient_LRRP.BeginReceive(new AsyncCallback(ReceiveDataUDP), null); // passo ReceiveData (delegado)
                retorno = true;
                return retorno;
            }
            catch (Exception ex)
            {
                return retorno;
            }
        }

        #region Envia Dados UDP
        // Published by User only (ID user) -> 512 - 11 (REDE_CAI 1 byte + Rede_Grupos 1 byte + ID_Radio 2 bytes + CSUM 7 bytes)
        // Envelope XNL State packet and send it...
        public void Envia_Dados_UDP(byte[] Dados, int size, string strIPAdrEnvioUDP)
        { // metodo usado para enviar poll resp de dentro do analiza udp LRRP e enviar poll req da 'caixa' de Envia_P_Radio
            /*
             com XNL
            As 512 bytes descritos sao os bytes de XNL e XCMP passada como parâmetro para esta sub
            
             sem XNL
            publica no UDP byte a byte a mensagem LRRP
            size eh o tamanho em bytes q vai ser enviado atraves do parâmetro passado para esta sub
             */
            try
            {
                // Envelopar pacote
                int resposta = 0;
                int i;
                byte[] XNL_All_Bytes_TX = new byte[512];
                byte[] XNL_Size_TX_aux = new byte[2];

                // Requests and replies always go to UDP_Port at the given address. A malformed
                // address throws into the catch.
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(strIPAdrEnvioUDP), Convert.ToInt32(GlobalVar.UDP_Port));

                XNL_Size_TX_aux = BitConverter.GetBytes(size);
                XNL_All_Bytes_TX[0] = XNL_Size_TX_aux[1];
                XNL_All_Bytes_TX[1] = XNL_Size_TX_aux[0];


                // XNL_Flags_TX[0]=0x45; // 1001000(b) = 0x45(x) - mc = 1(bit) e flagbit2 (bit) = 1(meaning 2byte XNL_CSUM_TX         
                for (i = 2; i < (size + 2); i++)
                {
                    XNL_All_Bytes_TX[i] = Dados[i - 2];
                }

                // The datagram holds the first size bytes of Dados. Any failure is only logged.
                resposta = udpClient_LRRP.Send(Dados, size, endPoint);
                
            }
            catch (Exception ex)
            {
                Debug.WriteLine("ERRO: sub Envia_Dados_Socket " + ex.ToString());
            }

        } // end Envia_Dados_UDP

        #endregion

        #region recebe os dados UDP
        // Receive the UDP packet for the XNL State
        public void ReceiveDataUDP(IAsyncResult iares)
        {
            // Same receive cycle as ReceiveDataARS. The buffer goes into bufferRxUDP for
            // Analiza_UDP.
            try
            {
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, Convert.ToInt32(GlobalVar.UDP_Port)); // ip dispositivo escuta na porta UDP 8002
                bufferRxUDP = udpClient_LRRP.EndReceive(iares, ref sender);
                int DadosRecebidosUDPn = udpClient_LRRP.Available;

                lock (listMoveisRegARS_ID) Analiza_UDP(DadosRecebidosUDPn);
                udpClient_LRRP.BeginReceive(new AsyncCallback(ReceiveDataUDP), null); // fica escutando e chameando delegado
            }
            catch (SocketException serr)
            {
                // As with ARS, a failed receive loses only that datagram.
                udpClient_LRRP.BeginReceive(new AsyncCallback(ReceiveDataUDP), null);
            }
        }

        #endregion

        /// <summary>
        /// Decodes a location report: byte 0 must be 0x07 or 0x0D and byte 4 must equal REDE_CAI.
        /// Bytes 5 to 7 give the ID, 15 to 18 the latitude and 19 to 22 the longitude. Unknown IDs
        /// are registered first. The ID's table row supplies name, image and fence colour. A
        /// datagram shorter than 26 bytes throws on indexing, and the outer catch logs it.
        /// </summary>
        void Analiza_UDP(int ReceiveDataUDP_N_bytes)
        {
            try
            {
                byte[] XNL_Opcode_01 = new byte[1];
                byte[] LRRP_XCMP_OpCod_05 = new byte[1];
                byte[] LRRP_XCMP_TransID_06 = new byte[1];
                byte[] LRRP_XCMP_FlagORcnt_07 = new byte[5];
                byte[] LRRP_XCMP_Msg_Len_08 = new byte[1];
                byte[] LRRP_XCMP_ToF_09 = new byte[5];
                byte[] LRRP_XCMP_U_StatusCode_10 = new byte[1];
                byte[] _LRRP_XCMP_LATITUDE_bytes = new byte[4];
                byte[] _LRRP_XCMP_LONGITUDE_bytes = new byte[4];
                byte[] LRRP_XCMP_PosErrorCode_11_12 = new byte[2];
                byte[] LRRP_XCMP_PosAge_13 = new byte[1];
                byte[] LRRP_XCMP_Speed_14_15 = new byte[2];


                if (ReceiveDataUDP_N_bytes == 0) { ; } // dummy

                XNL_Opcode_01[0] = bufferRxUDP[0];
                if (XNL_Opcode_01[0] == 0x07 || XNL_Opcode_01[0] == 0x0D ) // XNL IP byte - 0007 ou 000d do UDP LRRP
                {                   
                    LRRP_XCMP_OpCod_05[0] = bufferRxUDP[1];
                    LRRP_XCMP_TransID_06[0] = bufferRxUDP[2];
                    LRRP_XCMP_FlagORcnt_07[0] = bufferRxUDP[3];
                    LRRP_XCMP_FlagORcnt_07[1] = bufferRxUDP[4];
                    LRRP_XCMP_FlagORcnt_07[2] = bufferRxUDP[5];
                    LRRP_XCMP_FlagORcnt_07[3] = bufferRxUDP[6];
                    LRRP_XCMP_FlagORcnt_07[4] = bufferRxUDP[7];
                    LRRP_XCMP_Msg_Len_08[0] = bufferRxUDP[8];
                    // This is checked before any byte past index 8 is read.
                    if (LRRP_XCMP_OpCod_05[0] < 9) return; // resposta consulta posição minimo 9, se menor retorna (erro)
                    LRRP_XCMP_ToF_09[0] = bufferRxUDP[9];
                    LRRP_XCMP_ToF_09[1] = bufferRxUDP[10];
                    LRRP_XCMP_ToF_09[2] = bufferRxUDP[11];
                    LRRP_XCMP_ToF_09[3] = bufferRxUDP[12];
                    LRRP_XCMP_ToF_09[4] = bufferRxUDP[13];
                    LRRP_XCMP_U_StatusCode_10[0] = bufferRxUDP[14];
                    _LRRP_XCMP_LATITUDE_bytes[3] = bufferRxUDP[15];
                    _LRRP_XCMP_LATITUDE_bytes[2] = bufferRxUDP[16];
                    _LRRP_XCMP_LATITUDE_bytes[1] = bufferRxUDP[17];
                    _LRRP_XCMP_LATITUDE_bytes[0] = bufferRxUDP[18];

                    _LRRP_XCMP_LONGITUDE_bytes[3] = bufferRxUDP[19];
                    _LRRP_XCMP_LONGITUDE_bytes[2] = bufferRxUDP[20];
                    _LRRP_XCMP_LONGITUDE_bytes[1] = bufferRxUDP[21];
                    _LRRP_XCMP_LONGITUDE_bytes[0] = bufferRxUDP[22];

                    LRRP_XCMP_PosErrorCode_11_12[0] = bufferRxUDP[23];
                    LRRP_XCMP_PosErrorCode_11_12[1] = bufferRxUDP[24];

                    LRRP_XCMP_PosAge_13[0] = bufferRxUDP[25];

                    string strCAI = LRRP_XCMP_FlagORcnt_07[1].ToString("D"); //2 yhyy
                    // Reports from other networks are ignored.
                    if (strCAI != GlobalVar.REDE_CAI) return;
                    
                    // Tratamento Latitude
                    bool LatitudeSul = (_LRRP_XCMP_LATITUDE_bytes[3] & 0x80) != 0; // bit de sinal: sul
                    _LRRP_XCMP_LATITUDE_bytes[3] &= 0x7F; //limpa bit mais sig do byte4
                    // Latitude is read big-endian from bytes 15 to 18 with the top bit cleared,
                    // then scaled by 90/2^31 and, when the top bit was set (south), negated by
                    // subtracting twice itself. Example: raw 0x20000000 = 536870912 gives 22.5,
                    // and 0xA0000000 gives -22.5.
                    uint _LRRP_XCMP_LATITUDE_uint = BitConverter.ToUInt32(_LRRP_XCMP_LATITUDE_bytes, 0);
                    double LRRP_XCMP_LATITUDE_double = _LRRP_XCMP_LATITUDE_uint;
                    LRRP_XCMP_LATITUDE_double *= 90;
                    LRRP_XCMP_LATITUDE_double /= 2147483648;
                    if (LatitudeSul) LRRP_XCMP_LATITUDE_double -= LRRP_XCMP_LATITUDE_double * 2;

                    // Tratamento Longitude
                    int _LRRP_XCMP_LONGITUDE_int = BitConverter.ToInt32(_LRRP_XCMP_LONGITUDE_bytes, 0);
                    double LRRP_XCMP_LONGITUDE_double = _LRRP_XCMP_LONGITUDE_int;              
                    LRRP_XCMP_LONGITUDE_double *= 360;
                    double divisor = (uint.MaxValue + 1.0);
                    LRRP_XCMP_LONGITUDE_double /= divisor;

                    // Tratamento Speed
                    LRRP_XCMP_Speed_14_15[1] &= 0x7F; //limpa bit mais significativo do 2 byte de velocidade
                    float LRRP_XCMP_SPEED_Unsigned_int16 = BitConverter.ToInt16(LRRP_XCMP_Speed_14_15, 0);
                    double LRRP_XCMP_Speed_double = LRRP_XCMP_SPEED_Unsigned_int16 / 1000f;

                    byte[] _LRRP_XCMP_LOCAL_long = new byte[4];
                    // Bytes 5, 6 and 7 fill indexes 2, 1 and 0, so the little-endian conversion
                    // reads the ID big-endian. For example, 00 03 E9 gives 1001, matching how
                    // Envia_P_Radio splits an ID.
                    _LRRP_XCMP_LOCAL_long[2] = LRRP_XCMP_FlagORcnt_07[2];
                    _LRRP_XCMP_LOCAL_long[1] = LRRP_XCMP_FlagORcnt_07[3];
                    _LRRP_XCMP_LOCAL_long[0] = LRRP_XCMP_FlagORcnt_07[4];
                    ulong LRRP_XCMP_LOCALid = ConvertByteArrayToLong(_LRRP_XCMP_LOCAL_long);
                    int LRRP_XCMP_LOCALid_Int = Convert.ToInt32(LRRP_XCMP_LOCALid);
                    string strLocalID = LRRP_XCMP_LOCALid_Int.ToString("D");
                    
                    // A report from an unregistered unit registers it on the spot. If registration
                    // is refused, for example by the unit limit, the position is dropped.
                    if (!listMoveisRegARS_ID.Contains(LRRP_XCMP_LOCALid_Int))
                    {
                        System.Diagnostics.Debug.Write(" Tentando adicionar lista por receber posição...");
                        bool retorno = Processa_ARS_Registration(strLocalID, TIPO_REGISTRO_RX_LOCALIZA);
                        if (!retorno) 
                        {
                            System.Diagnostics.Debug.WriteLine(" não foi possível adicionar...");
                            return;
                        }
                        System.Diagnostics.Debug.WriteLine(" Ok adicionado...");
                    }

                    String Nome_Movel = "ID_" + strLocalID;
                    string _Img_Movel = "noimage.gif";
                    Color ColorCircOut = Color.FromArgb(140, Color.Blue);

                    if (LRRP_XCMP_FlagORcnt_07[1] == Convert.ToInt16(GlobalVar.REDE_CAI))
                    {

                        // On success, the binding source is positioned on the unit's row, so
                        // Current below reads that row.
                        bool achou_BD = Busca_ID_BD(strLocalID);
                        if (achou_BD)
                        {
                            string Nome_Movel_Encontrado = ((System.Data.DataRowView)mSU_Table2BindingSource.Current).Row["NOME"].ToString().Trim();
                            // An empty NOME keeps the default "ID_<id>" label.
                            if (Nome_Movel_Encontrado != string.Empty && Nome_Movel_Encontrado != null) Nome_Movel = Nome_Movel_Encontrado;
                            string Img_Movel_Encontrado = ((System.Data.DataRowView)mSU_Table2BindingSource.Current).Row["IMAGEM"].ToString().Trim();
                            if (Img_Movel_Encontrado != string.Empty && Img_Movel_Encontrado != null) _Img_Movel = Img_Movel_Encontrado;

                            string nomefenceporidbd = ((System.Data.DataRowView)mSU_Table2BindingSource.Current).Row["TEMP1"].ToString().Trim(); // TEMP1 cerca associada ao ID(user)
                            // TEMP1 names the fence tied to the unit. Blue means the point is
                            // inside it and red means outside. A unit not in the table stays blue.
                            bool retorno = Check_InSide_Fence(LRRP_XCMP_LATITUDE_double, LRRP_XCMP_LONGITUDE_double, nomefenceporidbd, "Nome: "+Nome_Movel);
                            if (retorno) ColorCircOut = Color.FromArgb(140, Color.Blue);
                            else ColorCircOut = Color.FromArgb(140, Color.Red);
                        }

                        // Every report for a unit already on the map moves its marker and
                        // refreshes the time in the label.
                        if (listMoveisNoMapaList.Contains(LRRP_XCMP_LOCALid_Int))
                        {                     
                            // atualiza a posição e alarme associados ao ID                   
                            UpdateMarkerPosition(LRRP_XCMP_LATITUDE_double, LRRP_XCMP_LONGITUDE_double, LRRP_XCMP_LOCALid_Int,
                                (Nome_Movel + DateTime.Now.ToString(" [HH:mm:ss]")), ColorCircOut);
                        }
                        else
                        {
                            //Construir o path para imagens                            
                            //por default coloca a noimage se ainda não está no bd
                            if (achou_BD)
                            {
                                Bitmap Img_Movel_Map;
                                // A missing image file throws here. The catch logs it, and the ID
                                // is not added, so the next report tries again.
                                Img_Movel_Map = new Bitmap(imagesPath + _Img_Movel);
                                AddMarker(LRRP_XCMP_LATITUDE_double, LRRP_XCMP_LONGITUDE_double, LRRP_XCMP_LOCALid_Int,
                                    (Nome_Movel + DateTime.Now.ToString(" [HH:mm:ss]")), Img_Movel_Map, ColorCircOut);
                            }
                            else
                            {
                                // usa imagem não encontrado se nao tiver no banco
                                Bitmap Img_Movel_Map;
                                Img_Movel_Map = new Bitmap(imageList1.Images["noimage.gif"]);
                                AddMarker(LRRP_XCMP_LATITUDE_double, LRRP_XCMP_LONGITUDE_double, LRRP_XCMP_LOCALid_Int,  
                                    (Nome_Movel + DateTime.Now.ToString(" [HH:mm:ss]")), Img_Movel_Map, ColorCircOut);
                            }
                            // Listed only after AddMarker returns, so a failed add is retried on
                            // the next report.
                            listMoveisNoMapaList.Add(LRRP_XCMP_LOCALid_Int); // salva na lista o ID para próxima atualiz pos                            
                        }

                        // salva arquivo com nome do movel
                        GpxWriter GpxWriterInstance = new GpxWriter();
                        // The file name joins the unit label and the date as yyyy-MM-dd, so each
                        // unit gets one track per day. A failed write is only logged.
                        if (!GpxWriterInstance.SalvaGPX(Nome_Movel + "_" + DateTime.Now.ToString("yyyy-MM-dd"), LRRP_XCMP_LATITUDE_double, LRRP_XCMP_LONGITUDE_double))
                            System.Diagnostics.Debug.WriteLine("ERRO: GpxWriterInstance.SalvaGPX(Nome_Movel, LATITUDE_DBL, -LONGITUDE_DBL) ");

                    } // end if :  Verifica dentro do BD TSU e som se tiver esta network                    


                }// end _xnl checa rx XNL Protocol Opcode 07PUSH/0D000
                else if (XNL_Opcode_01[0] == 0x0B)
                {
                } // END if [0] 0B 0C

            }
            catch (Exception ex)
            {
                Debug.WriteLine("ERRO: Analiza_UDP " + ex.ToString());
            }
        } // end Analiza_UDP         

        /// <summary>
        /// Combines bytes little-endian: index 0 is the low byte. For example,
        /// {0xE9,0x03,0x00,0x00} gives 1001. The shift is done in int, so the result is exact for
        /// at most four bytes whose fourth byte is below 0x80; a higher fourth byte sign-extends.
        /// </summary>
        public ulong ConvertByteArrayToLong(byte[] array)
        {
            int offset = 0;
            ulong ret = 0;
            foreach (byte b in array)
            {
                ret |= (ulong)(b << offset);
                offset += 8;
            }
            return ret;
        }

        /// <summary>
        /// Looks up the ID column. On a match it moves Position to that row and returns true, so
        /// Current shows the row. When nothing matches, Position is unchanged and the result is
        /// false. Callers must read Current right after a true result.
        /// </summary>
        public bool Busca_ID_BD(string ID_RESPONDEU_str)
        {
            bool retorno = false;
            int IndexID = mSU_Table2BindingSource.Find("ID", ID_RESPONDEU_str.Trim());
            if (IndexID != -1)
            {
                mSU_Table2BindingSource.Position = mSU_Table2BindingSource.Find("ID", ID_RESPONDEU_str);
                retorno = true;
            }
                       
            return retorno;
        }


        #endregion
    }
}
