namespace MotoTRBO_OpenTrack
{
    partial class Form1
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gMapControl1 = new GMap.NET.WindowsForms.GMapControl();
            this.panelMenu = new BSE.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabRadio = new System.Windows.Forms.TabPage();
            this.tabCadastro = new System.Windows.Forms.TabPage();
            this.tabLandMarks = new System.Windows.Forms.TabPage();
            this.tabCercas = new System.Windows.Forms.TabPage();
            this.tabConfig = new System.Windows.Forms.TabPage();
            this.button8 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pctLEDConSoc = new System.Windows.Forms.PictureBox();
            this.pctLEDConAplic = new System.Windows.Forms.PictureBox();
            this.pctLEDConGps = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pctLEDRX = new System.Windows.Forms.PictureBox();
            this.pctLEDTX = new System.Windows.Forms.PictureBox();
            this.lblID = new System.Windows.Forms.Label();
            this.pctLedOnVd = new System.Windows.Forms.PictureBox();
            this.pctLedOnVm = new System.Windows.Forms.PictureBox();
            this.pctLedOff = new System.Windows.Forms.PictureBox();
            this.txtRadioID = new System.Windows.Forms.TextBox();
            this.button10 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.MoveisRegARS_textBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.iDTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nOMETextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.iMAGEMTextBox = new System.Windows.Forms.TextBox();
            this.alteraImagemButtom = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.Alterar_Cerca_Combo = new System.Windows.Forms.ComboBox();
            this.imagemMovelPictureBox1 = new System.Windows.Forms.PictureBox();
            this.Anterior_button = new System.Windows.Forms.Button();
            this.Proximo_button = new System.Windows.Forms.Button();
            this.incluirButton = new System.Windows.Forms.Button();
            this.editarButton = new System.Windows.Forms.Button();
            this.salvarButton = new System.Windows.Forms.Button();
            this.apagarButton = new System.Windows.Forms.Button();
            this.Buscar_textBox = new System.Windows.Forms.TextBox();
            this.rdBtnID = new System.Windows.Forms.RadioButton();
            this.rdBtnNome = new System.Windows.Forms.RadioButton();
            this.buscarButton = new System.Windows.Forms.Button();
            this.POI_pictureBox = new System.Windows.Forms.PictureBox();
            this.LandMark_AlteraImg_button = new System.Windows.Forms.Button();
            this.POI_Tooltip_textBox = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.CercaNome_textBox = new System.Windows.Forms.TextBox();
            this.button5 = new System.Windows.Forms.Button();
            this.Cercas_textBox = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtRadioIP = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtRadioCAI = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.TempoAtualizatextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.LatInitTextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.LongInitTextBox = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.Zoom_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ConecAutocheckBox = new System.Windows.Forms.CheckBox();
            this.AutoZoomMovelcheckBox = new System.Windows.Forms.CheckBox();
            this.button9 = new System.Windows.Forms.Button();
            this.QuadroAviso_panel = new System.Windows.Forms.Panel();
            this.QuadroAvisoClosepictureBox = new System.Windows.Forms.PictureBox();
            this.QuadroAviso_label = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.alteraImagOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.mSU_DB2DataSet = new MotoTRBO_OpenTrack.mSU_DB2DataSet();
            this.mSU_Table2BindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mSU_Table2TableAdapter = new MotoTRBO_OpenTrack.mSU_DB2DataSetTableAdapters.mSU_Table2TableAdapter();
            this.tableAdapterManager = new MotoTRBO_OpenTrack.mSU_DB2DataSetTableAdapters.TableAdapterManager();
            this.tmrRxMasterBRCST = new System.Windows.Forms.Timer(this.components);
            this.tmrConectEspecifics = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // gMapControl1
            //
            this.gMapControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gMapControl1.Name = "gMapControl1";
            //
            // panelMenu
            //
            this.panelMenu.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelMenu.Name = "panelMenu";
            this.panelMenu.Width = 340;
            this.panelMenu.Controls.Add(this.tabControl1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Controls.Add(this.tabRadio);
            this.tabControl1.Controls.Add(this.tabCadastro);
            this.tabControl1.Controls.Add(this.tabLandMarks);
            this.tabControl1.Controls.Add(this.tabCercas);
            this.tabControl1.Controls.Add(this.tabConfig);
            this.tabRadio.Text = "Rádio";
            this.tabCadastro.Text = "Cadastro";
            this.tabLandMarks.Text = "LandMarks";
            this.tabCercas.Text = "Cercas";
            this.tabConfig.Text = "Configurações";
            //
            // tabRadio: connection, link and radio LEDs, location request, registered units
            //
            this.button8.Location = new System.Drawing.Point(8, 10);
            this.button8.Size = new System.Drawing.Size(100, 26);
            this.button8.Text = "Conectar";
            this.button8.Click += new System.EventHandler(this.button8_Click);
            this.label1.Location = new System.Drawing.Point(116, 4);
            this.label1.Size = new System.Drawing.Size(80, 14);
            this.label1.Text = "TCP XNL GPS";
            this.pctLEDConSoc.Location = new System.Drawing.Point(118, 20);
            this.pctLEDConAplic.Location = new System.Drawing.Point(144, 20);
            this.pctLEDConGps.Location = new System.Drawing.Point(170, 20);
            this.label2.Location = new System.Drawing.Point(204, 4);
            this.label2.Size = new System.Drawing.Size(50, 14);
            this.label2.Text = "RX  TX";
            this.pctLEDRX.Location = new System.Drawing.Point(206, 20);
            this.pctLEDTX.Location = new System.Drawing.Point(232, 20);
            foreach (System.Windows.Forms.PictureBox Led in new[] { this.pctLEDConSoc, this.pctLEDConAplic, this.pctLEDConGps, this.pctLEDRX, this.pctLEDTX, this.pctLedOnVd, this.pctLedOnVm, this.pctLedOff })
            {
                Led.Size = new System.Drawing.Size(16, 16);
                Led.Image = Demo.WindowsForms.Properties.Resources.LedOff;
            }
            this.pctLedOnVd.Image = Demo.WindowsForms.Properties.Resources.LedOnVd;
            this.pctLedOnVm.Image = Demo.WindowsForms.Properties.Resources.LedOnVm;
            this.pctLedOnVd.Visible = false;
            this.pctLedOnVm.Visible = false;
            this.pctLedOff.Visible = false;
            this.lblID.Location = new System.Drawing.Point(8, 44);
            this.lblID.Size = new System.Drawing.Size(200, 16);
            this.lblID.Text = "ID: - - - - - - - -";
            this.txtRadioID.Location = new System.Drawing.Point(8, 66);
            this.txtRadioID.Size = new System.Drawing.Size(100, 20);
            this.button10.Location = new System.Drawing.Point(114, 64);
            this.button10.Size = new System.Drawing.Size(90, 24);
            this.button10.Text = "Localizar";
            this.button10.Click += new System.EventHandler(this.button10_Click);
            this.button3.Location = new System.Drawing.Point(210, 64);
            this.button3.Size = new System.Drawing.Size(100, 24);
            this.button3.Text = "Limpar Mapa";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.groupBox2.Location = new System.Drawing.Point(8, 96);
            this.groupBox2.Size = new System.Drawing.Size(310, 300);
            this.groupBox2.Text = "Unidades Registradas";
            this.groupBox2.Controls.Add(this.MoveisRegARS_textBox);
            this.MoveisRegARS_textBox.Multiline = true;
            this.MoveisRegARS_textBox.Location = new System.Drawing.Point(6, 18);
            this.MoveisRegARS_textBox.Size = new System.Drawing.Size(298, 276);
            this.MoveisRegARS_textBox.ReadOnly = true;
            this.MoveisRegARS_textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.lblMessage.Location = new System.Drawing.Point(8, 402);
            this.lblMessage.Size = new System.Drawing.Size(310, 60);
            this.tabRadio.Controls.AddRange(new System.Windows.Forms.Control[] { this.button8, this.label1, this.pctLEDConSoc, this.pctLEDConAplic, this.pctLEDConGps,
                this.label2, this.pctLEDRX, this.pctLEDTX, this.lblID, this.pctLedOnVd, this.pctLedOnVm, this.pctLedOff, this.txtRadioID, this.button10, this.button3, this.groupBox2, this.lblMessage });
            //
            // tabCadastro: the unit registry, bound to mSU_Table2BindingSource
            //
            this.label3.Location = new System.Drawing.Point(8, 12);
            this.label3.Size = new System.Drawing.Size(60, 16);
            this.label3.Text = "ID";
            this.iDTextBox.Location = new System.Drawing.Point(70, 10);
            this.iDTextBox.Size = new System.Drawing.Size(120, 20);
            this.iDTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mSU_Table2BindingSource, "ID", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.label4.Location = new System.Drawing.Point(8, 40);
            this.label4.Size = new System.Drawing.Size(60, 16);
            this.label4.Text = "Nome";
            this.nOMETextBox.Location = new System.Drawing.Point(70, 38);
            this.nOMETextBox.Size = new System.Drawing.Size(160, 20);
            this.nOMETextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mSU_Table2BindingSource, "NOME", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.label5.Location = new System.Drawing.Point(8, 68);
            this.label5.Size = new System.Drawing.Size(60, 16);
            this.label5.Text = "Imagem";
            this.iMAGEMTextBox.Location = new System.Drawing.Point(70, 66);
            this.iMAGEMTextBox.Size = new System.Drawing.Size(130, 20);
            this.iMAGEMTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mSU_Table2BindingSource, "IMAGEM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.iMAGEMTextBox.TextChanged += new System.EventHandler(this.iMAGEMTextBox_TextChanged);
            this.alteraImagemButtom.Location = new System.Drawing.Point(204, 64);
            this.alteraImagemButtom.Size = new System.Drawing.Size(26, 24);
            this.alteraImagemButtom.Text = "...";
            this.alteraImagemButtom.Click += new System.EventHandler(this.alteraImagemButtom_Click);
            this.label6.Location = new System.Drawing.Point(8, 96);
            this.label6.Size = new System.Drawing.Size(60, 16);
            this.label6.Text = "Cerca";
            this.Alterar_Cerca_Combo.Location = new System.Drawing.Point(70, 94);
            this.Alterar_Cerca_Combo.Size = new System.Drawing.Size(160, 21);
            this.Alterar_Cerca_Combo.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.mSU_Table2BindingSource, "TEMP1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.imagemMovelPictureBox1.Location = new System.Drawing.Point(240, 10);
            this.imagemMovelPictureBox1.Size = new System.Drawing.Size(64, 64);
            this.imagemMovelPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Anterior_button.Location = new System.Drawing.Point(8, 126);
            this.Anterior_button.Size = new System.Drawing.Size(70, 24);
            this.Anterior_button.Text = "Anterior";
            this.Anterior_button.Click += new System.EventHandler(this.Anterior_button_Click);
            this.Proximo_button.Location = new System.Drawing.Point(84, 126);
            this.Proximo_button.Size = new System.Drawing.Size(70, 24);
            this.Proximo_button.Text = "Próximo";
            this.Proximo_button.Click += new System.EventHandler(this.Proximo_button_Click);
            this.incluirButton.Location = new System.Drawing.Point(8, 156);
            this.incluirButton.Size = new System.Drawing.Size(70, 24);
            this.incluirButton.Text = "Incluir";
            this.incluirButton.Click += new System.EventHandler(this.incluirButton_Click);
            this.editarButton.Location = new System.Drawing.Point(84, 156);
            this.editarButton.Size = new System.Drawing.Size(70, 24);
            this.editarButton.Text = "Editar";
            this.editarButton.Click += new System.EventHandler(this.editarButton_Click);
            this.salvarButton.Location = new System.Drawing.Point(160, 156);
            this.salvarButton.Size = new System.Drawing.Size(70, 24);
            this.salvarButton.Text = "Salvar";
            this.salvarButton.Click += new System.EventHandler(this.salvarButton_Click);
            this.apagarButton.Location = new System.Drawing.Point(236, 156);
            this.apagarButton.Size = new System.Drawing.Size(70, 24);
            this.apagarButton.Text = "Apagar";
            this.apagarButton.Click += new System.EventHandler(this.apagarButton_Click);
            this.Buscar_textBox.Location = new System.Drawing.Point(8, 196);
            this.Buscar_textBox.Size = new System.Drawing.Size(140, 20);
            this.rdBtnID.Location = new System.Drawing.Point(154, 196);
            this.rdBtnID.Size = new System.Drawing.Size(44, 20);
            this.rdBtnID.Text = "ID";
            this.rdBtnID.Checked = true;
            this.rdBtnNome.Location = new System.Drawing.Point(198, 196);
            this.rdBtnNome.Size = new System.Drawing.Size(60, 20);
            this.rdBtnNome.Text = "Nome";
            this.buscarButton.Location = new System.Drawing.Point(258, 194);
            this.buscarButton.Size = new System.Drawing.Size(60, 24);
            this.buscarButton.Text = "Buscar";
            this.buscarButton.Click += new System.EventHandler(this.buscarButton_Click);
            this.iDTextBox.ReadOnly = true;
            this.nOMETextBox.ReadOnly = true;
            this.iMAGEMTextBox.ReadOnly = true;
            this.salvarButton.Enabled = false;
            this.alteraImagemButtom.Enabled = false;
            this.Alterar_Cerca_Combo.Enabled = false;
            this.tabCadastro.Controls.AddRange(new System.Windows.Forms.Control[] { this.label3, this.iDTextBox, this.label4, this.nOMETextBox, this.label5, this.iMAGEMTextBox,
                this.alteraImagemButtom, this.label6, this.Alterar_Cerca_Combo, this.imagemMovelPictureBox1, this.Anterior_button, this.Proximo_button, this.incluirButton,
                this.editarButton, this.salvarButton, this.apagarButton, this.Buscar_textBox, this.rdBtnID, this.rdBtnNome, this.buscarButton });
            //
            // tabLandMarks
            //
            this.POI_pictureBox.Location = new System.Drawing.Point(8, 10);
            this.POI_pictureBox.Size = new System.Drawing.Size(32, 32);
            this.POI_pictureBox.Image = Demo.WindowsForms.Properties.Resources.noimage;
            this.POI_pictureBox.Tag = "noimage.gif";
            this.LandMark_AlteraImg_button.Location = new System.Drawing.Point(46, 14);
            this.LandMark_AlteraImg_button.Size = new System.Drawing.Size(26, 24);
            this.LandMark_AlteraImg_button.Text = "...";
            this.LandMark_AlteraImg_button.Click += new System.EventHandler(this.LandMark_AlteraImg_button_Click);
            this.POI_Tooltip_textBox.Location = new System.Drawing.Point(8, 50);
            this.POI_Tooltip_textBox.Size = new System.Drawing.Size(200, 20);
            this.POI_Tooltip_textBox.Text = "LandMark Nome";
            this.button1.Location = new System.Drawing.Point(8, 78);
            this.button1.Size = new System.Drawing.Size(200, 24);
            this.button1.Text = "Adicionar LandMark no ponto clicado";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.tabLandMarks.Controls.AddRange(new System.Windows.Forms.Control[] { this.POI_pictureBox, this.LandMark_AlteraImg_button, this.POI_Tooltip_textBox, this.button1 });
            //
            // tabCercas
            //
            this.CercaNome_textBox.Location = new System.Drawing.Point(8, 10);
            this.CercaNome_textBox.Size = new System.Drawing.Size(200, 20);
            this.CercaNome_textBox.Text = "Cerca Nome";
            this.button5.Location = new System.Drawing.Point(8, 36);
            this.button5.Size = new System.Drawing.Size(200, 24);
            this.button5.Text = "Criar Cerca";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            this.Cercas_textBox.Location = new System.Drawing.Point(8, 68);
            this.Cercas_textBox.Size = new System.Drawing.Size(300, 160);
            this.Cercas_textBox.Multiline = true;
            this.Cercas_textBox.ReadOnly = true;
            this.checkBox1.Location = new System.Drawing.Point(8, 236);
            this.checkBox1.Size = new System.Drawing.Size(300, 20);
            this.checkBox1.Text = "Clique no mapa: dentro da 1ª cerca?";
            this.tabCercas.Controls.AddRange(new System.Windows.Forms.Control[] { this.CercaNome_textBox, this.button5, this.Cercas_textBox, this.checkBox1 });
            //
            // tabConfig: the settings, saved by button9
            //
            this.label7.Text = "IP Rádio";
            this.label8.Text = "Rede CAI";
            this.label9.Text = "Atualização (s)";
            this.label10.Text = "Latitude inicial";
            this.label11.Text = "Longitude inicial";
            this.label12.Text = "Zoom inicial";
            System.Windows.Forms.Control[] Campos = { this.txtRadioIP, this.txtRadioCAI, this.TempoAtualizatextBox, this.LatInitTextBox, this.LongInitTextBox, this.Zoom_numericUpDown };
            System.Windows.Forms.Label[] Rotulos = { this.label7, this.label8, this.label9, this.label10, this.label11, this.label12 };
            for (int i = 0; i < Campos.Length; i++)
            {
                Rotulos[i].Location = new System.Drawing.Point(8, 12 + i * 28);
                Rotulos[i].Size = new System.Drawing.Size(110, 16);
                Campos[i].Location = new System.Drawing.Point(120, 10 + i * 28);
                Campos[i].Size = new System.Drawing.Size(120, 20);
                this.tabConfig.Controls.Add(Rotulos[i]);
                this.tabConfig.Controls.Add(Campos[i]);
            }
            this.ConecAutocheckBox.Location = new System.Drawing.Point(8, 180);
            this.ConecAutocheckBox.Size = new System.Drawing.Size(250, 20);
            this.ConecAutocheckBox.Text = "Conectar ao iniciar";
            this.AutoZoomMovelcheckBox.Location = new System.Drawing.Point(8, 204);
            this.AutoZoomMovelcheckBox.Size = new System.Drawing.Size(250, 20);
            this.AutoZoomMovelcheckBox.Text = "Auto zoom no móvel";
            this.button9.Location = new System.Drawing.Point(8, 232);
            this.button9.Size = new System.Drawing.Size(120, 24);
            this.button9.Text = "Salvar";
            this.button9.Click += new System.EventHandler(this.button9_Click);
            this.tabConfig.Controls.AddRange(new System.Windows.Forms.Control[] { this.ConecAutocheckBox, this.AutoZoomMovelcheckBox, this.button9 });
            //
            // QuadroAviso_panel: the warning box over the map
            //
            this.QuadroAviso_panel.Location = new System.Drawing.Point(10, 10);
            this.QuadroAviso_panel.Size = new System.Drawing.Size(420, 70);
            this.QuadroAviso_panel.BackColor = System.Drawing.Color.LightYellow;
            this.QuadroAviso_panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.QuadroAviso_panel.Controls.Add(this.QuadroAvisoClosepictureBox);
            this.QuadroAvisoClosepictureBox.Location = new System.Drawing.Point(398, 4);
            this.QuadroAvisoClosepictureBox.Size = new System.Drawing.Size(16, 16);
            this.QuadroAvisoClosepictureBox.BackColor = System.Drawing.Color.DarkRed;
            this.QuadroAvisoClosepictureBox.Click += new System.EventHandler(this.QuadroAvisoClosepictureBox_Click);
            this.QuadroAviso_panel.Controls.Add(this.QuadroAviso_label);
            this.QuadroAviso_label.Location = new System.Drawing.Point(6, 24);
            this.QuadroAviso_label.Size = new System.Drawing.Size(406, 40);
            this.QuadroAviso_label.ForeColor = System.Drawing.Color.DarkRed;
            //
            // imageList1, registry data, timers
            //
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.Images.Add("noimage.gif", Demo.WindowsForms.Properties.Resources.noimage);
            this.mSU_Table2BindingSource.DataMember = "mSU_Table2";
            this.mSU_Table2BindingSource.DataSource = this.mSU_DB2DataSet;
            this.tableAdapterManager.mSU_Table2TableAdapter = this.mSU_Table2TableAdapter;
            this.tmrRxMasterBRCST.Interval = 1000;
            this.tmrRxMasterBRCST.Tick += new System.EventHandler(this.tmrRxMasterBRCST_Tick);
            this.tmrConectEspecifics.Enabled = true;
            this.tmrConectEspecifics.Interval = 100;
            this.tmrConectEspecifics.Tick += new System.EventHandler(this.tmrConectEspecifics_Tick);
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(1100, 700);
            this.Controls.Add(this.QuadroAviso_panel);
            this.Controls.Add(this.gMapControl1);
            this.Controls.Add(this.panelMenu);
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private GMap.NET.WindowsForms.GMapControl gMapControl1;
        private BSE.Windows.Forms.Panel panelMenu;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabRadio;
        private System.Windows.Forms.TabPage tabCadastro;
        private System.Windows.Forms.TabPage tabLandMarks;
        private System.Windows.Forms.TabPage tabCercas;
        private System.Windows.Forms.TabPage tabConfig;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pctLEDConSoc;
        private System.Windows.Forms.PictureBox pctLEDConAplic;
        private System.Windows.Forms.PictureBox pctLEDConGps;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pctLEDRX;
        private System.Windows.Forms.PictureBox pctLEDTX;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.PictureBox pctLedOnVd;
        private System.Windows.Forms.PictureBox pctLedOnVm;
        private System.Windows.Forms.PictureBox pctLedOff;
        private System.Windows.Forms.TextBox txtRadioID;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox MoveisRegARS_textBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox iDTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox nOMETextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox iMAGEMTextBox;
        private System.Windows.Forms.Button alteraImagemButtom;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox Alterar_Cerca_Combo;
        private System.Windows.Forms.PictureBox imagemMovelPictureBox1;
        private System.Windows.Forms.Button Anterior_button;
        private System.Windows.Forms.Button Proximo_button;
        private System.Windows.Forms.Button incluirButton;
        private System.Windows.Forms.Button editarButton;
        private System.Windows.Forms.Button salvarButton;
        private System.Windows.Forms.Button apagarButton;
        private System.Windows.Forms.TextBox Buscar_textBox;
        private System.Windows.Forms.RadioButton rdBtnID;
        private System.Windows.Forms.RadioButton rdBtnNome;
        private System.Windows.Forms.Button buscarButton;
        private System.Windows.Forms.PictureBox POI_pictureBox;
        private System.Windows.Forms.Button LandMark_AlteraImg_button;
        private System.Windows.Forms.TextBox POI_Tooltip_textBox;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox CercaNome_textBox;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.TextBox Cercas_textBox;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtRadioIP;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtRadioCAI;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox TempoAtualizatextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox LatInitTextBox;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox LongInitTextBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown Zoom_numericUpDown;
        private System.Windows.Forms.CheckBox ConecAutocheckBox;
        private System.Windows.Forms.CheckBox AutoZoomMovelcheckBox;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Panel QuadroAviso_panel;
        private System.Windows.Forms.PictureBox QuadroAvisoClosepictureBox;
        private System.Windows.Forms.Label QuadroAviso_label;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.OpenFileDialog alteraImagOpenFileDialog;
        private MotoTRBO_OpenTrack.mSU_DB2DataSet mSU_DB2DataSet;
        private System.Windows.Forms.BindingSource mSU_Table2BindingSource;
        private MotoTRBO_OpenTrack.mSU_DB2DataSetTableAdapters.mSU_Table2TableAdapter mSU_Table2TableAdapter;
        private MotoTRBO_OpenTrack.mSU_DB2DataSetTableAdapters.TableAdapterManager tableAdapterManager;
        private System.Windows.Forms.Timer tmrRxMasterBRCST;
        private System.Windows.Forms.Timer tmrConectEspecifics;
    }
}
