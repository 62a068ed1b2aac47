using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;

using System.Security.Cryptography;
using System.Diagnostics;
using System.Data.OleDb;
using System.IO;  // File handling
using System.Globalization; // DateTime Format
using PenDriveHardKey;

namespace MotoTRBO_OpenTrack
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Marker click handler for the map. The left button does nothing. The right button offers
        /// deletion: a tooltip starting with "&gt;" marks a landmark, because button1_Click and
        /// LandMark_Abre give landmark tooltips that prefix, and any other marker is treated as a
        /// mobile unit.
        /// </summary>
        private void MainMap_OnMarkerClick(GMapMarker item, MouseEventArgs e)
        {
            GMapMarker markerSel = null;      // marker selected
            string strTipoMarcador = string.Empty;

            if (e.Button == MouseButtons.Left)
            {
                if (item.Tag != null)
                {
                }
          
            }
            else if (e.Button == MouseButtons.Right)
            { 
                // delete

                if ((item.ToolTipText).Substring(0, 1) == ">")
                    strTipoMarcador = "Marcador (LandMark)";
                else
                {
                    // Besides naming the marker in the prompt, this exact string is compared again
                    // after confirmation to refuse the deletion.
                    strTipoMarcador = "Unidade Móvel";
                }

                // The prompt shows the kind and the full tooltip, e.g. "Deseja Apagar Marcador
                // (LandMark) >Posto".
                DialogResult result = MessageBox.Show(this, "Deseja Apagar " + strTipoMarcador + " " + item.ToolTipText, "Apagar", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // Mobile units are refused only after the user has answered Yes. The return
                    // leaves the marker on the map untouched.
                    if (strTipoMarcador == "Unidade Móvel")
                    {
                        MessageBox.Show(this, "Não é possível apagar Unidades Móveis da Tela", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // The marker leaves the map before the config file is touched. If the file
                    // update then fails, the marker stays gone from the screen and only the error
                    // box reports it.
                    markerSel = item;
                    objects.Markers.Remove(item);

                    // apagar do arquivo LandMarks.cfgs
                    Config_IO LM = new Config_IO();            
                    // The marker Tag holds the landmark number given to AddMarkerLandMark. Padding
                    // it to seven digits reproduces the first field written by button1_Click, e.g.
                    // 4321 becomes "0004321", which ApagaLinhaCfgs uses to find the line.
                    int Num_LandMark = Convert.ToInt32(item.Tag);
                    string str_Num_LandMark = Num_LandMark.ToString("0000000");
                    bool BoL_Apaga_LandMark = LM.ApagaLinhaCfgs(str_Num_LandMark);

                    if(!BoL_Apaga_LandMark)
                        MessageBox.Show("Erro ao apagar LandMark do arquivo de inicialização", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Hover exit: clears the shared currentPolygon and puts the outline back to MidnightBlue,
        /// undoing MainMap_OnPolygonEnter.
        /// </summary>
        private void MainMap_OnPolygonLeave(GMapPolygon item)
        {
            currentPolygon = null;

            item.Stroke.Color = Color.MidnightBlue;

            Debug.WriteLine("OnPolygonLeave: " + item.Name);
        }

        /// <summary>
        /// Hover entry: records the polygon as currentPolygon and draws its outline in red until
        /// MainMap_OnPolygonLeave fires.
        /// </summary>
        private void MainMap_OnPolygonEnter(GMapPolygon item)
        {
            currentPolygon = item;

            item.Stroke.Color = Color.Red;

            Debug.WriteLine("OnPolygonEnter: " + item.Name);


            // The balloon text is the polygon's Tag. Show is then called with empty text and a
            // 1000 ms duration.
            toolTip1.SetToolTip(this.gMapControl1, currentPolygon.Tag.ToString());
            toolTip1.IsBalloon = true;

            toolTip1.Show("", this, 1000);
        }

        /// <summary>
        /// Startup sequence. The order matters: the limit defaults to 20 and may be overwritten by
        /// the hard key or registration branch. Settings must reach GlobalVar before the route is
        /// added and before auto-connect. Zoom bounds must be set before the stored zoom is
        /// assigned.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Loads the mobile-user table into the dataset that the register's binding source and
            // text boxes display.
            this.mSU_Table2TableAdapter.Fill(this.mSU_DB2DataSet.mSU_Table2);


            // The warning panel starts hidden.
            QuadroAviso_panel.Visible = false;
            MoveisMaximo = 20; // MODIFICA POR HARD-KEY (USB)

            #region Analisa  HARDKEY
            // HardKey Verify Metodo 1.2 (nao pode ser mudado) O valor das variaveis pode ser alterado
            PenDriveHardKeyClass HardKeyVerifier = new PenDriveHardKeyClass();

            // The first call, with interval 0, performs an immediate check. This branch is taken
            // only when it succeeds and HardKeyResult reports the value 2. The key data then
            // becomes the mobile-unit limit and its serial is kept.
            if (HardKeyVerifier.Start_Verifica_HardKey(Program_Reg_Key, 0) && HardKeyResult.HardKeyResult_GlobalVar == 2)
            {
                //Hardkey com os dados gravados encontrada
                MoveisMaximo = Convert.ToInt16(HardKeyResult.HardKeyData_GlobalVar);
                Program_HardKey_SerieOpen = HardKeyResult.HardKeySerie_GlobalVar;
                // A second call with Program_RegKey_Check_Interval starts the periodic re-check.
                bool OnTimer = HardKeyVerifier.Start_Verifica_HardKey(Program_Reg_Key, Program_RegKey_Check_Interval);  // iniciando o Timer de verificação
            }
            else
            {
                //Hardware Key não existe ou não foi possível abrir, verifica data/registro
                bool bol_Check_Validade_ok = Check_Data_Validade_Programa();

                if (bol_Check_Validade_ok == false)
                {
                    MessageBox.Show("Período de Validade do Programa expirado, " + "\r\n" + "Contate seu Revendedor para adquirir uma licença", GlobalVar.ApplicationName + " prazo Expirado", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                }

                #region Verifica Registro do Sistema
                //******************
                // REGISTRO DA DEMO
                //******************
                //verifica se existe arquivo de registro [registro.key]
                if (File.Exists(".\\registro.key"))
                {
                    FileStream FileStream;
                    Cryptography12 Cryptography;

                    // Only the first line of registro.key is read and decrypted with
                    // GlobalVar.AppCryptoKey. Whenever the file exists, the limit here becomes 2.
                    FileStream = new FileStream(".\\registro.key", FileMode.Open, FileAccess.Read);
                    StreamReader sr_arqtxt = new StreamReader(FileStream);
                    string reader_register = sr_arqtxt.ReadLine();
                    Cryptography = new Cryptography12();
                    FileStream.Close();
                    string str_regstr_desencriptado = Cryptography.DecryptString(reader_register, GlobalVar.AppCryptoKey);
                    MoveisMaximo = 2;
                }
                #endregion
            }
            #endregion

            // Shows the limit in the group box caption, e.g. " (Máximo: 20)".
            groupBox2.Text += " (Máximo: " + MoveisMaximo.ToString() + ")";

            #region Inicializa Variaveis com os dados do Arquivo de Config
            // Each setting is copied to its GlobalVar field and mirrored in the matching text box,
            // so button9_Click can read the boxes back later.
            GlobalVar.str_RadioIP = Settings1.Default.IpRadio;
            txtRadioIP.Text = GlobalVar.str_RadioIP;

            GlobalVar.REDE_CAI = Settings1.Default.RedeCAI;
            txtRadioCAI.Text = GlobalVar.REDE_CAI;

            int ip_local = this.ToIPv4(GlobalVar.str_RadioIP);
            ip_local += 1;
            GlobalVar.str_LocalIP = this.ToIPv4(ip_local); 

            // Both UDP ports are fixed here rather than taken from Settings1.
            GlobalVar.UDP_Port = "4001";
            GlobalVar.ARS_UDP_Port = "4005";

            GlobalVar.Tempo_Atualizacao = Settings1.Default.TempoAtualiza;

            // Rota para a rede CAI pelo rádio
            byte rede_CAI_num;
            IPAddress radio_IP;
            if (byte.TryParse(GlobalVar.REDE_CAI, NumberStyles.None, CultureInfo.InvariantCulture, out rede_CAI_num)
                && IPAddress.TryParse(GlobalVar.str_RadioIP, out radio_IP)
                && radio_IP.AddressFamily == AddressFamily.InterNetwork)
                ShellExec("Route.exe", "ADD " + rede_CAI_num.ToString(CultureInfo.InvariantCulture) + ".0.0.0 MASK 255.0.0.0 " + radio_IP.ToString());
            
            // Auto-connect reuses the connect button's handler. It connects only while button8's
            // text still reads "conectar".
            if (Settings1.Default.AutoConecInit)
            {
                ConecAutocheckBox.Checked = true;
                button8_Click(this, EventArgs.Empty);
            }

            if (Settings1.Default.AutoZoomMovel)
            {
                AutoZoomMovelcheckBox.Checked = true;   
            }
            #endregion

            #region configurar Mapa
            // The same settings fill both the text boxes and the LatInit/LngInit fields used to
            // centre the map.
            LatInitTextBox.Text = Settings1.Default.LatInit.ToString();
            LatInit = Settings1.Default.LatInit;

            LongInitTextBox.Text = Settings1.Default.LngInit.ToString();
            LngInit = Settings1.Default.LngInit;
            
            TempoAtualizatextBox.Text = Settings1.Default.TempoAtualiza.ToString();

            gMapControl1.Position = new PointLatLng(LatInit, LngInit);
            // NumericUpDown throws when Value falls outside Minimum..Maximum, so the bounds come
            // from the map control first. A stored ZoomInit outside the control's range fails
            // here.
            Zoom_numericUpDown.Minimum = Convert.ToDecimal( gMapControl1.MinZoom );
            Zoom_numericUpDown.Maximum = Convert.ToDecimal( gMapControl1.MaxZoom );
            Zoom_numericUpDown.Value = Settings1.Default.ZoomInit;
            gMapControl1.Zoom = Convert.ToInt16(Zoom_numericUpDown.Value);
            #endregion
            #region Load be inic do map
            // Landmarks and fences are drawn only after the map has been positioned and zoomed.
            LandMark_Abre();
            CercasAbreLista();
            #endregion

            // F1 para ajuda
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            // KeyPreview lets the form see key presses before the focused child control. Without
            // it, F1 and the keypad zoom keys would work only when the form itself had focus.
            KeyPreview = true;
            //Mover Mapa
            this.KeyUp += new KeyEventHandler(this.MainForm_KeyUp);
        }

        //EXPIRA
        private void Timer_ProgramCheckKey_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Arrow-key release pans the map by 22 pixels per press. Because dMove is negative, Left
        /// and Up pass +22 and Right and Down pass -22 to Offset.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            int dMove = -22;

            if (e.KeyCode == Keys.Left)
            {
                gMapControl1.Offset(-dMove, 0);
            }

            if (e.KeyCode == Keys.Right)
            {
                gMapControl1.Offset(dMove, 0);
            }

            if (e.KeyCode == Keys.Up)
            {
                gMapControl1.Offset(0, -dMove);
            }

            if (e.KeyCode == Keys.Down)
            {
                gMapControl1.Offset(0, dMove);
            }
        }

        /// <summary>
        /// F1 opens the manual, and keypad + and - step the zoom by one level. Any exception from
        /// these actions, such as Process.Start failing, is swallowed so a key press never raises
        /// an error.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F1:
                        {
                            Abre_Manual_OnLine();
                        }
                        break;

                    case Keys.Add:
                        {
                            // The cast truncates a fractional zoom before stepping, e.g. 12.7
                            // becomes 12 and then 13.
                            gMapControl1.Zoom = (int)(gMapControl1.Zoom) + 1;
                        }
                        break;

                    case Keys.Subtract:
                        {
                            gMapControl1.Zoom = (int)(gMapControl1.Zoom) - 1;
                        }
                        break;
              
                    case Keys.Separator:
                        {

                        }
                        break;
                }
            }
            catch (System.Exception)
            {
                
            }
        }

        //***********************
        public int ToIPv4(String IP)
        {
            try
            {
                String[] elements = IP.Split('.');
                int ip =
                        (byte.Parse(elements[0]) << 24) +
                        (byte.Parse(elements[1]) << 16) +
                        (byte.Parse(elements[2]) << 8) +
                         byte.Parse(elements[3]);
                        
                        return ip;
            }
            catch
            {
                return 0;
            }
        }

        public String ToIPv4(int solidIP)
        {

            byte ip1 = (byte)(solidIP >> 24);
            byte ip2 = (byte)(solidIP >> 16);
            byte ip3 = (byte)(solidIP >> 8);
            byte ip4 = (byte)(solidIP);

            return ip1 + "." + ip2 + "." + ip3 + "." + ip4;
        }
        //************
        //Botões


        //***** botão extra, colocar ícone em landMark
        private void button1_Click(object sender, EventArgs e)
        {
            // The POI picture box Tag holds the chosen image's file name, set by
            // LandMark_AlteraImg_button_Click. "noimage.gif" means no image has been picked yet.
            if (POI_pictureBox.Tag.ToString() == "noimage.gif")
            {
                MessageBox.Show(" Selecione antes uma imagem clickando no botão \"...\" ao lado ", "Erro", MessageBoxButtons.OK);
                return;
            }

            // Rejects empty names, the placeholder text, and names starting with "#" or ">". The
            // ">" prefix is reserved because MainMap_OnMarkerClick uses it to tell landmarks from
            // mobile units.
            if (POI_Tooltip_textBox.Text == "" || POI_Tooltip_textBox.Text.Substring(0,1) == "#" || POI_Tooltip_textBox.Text == "LandMark Nome" || POI_Tooltip_textBox.Text.Substring(0,1) == ">")
            {
 	             MessageBox.Show(" Nome do LandMark Inválido ", "Erro", MessageBoxButtons.OK);
                 return;
            }
            
            // Copia a imagem
            Bitmap img = new Bitmap(POI_pictureBox.Image);

            // The landmark goes where currentMarker currently sits, so that marker must already
            // exist on the map.
            PointLatLng pl = currentMarker.Position;

            // tooltip
            string msg = ">LandMark <" + DateTime.Now + ">";

            // The typed name is stored with the ">" prefix, e.g. "Posto" becomes ">Posto".
            if (POI_Tooltip_textBox.Text != "" && POI_Tooltip_textBox.Text != null)
                msg = ">" + POI_Tooltip_textBox.Text;

            // número do LandMark como inteiro aleatório
            // Seeded from the clock's ticks, so landmarks placed at the same millisecond of
            // different seconds do not share a number.
            Random rnd = new Random(unchecked((int)DateTime.Now.Ticks));
            // The range 1..999999 always fits the seven-digit padding used in the config file and
            // for deletion.
            int Num_LandMark = rnd.Next(1, 1000000);

            AddMarkerLandMark(pl.Lat, pl.Lng, Num_LandMark, msg, img);

            string str_Num_LandMark = Num_LandMark.ToString("0000000");

            // Config line layout is number;lat;lng;tooltip;image, e.g.
            // "0004321;-23.5;-46.6;>Posto;posto.png". LandMark_Abre splits it on ';' and parses
            // lat and lng with the same current culture used by ToString here.
            string info_LandMark = str_Num_LandMark + ";" + pl.Lat.ToString() + ";" + pl.Lng.ToString() + ";" + msg + ";" + POI_pictureBox.Tag.ToString();

            Config_IO LM = new Config_IO();
            LM.Salva_Cfgs(info_LandMark);
        }

        //Button 3 - LIMPAR
        private void button3_Click(object sender, EventArgs e)
        {
            // Clears only the on-screen overlays and the list of mobile units shown. The landmark
            // config and the .pol files are untouched, so everything reappears on the next
            // Form1_Load.
            objects.Markers.Clear();   // Deleta Marcadores
            top.Markers.Clear();       // hora no mapa
            
            polygons.Clear();          // Deleta Poligonos
            
            listMoveisNoMapaList.Clear();
        }

        //Button 5 -  Salvar Pontos do Polígono / Cerca
        private void button5_Click(object sender, EventArgs e)
        {
            // Two-state button driven by FLAG_EDIT_POLIG. The first click validates the name and
            // enters point-marking mode. The second click writes the marked points to "<name>.pol"
            // and leaves that mode.
            if (FLAG_EDIT_POLIG == true)
            {
                // CercaNome_str was fixed by the first click, so the file name is the one that was
                // validated then.
                string savePoligPath = cercasPath + CercaNome_str + ".pol";
                FLAG_EDIT_POLIG = false;

                //muda o texto do botão
                button5.Text = "Criar Cerca";

                // Any existing fence with the same name is replaced.
                if (System.IO.File.Exists(savePoligPath))
                    System.IO.File.Delete(savePoligPath);

                using (StreamWriter sw = new StreamWriter(savePoligPath))
                {
                    foreach (GMapMarker m in polygons.Markers)
                    {
                        // GMapMarkerRect markers are not written. Every other marker's position is
                        // written, one per line, in PointLatLng.ToString form.
                        if (m is Demo.WindowsForms.CustomMarkers.GMapMarkerRect == false)
                            sw.WriteLine(m.Position.ToString());

                        if (m.Tag == "EditPolig")
                            polygons.Markers.Remove(currentMarker);
                    }

                    sw.Close();
                }

                // Reloading clears the polygons overlay and redraws every .pol file, including the
                // one just written.
                CercasAbreLista();

                MessageBox.Show("Cerca Salva com sucesso", "Criação Cerca", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The placeholder text "Cerca Nome" counts as no name.
                if (CercaNome_textBox.Text == "Cerca Nome" || CercaNome_textBox.Text == "")
                {
                    MessageBox.Show("Digite antes um nome para a Cerca no campo acima do botão", "Erro, Criação Cerca", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                PathValidation pv = new PathValidation();
                // The trimmed name becomes the file name, so it must pass IsValidFilename before
                // any point is marked.
                CercaNome_str = CercaNome_textBox.Text.Trim();

                if (pv.IsValidFilename(CercaNome_str) == false)
                {
                    MessageBox.Show("Nome da Cerca Inválido, corrija ele antes no campo acima do botão", "Erro, Criação Cerca", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string msg = "Marque os pontos da Cerca (perfazendo um Polígono) em seguida click neste botão novamente para Salvar";
                MessageBox.Show(msg, "Criação Cerca", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The point-adding code reads these flags. LoadedPoints is cleared so the new
                // fence starts with no points.
                FLAG_EDIT_POLIG_FIRST_POINT = true;
                FLAG_EDIT_POLIG = true;

                LoadedPoints.Clear();
                button5.Text = "Salvar Cerca";
            }
        }

        private void button6_Click(object sender, EventArgs e)
        {
        }


        // CONECTAR / DESCONECTAR RADIO-----------------------------------
        private void button8_Click(object sender, EventArgs e)
        {

            // The button text selects the action case-insensitively. tmrConectEspecifics_Tick
            // switches it to "Desconectar" once the XNL link is up.
            if(button8.Text.ToLower() == "conectar")
            {
                // Conectar1
                bool bConecta_XNL = Conecta();

                // When Conecta fails, nothing else is started and the button stays enabled for a
                // retry.
                if (bConecta_XNL == false)
                {
                    MessageBox.Show("Não foi possível conectar ao rádio, Verifique endereço IP e conexões");
                    return;
                }

                // Conectar2
                bool bConectUDP_Recep_LRRP = ConectaUDP_Recepcao();
                // Both UDP receivers must start for the GPS LED to turn green. A failure of either
                // leaves the LED unchanged without a message.
                bool bConectUDP_Recep_ARS = Conecta_Recepcao_ARS();

                if (bConectUDP_Recep_LRRP == false || bConectUDP_Recep_ARS == false)
                {
                     //nao conectou UDP    
                }
                else
                     pctLEDConGps.Image = pctLedOnVd.Image;

                // The button stays disabled until ConexaoTempoTentarTimer_Tick re-enables it,
                // blocking repeated clicks during the attempt.
                button8.Enabled = false; // bloqueado ate o timer de conexao liberar

                ConexaoTempoTentarTimer.Start();
            }
            else  // Desconectar1
                Desconecta();           
        }

        //*****************************************************
        // Timer de conexao da Camada de Especificações
        private void tmrConectEspecifics_Tick(object sender, EventArgs e)
        {
            //***********
            // conexão TCP
            if (Flag_Conectado_Socket == true & Flag_Estado_Conec == false)
            {
                // Flag_Estado_Conec remembers which LED state was last shown, so images change
                // only on a transition and not on every tick.
                pctLEDConSoc.Image = pctLedOnVd.Image;
                Flag_Estado_Conec = true;
            }
            else if (Flag_Conectado_Socket == false & Flag_Estado_Conec == true)
            {
                // Losing the socket also turns off the GPS LED that button8_Click lit.
                pctLEDConSoc.Image = pctLedOff.Image;
                pctLEDConGps.Image = pctLedOff.Image;
                Flag_Estado_Conec = false;
            }

            //***************************************************
            // conexão XNL
            if (Flag_Conectado_XNL == true & Flag_Estado_ConecXNL == false)
            {
                // The XNL link coming up re-enables the connect button and turns it into a
                // disconnect button.
                pctLEDConAplic.Image = pctLedOnVd.Image;
                Flag_Estado_ConecXNL = true;

                button8.Text = "Desconectar";
                button8.Enabled = true; 
            }
            else if (Flag_Conectado_XNL == false & Flag_Estado_ConecXNL == true)
            {
                 pctLEDConAplic.Image = pctLedOff.Image;
                Flag_Estado_ConecXNL = false;
            }

            //***************************************************
            // Flag_Transmitindo / Flag_Recebendo - LEDS do Rádio
            if (Flag_Recebendo == true && pctLEDRX.Image != pctLedOnVd.Image)
            {
                // The first four bytes of XCMP_Remote_Adr are read as a UInt32 in machine byte
                // order. The hex form is left-padded to 8 characters, e.g. 1 becomes "00000001".
                strID = Convert.ToString((long)System.BitConverter.ToUInt32(XCMP_Remote_Adr, 0), 16);

                if (strID.Length < 8)
                {
                    string strTemp = "00000000" + strID;
                    strID = strTemp.Substring(strTemp.Length - 8, 8);
                }

                string strIDdecimal = "00000000" + Convert.ToString((long)System.BitConverter.ToUInt32(XCMP_Remote_Adr, 0), 10);
                // The decimal form is padded and then cut to its last 8 characters, so a value
                // such as 4294967295 displays as "94967295".
                lblID.Text = "ID: " + strIDdecimal.Substring(strIDdecimal.Length - 8, 8);

                // RX takes precedence: while receiving, the TX LED is forced off even if
                // Flag_Transmitindo is also set.
                pctLEDRX.Image = pctLedOnVd.Image;
                pctLEDTX.Image = pctLedOff.Image;

                if (strID == "")
                {
                    strID = "FFFF";
                }
            }
            else if (Flag_Transmitindo == true && pctLEDTX.Image != pctLedOnVm.Image)
            {
                // Reached only when not receiving, or when the RX LED is already lit.
                pctLEDRX.Image = pctLedOff.Image;
                pctLEDTX.Image = pctLedOnVm.Image;
            }
            else if (Flag_Transmitindo == false && Flag_Recebendo == false && (pctLEDTX.Image == pctLedOnVm.Image || pctLEDRX.Image == pctLedOnVd.Image))
            {
                // Idle state: both LEDs go off and the ID label returns to its placeholder, but
                // only if one of them was lit.
                pctLEDRX.Image = pctLedOff.Image;
                pctLEDTX.Image = pctLedOff.Image;
                lblID.Text = "ID: - - - - - - - -";
            }

            //**************************************
            // reconectar depois que desconectar
            // A cada X segundos checa se esta conectado, tanto o UDP quanto o Socket TCP [SOCKET]
            if (Flag_ReconecSocket == true & Flag_EstavaConectado == true)
            {
                // The reconnect timer is started once. The Enabled check stops later ticks from
                // restarting it.
                if (tmrReconecSocket.Enabled == false)
                {
                    tmrReconecSocket.Enabled = true;
                    tmrReconecSocket.Start();
                }
            }
        }

        //Faz um ping para saber se radio esta on-line
        private void button10_Click(object sender, EventArgs e)
        {
            #region Envia Ping XCMP
            //Envia o Ping (pegar Id do textbox para enviar o ping)

            if (Flag_Estado_ConecXNL == true)
            {
                // Sends to the ID typed in txtRadioID with the TIPO_CHAMADA_TRIG_LRRP call type,
                // and only while the XNL state shown by the LEDs is connected.
                Envia_P_Radio(txtRadioID.Text.Trim(), TIPO_CHAMADA_TRIG_LRRP);
            }
            #endregion
        }

        //*********************
        // Salvar configurações
        private void button9_Click(object sender, EventArgs e)
        {
            // Values are applied to GlobalVar and Settings1 in order. If a numeric box fails to
            // convert, the values before it have already changed in memory, but Save is skipped,
            // so nothing is persisted.
            try
            {
                if(AutoZoomMovelcheckBox.Checked)
                {
                   GlobalVar.FlagAutoZoomMovel = true;
                   Settings1.Default.AutoZoomMovel = true;
                }
                else
                {
                   GlobalVar.FlagAutoZoomMovel = false;
                   Settings1.Default.AutoZoomMovel = false;
                }

                if(ConecAutocheckBox.Checked)
                {
                   GlobalVar.Flag_AutoConnect = true;
                   Settings1.Default.AutoConecInit = true;
                }
                else
                {
                   GlobalVar.Flag_AutoConnect = false;
                   Settings1.Default.AutoConecInit = false;
                }
    
                GlobalVar.str_RadioIP = txtRadioIP.Text.Trim();
                Settings1.Default.IpRadio = GlobalVar.str_RadioIP;

                GlobalVar.REDE_CAI = txtRadioCAI.Text.Trim();
                Settings1.Default.RedeCAI = GlobalVar.REDE_CAI;

                GlobalVar.Tempo_Atualizacao = Convert.ToInt32(TempoAtualizatextBox.Text.Trim());
                Settings1.Default.TempoAtualiza = GlobalVar.Tempo_Atualizacao;

                LatInit = Convert.ToDouble(LatInitTextBox.Text.Trim());
                Settings1.Default.LatInit = LatInit;

                LngInit = Convert.ToDouble(LongInitTextBox.Text.Trim());
                Settings1.Default.LngInit = LngInit;

                // The zoom is stored as the NumericUpDown's decimal, which Form1_Load later
                // assigns back to the same control.
                Settings1.Default.ZoomInit = Zoom_numericUpDown.Value;
               
                //save all
                Settings1.Default.Save();

                MessageBox.Show("Configurações Salvas com Sucesso", "Configurações Salvas", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception erro)
            {
                MessageBox.Show("Erro ao salvar Arquivo de Configurações: " + erro.ToString(), "Erro Salvando", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return;
        }


        //*****************************************
        //*****************************************
        private void alteraImagemButtom_Click(object sender, EventArgs e)
        {
            try
            {
                // Picks an icon for the mobile user being edited and copies it into imagesPath, so
                // the record needs only the bare file name.
                alteraImagOpenFileDialog.InitialDirectory = imagesPath;
                alteraImagOpenFileDialog.RestoreDirectory = true;
                alteraImagOpenFileDialog.Multiselect = false;
                alteraImagOpenFileDialog.Filter = "Todos Arquivos (*.*)|*.*|BitMap (*.bmp)|*.bmp|JPEG (*.jpeg)|*.jpeg|PNG (*.png)|*.png|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif";
                alteraImagOpenFileDialog.FilterIndex = 0;
                alteraImagOpenFileDialog.Title = "Escolha a imagem (tamanho pequeno, ex. 32x32bits)";

                DialogResult result = alteraImagOpenFileDialog.ShowDialog();

                if (result == DialogResult.OK && alteraImagOpenFileDialog.FileName != null && alteraImagOpenFileDialog.FileName != "")
                {
                    // A file already in imagesPath with the same name is kept, not overwritten,
                    // while the picture box below shows the newly chosen source file.
                    if (!File.Exists(imagesPath + alteraImagOpenFileDialog.SafeFileName))
                        File.Copy(alteraImagOpenFileDialog.FileName, imagesPath + alteraImagOpenFileDialog.SafeFileName);

                    // Setting the text triggers iMAGEMTextBox_TextChanged, which reloads the
                    // picture from the current row's IMAGEM value.
                    iMAGEMTextBox.Text = alteraImagOpenFileDialog.SafeFileName;

                    Debug.WriteLine("Copiada imagem Ok ");
                    MessageBox.Show("Imagem Alterada com sucesso", "Imagem - Ícone do Móvel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    imagemMovelPictureBox1.Image = new Bitmap(alteraImagOpenFileDialog.FileName);
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine("ERRO: alteraImagemButtom_Click " + ex.ToString());
            }
        }

        //*** CADASTRO DE MOBILE USER
        private void uSERS_TabBindingNavigatorSaveItem_Click(object sender, EventArgs e)
        {

        }

        //*****************************
        // Adiciona Mobile User de Edita
        private void incluirButton_Click(object sender, EventArgs e)
        {
            // Starts a new register row. Fields are unlocked before AddNew, and any failure locks
            // them again.
            try
            {
                //image Reset
                imagemMovelPictureBox1.Image = new Bitmap(Path.Combine(appPath, "noimage.gif"));

                Libera_Textos_CadastroUsers();
                mSU_Table2BindingSource.AddNew();
                // Mono's BindingSource.AddNew leaves Position on the row that was current.
                mSU_Table2BindingSource.MoveLast();
            }
            catch (Exception)
            {
                Trava_Textos_CadastroUsers();
            }
        }
        //***************************************************
        //***************************************************
        // Trava os campos de entrada
        //***************************************************

        public void Trava_Textos_CadastroUsers()
        {
            // Browse mode: text fields read-only, save and image/fence controls disabled,
            // navigation and record buttons enabled. Libera_Textos_CadastroUsers sets exactly the
            // opposite state.
            nOMETextBox.ReadOnly = true;
            iDTextBox.ReadOnly = true;
            iMAGEMTextBox.ReadOnly = true;

            salvarButton.Enabled = false;

            incluirButton.Enabled = true;
            editarButton.Enabled = true;
            buscarButton.Enabled = true;
            apagarButton.Enabled = true;
            //Navegação
            Proximo_button.Enabled = true;
            Anterior_button.Enabled = true;

            //button
            alteraImagemButtom.Enabled = false;

            Alterar_Cerca_Combo.Enabled = false;
        }

        //***************************************************
        // libera os campos de entrada
        public void Libera_Textos_CadastroUsers()
        {
            // Edit mode: the reverse of Trava_Textos_CadastroUsers. Save is enabled, and
            // navigation is disabled so the current row cannot change mid-edit.
            nOMETextBox.ReadOnly = false;
            iDTextBox.ReadOnly = false;
            iMAGEMTextBox.ReadOnly = false;
            
            salvarButton.Enabled = true;

            editarButton.Enabled = false;
            incluirButton.Enabled = false;
            buscarButton.Enabled = false;
            apagarButton.Enabled = false;
            //Navegação
            Proximo_button.Enabled = false;
            Anterior_button.Enabled = false;
            //button
            alteraImagemButtom.Enabled = true;
            Alterar_Cerca_Combo.Enabled = true;
        }

        //***************************************************
        // Salvar o Cadastro
        private void salvarButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The order matters. Validate pushes pending control edits into the binding,
                // EndEdit commits them to the DataRow, and UpdateAll writes the dataset to the
                // database.
                this.Validate();

                mSU_Table2BindingSource.EndEdit();

                tableAdapterManager.UpdateAll(this.mSU_DB2DataSet);

                MessageBox.Show("Cadastro Salvo com sucesso", "Edição/ Cadastro Usuários do Sistema", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Trava_Textos_CadastroUsers();
            }
            catch (System.Exception erro)
            {
                MessageBox.Show("Erro ao salvar Cadastro: " + erro.ToString(), "Erro Salvando", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Fields are locked again on failure as well, returning the screen to browse mode.
                Trava_Textos_CadastroUsers();
            }
        }

        //CHANGES FORM FIELD EDIT
        private void iMAGEMTextBox_TextChanged(object sender, EventArgs e)
        {
            // Loads the picture for the current row. It reads the row's IMAGEM column rather than
            // the text box, falls back to noimage.gif in appPath when the file is missing, and
            // ignores any exception, such as when there is no current row.
            try
            {
                //Neste evento devemos trabalhar com a Imagem do Picture BOX
                //String que esta na variavel: indiceImage
                //read now from data base text in cell table

                string indiceImage = ((System.Data.DataRowView)mSU_Table2BindingSource.Current).Row["IMAGEM"].ToString().Trim();

                    string pathImageToLoad = imagesPath + indiceImage;

                if (File.Exists(pathImageToLoad))
                    imagemMovelPictureBox1.Image = new Bitmap(pathImageToLoad);
                else
                    imagemMovelPictureBox1.Image = new Bitmap(Path.Combine(appPath, "noimage.gif"));
            }
            catch (System.Exception)
            {
            }
        }

        private void iNDICETextBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void Proximo_button_Click(object sender, EventArgs e)
        {
            // BindingSource clamps Position, so at the last row MoveNext stays put, and at the
            // first row MovePrevious does.
            mSU_Table2BindingSource.MoveNext();
        }

        private void Anterior_button_Click(object sender, EventArgs e)
        {
            mSU_Table2BindingSource.MovePrevious();
        }

        /// <summary>
        /// Opens an edit on the current DataRow before unlocking the fields. salvarButton_Click
        /// later commits it through EndEdit and UpdateAll.
        /// </summary>
        private void editarButton_Click(object sender, EventArgs e)
        {
            ((System.Data.DataRowView)mSU_Table2BindingSource.Current).Row.BeginEdit();

            Libera_Textos_CadastroUsers();
        }

        private void apagarButton_Click(object sender, EventArgs e)
        {
            // Deletion is written to the database immediately after removal from the binding
            // source, with no separate save step.
            if (System.Windows.Forms.MessageBox.Show("Deseja realmente Apagar este registro ?", "Importante", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                try
                {
                    mSU_Table2BindingSource.RemoveCurrent();
                    tableAdapterManager.UpdateAll(this.mSU_DB2DataSet);
                }
                catch (System.Exception erro)
                {
                    System.Windows.Forms.MessageBox.Show("Erro, " + erro.ToString());
                }
            }
            
        }

        private void buscarButton_Click(object sender, EventArgs e)
        {
            // An empty search box does nothing.
            if(Buscar_textBox.Text.Length < 1)return;

            // "ID" and "NOME" are the columns given to Find, and rdBtnNome selects NOME. Find
            // returns -1 when no row matches.
            string str_Coluna = "0";
            if (rdBtnID.Checked)
                str_Coluna = "ID";
            else if(rdBtnNome.Checked)
                str_Coluna = "NOME";
            else
                MessageBox.Show("Inválido");

            // Find returns the index in the binding source's list, which is what Position expects.
            int findRecord = mSU_Table2BindingSource.Find(str_Coluna, Buscar_textBox.Text.Trim());

            if (findRecord == -1)
            {
                MessageBox.Show("Não Encontrado " + str_Coluna.ToUpper() + " :" + Buscar_textBox.Text.Trim());
            }
            else
            {
                // The same Find is repeated to obtain the index assigned to Position.
                mSU_Table2BindingSource.Position = mSU_Table2BindingSource.Find(str_Coluna, Buscar_textBox.Text.Trim());
            }
        }

        //**********************************
        //        LandMark tab
        //***********************************
        private void LandMark_AlteraImg_button_Click(object sender, EventArgs e)
        {
            try
            {
                // Same dialog and copy rules as alteraImagemButtom_Click, but for landmarks. The
                // chosen file name goes into POI_pictureBox.Tag, which button1_Click checks and
                // saves as the landmark's image field.
                alteraImagOpenFileDialog.InitialDirectory = imagesPath;
                alteraImagOpenFileDialog.RestoreDirectory = true;
                alteraImagOpenFileDialog.Multiselect = false;
                alteraImagOpenFileDialog.Filter = "Todos Arquivos (*.*)|*.*|BitMap (*.bmp)|*.bmp|JPEG (*.jpeg)|*.jpeg|PNG (*.png)|*.png|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif";
                alteraImagOpenFileDialog.FilterIndex = 0;
                alteraImagOpenFileDialog.Title = "Escolha a imagem (tamanho pequeno, ex. 32x32bits)";

                DialogResult result = alteraImagOpenFileDialog.ShowDialog();

                if (result == DialogResult.OK && alteraImagOpenFileDialog.FileName != null && alteraImagOpenFileDialog.FileName != "")
                {
                    if (!File.Exists(imagesPath + alteraImagOpenFileDialog.SafeFileName))
                        File.Copy(alteraImagOpenFileDialog.FileName, imagesPath + alteraImagOpenFileDialog.SafeFileName);

                    Debug.WriteLine("Copiada imagem Ok ");
                    POI_pictureBox.Image = new Bitmap(alteraImagOpenFileDialog.FileName);
                    POI_pictureBox.Tag = alteraImagOpenFileDialog.SafeFileName;
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine("ERRO: LandMark_AlteraImg_button_Click :" + ex.ToString());
            }
        }

        //**** Abre LandMarks.cfgs
        public void LandMark_Abre()
        {
            // Rebuilds landmarks from the lines returned by Abre_Cfgs. Each line is split into
            // number, latitude, longitude, tooltip and image file name, so "0004321" parses back
            // to 4321. The image is loaded from imagesPath.
            try
            {
                Config_IO LM = new Config_IO();
                List<string> LandMarks = LM.Abre_Cfgs();

                foreach (string Linha in LandMarks)
                {
                    //adiciona landMarks, linha a linha
                    // Lines shorter than 5 characters are skipped. A malformed line throws and
                    // stops loading of all lines after it, because the try covers the whole loop.
                    if (Linha == "" || Linha.Length < 5)
                        continue;

                    string[] strVar = Linha.Split(';');

                    int num = Convert.ToInt32(strVar[0]);           //Numero
                    double lat = Convert.ToDouble(strVar[1]);       //Lat
                    double lng = Convert.ToDouble(strVar[2]);       //Lon
                    string msg = strVar[3];                         //Nome
                  
                    //Imagem
                    Bitmap img = new Bitmap(imagesPath + strVar[4]);

                    // The number passed here becomes the marker Tag that MainMap_OnMarkerClick
                    // pads back to seven digits for deletion.
                    AddMarkerLandMark(lat, lng, num, msg, img);  //Adiciona LandMark ao Mapa		
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show("Erro _LandMark_Abre() : " + e.ToString());
            }

        }


        //***************************************
        //Abre a Lista das Cercas existentes no mapa
        private void CercasAbreLista()
        {
            // Resets every fence holder, including the text list, CercasLista, the polygons
            // overlay and the eleven polygon fields, before reloading. Repeated calls therefore
            // never duplicate fences.
            try
            {
                Cercas_textBox.Text = "";
                CercasLista.Clear();
                polygons.Clear();
                polygon = polygon1 = polygon2 = polygon3 = polygon4 = polygon5 = polygon6 = polygon7 = polygon8 = polygon9 = polygon10 = null;

                // Only file names are kept, and later steps prefix cercasPath to them.
                var files = from fullFilename in Directory.EnumerateFiles(cercasPath, "*.pol")
                            select Path.GetFileName(fullFilename);

                Alterar_Cerca_Combo.Items.Clear();
                // Numbers the on-screen list from 1, e.g. "1. Centro.pol".
                int cont=1;
                foreach (string str_cerca_nome in files)
                {
                    //add na lista
                    CercasLista.Add(str_cerca_nome);
                    //abre a cerca e add no mapa
                    LoadPoints(cercasPath + str_cerca_nome, str_cerca_nome.Substring(0, str_cerca_nome.Length - 4), true);
                    //exibe no TextBox
                    Cercas_textBox.Text += cont++ + ". " + str_cerca_nome + "\r\n";
                    // The combo lists the same file names, including the ".pol" suffix, while
                    // LoadPoints receives the name with the last four characters removed, e.g.
                    // "Centro.pol" becomes "Centro".
                    Alterar_Cerca_Combo.Items.Add(str_cerca_nome);
                }
            }
            catch (System.Exception)
            {
                // Any failure, such as a missing cercasPath directory, leaves only "!Erro" in the
                // list box.
                Cercas_textBox.Text = "!Erro" + "\r\n";
            }

            return;
        }

        //***********************************************
        // Checa se o movel esta dentro da cerca
        ///***********************************************
        private bool Check_InSide_Fence(double MSULat, double MSULng, string NomeArqCerca, string Nome_Movel)
        {
            // Loads the fence file without drawing it, which replaces the shared LoadedPoints,
            // then tests the point against those points with FindPoint.
            bool Is_InFence = false;

            // Arquivo da cerca existe ?
            bool status = LoadPoints(cercasPath + NomeArqCerca, "cerca check", false);

            // If the fence file cannot be loaded, the method returns false without setting
            // FLAG_OUT_FENCE or the warning text.
            if (status)
            {
                bool Is_Found = FindPoint(MSULat, MSULng, LoadedPoints);

                if (Is_Found)
                {
                    Is_InFence = true;
                }
                else
                {
                    // Builds the out-of-fence warning, e.g. "Carro 1, Cerca: Centro.pol, hora:
                    // [14:05:09hrs]". The brackets come from the format string and the suffix.
                    StrAvisoOutFence = Nome_Movel + ", Cerca: " + NomeArqCerca + ", hora: " + DateTime.Now.ToString("[HH:mm:ss") + "hrs]";
                    // Foi dr cerca!
                    FLAG_OUT_FENCE = true;
                }
            }

            return Is_InFence;
        }

        // Check Validade do Programa
        public bool Check_Data_Validade_Programa()
        {
            // Returns true in every case, so the expiry branches in Form1_Load and
            // ExpirouDemonstracaoTimer_Tick act only if this changes to return false.
            return true;
        }

        // Ajuda Online
        public void Abre_Manual_OnLine()
        {
            // Process.Start hands the address to the shell to open. An exception here is absorbed
            // by the catch in Form1_KeyDown.
            string path_manual = "http://www.manuais-rastreio.example/MotoTRBO/OpenTrack/Manual MotoTRBO OpenTrack (Rastreamento).pdf";

            Process.Start(path_manual);
        }

        //------- Refresh timer Expirou Demonstração -> 
        private void ExpirouDemonstracaoTimer_Tick(object sender, EventArgs e)
        {
            // primeiro detecta mudança de data
            if (DateTime.Now.Day != DataHoraAbriuProg.Day)
            {
                // Prox passo
                bool bol_NotExpirou = Check_Data_Validade_Programa();

                // The check runs only when the day of the month differs from DataHoraAbriuProg's
                // day, and then on every tick after that.
                if (bol_NotExpirou == false)
                {
                    MessageBox.Show("Período de Validade do Programa expirado, " + "\r\n" + "Contate seu Revendedor para adquirir uma licença", GlobalVar.ApplicationName + " prazo Expirado", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                }
            }
        }


        private void ConexaoTempoTentarTimer_Tick(object sender, EventArgs e)
        {
            // One-shot delay paired with button8_Click. It re-enables the button once and stops
            // itself, so it fires again only after the next connect attempt.
            button8.Enabled = true;  // PODE DESCONECTAR
            ConexaoTempoTentarTimer.Stop();
        }

        private void bindingNavigator2_RefreshItems(object sender, EventArgs e)
        {

        }

        private void toolStripContainer1_ContentPanel_Load(object sender, EventArgs e)
        {

        }

    }
}
