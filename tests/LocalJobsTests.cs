using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;
using Xunit;

namespace MotoTRBO_OpenTrack.Tests
{
    // Jobs done from the program's own window: settings, registry, landmarks, fences, clear, keys.
    public class LocalJobsTests
    {
        private static readonly string Pasta = AppDomain.CurrentDomain.BaseDirectory;
        private const string LandMarks = "LandMarks.cfgs";

        [Fact]
        public void Settings_are_saved_and_read_back_at_the_next_start()
        {
            Settings1 Config = Settings1.Default;
            object[] Antes = { Config.IpRadio, Config.RedeCAI, Config.TempoAtualiza, Config.LatInit, Config.LngInit, Config.ZoomInit, Config.AutoZoomMovel };
            try
            {
                using (FormHost App = new FormHost())
                {
                    App.Type("txtRadioIP", "127.0.0.1");
                    App.Type("txtRadioCAI", "127");
                    App.Type("TempoAtualizatextBox", "quinze");
                    App.Click("button9");
                    Assert.Contains(FormHost.Messages, Texto => Texto.StartsWith("Erro ao salvar Arquivo de Configurações"));
                    Config.Reload();
                    Assert.Equal(Antes[0], Config.IpRadio);

                    App.Type("TempoAtualizatextBox", "15");
                    App.Type("LatInitTextBox", (-22.9).ToString());
                    App.Type("LongInitTextBox", (-43.2).ToString());
                    FormHost.Ui(() => App.Field<NumericUpDown>("Zoom_numericUpDown").Value = 14);
                    FormHost.Ui(() => App.Field<CheckBox>("AutoZoomMovelcheckBox").Checked = true);
                    App.Click("button9");
                    Assert.Contains("Configurações Salvas com Sucesso", FormHost.Messages);
                }

                Config.Reload();
                using (FormHost App = new FormHost())
                {
                    Assert.Equal("127.0.0.1", App.Text("txtRadioIP"));
                    Assert.Equal("127", App.Text("txtRadioCAI"));
                    Assert.Equal("15", App.Text("TempoAtualizatextBox"));
                    Assert.Equal(-22.9, FormHost.Ui(() => App.Field<GMapControl>("gMapControl1").Position.Lat));
                    Assert.Equal(14, FormHost.Ui(() => App.Field<GMapControl>("gMapControl1").Zoom));
                    Assert.True(FormHost.Ui(() => App.Field<CheckBox>("AutoZoomMovelcheckBox").Checked));
                }
            }
            finally
            {
                Config.IpRadio = (string)Antes[0];
                Config.RedeCAI = (string)Antes[1];
                Config.TempoAtualiza = (int)Antes[2];
                Config.LatInit = (double)Antes[3];
                Config.LngInit = (double)Antes[4];
                Config.ZoomInit = (decimal)Antes[5];
                Config.AutoZoomMovel = (bool)Antes[6];
                Config.Save();
            }
        }

        [Fact]
        public void Registry_units_are_saved_then_browsed_searched_and_deleted_after_a_new_start()
        {
            string Banco = Path.Combine(Pasta, "mSU_DB2.db");
            string Imagem = Path.Combine(Pasta, "Imagens", "unidade_teste.png");
            new Bitmap(20, 10).Save(Imagem, System.Drawing.Imaging.ImageFormat.Png);
            File.Delete(Banco);
            try
            {
                using (FormHost App = new FormHost())
                {
                    foreach (string[] Unidade in new[] { new[] { "1001", "Viatura 1", "unidade_teste.png" }, new[] { "65537", "Viatura 2", "noimage.gif" } })
                    {
                        App.Click("incluirButton");
                        App.Type("iDTextBox", Unidade[0]);
                        App.Type("nOMETextBox", Unidade[1]);
                        App.Type("iMAGEMTextBox", Unidade[2]);
                        App.Type("Alterar_Cerca_Combo", "Patio.pol");
                        App.Click("salvarButton");
                    }
                    Assert.Equal(2, FormHost.Messages.Count(Texto => Texto == "Cadastro Salvo com sucesso"));
                }

                using (FormHost App = new FormHost())
                {
                    Func<int> Largura = () => FormHost.Ui(() => App.Field<PictureBox>("imagemMovelPictureBox1").Image.Width);
                    Assert.Equal("1001", App.Text("iDTextBox"));
                    Assert.Equal("Patio.pol", App.Text("Alterar_Cerca_Combo"));
                    Assert.Equal(20, Largura());
                    App.Click("Proximo_button");
                    Assert.Equal("Viatura 2", App.Text("nOMETextBox"));
                    Assert.Equal(32, Largura());
                    App.Click("Anterior_button");
                    Assert.Equal("1001", App.Text("iDTextBox"));

                    App.Type("Buscar_textBox", "Viatura 2");
                    FormHost.Ui(() => App.Field<RadioButton>("rdBtnNome").Checked = true);
                    App.Click("buscarButton");
                    Assert.Equal("65537", App.Text("iDTextBox"));

                    App.Click("apagarButton");
                    App.Click("buscarButton");
                    Assert.Contains("Não Encontrado NOME :Viatura 2", FormHost.Messages);
                }
            }
            finally
            {
                File.Delete(Banco);
                File.Delete(Imagem);
            }
        }

        [Fact]
        public void Landmark_is_added_kept_in_its_file_and_deleted_by_a_right_click()
        {
            string Imagem = Path.Combine(Pasta, "Imagens", "marco_teste.gif");
            File.Copy(Path.Combine(Pasta, "noimage.gif"), Imagem, true);
            PointLatLng Ponto = new PointLatLng(-23.55, -46.62);
            try
            {
                using (FormHost App = new FormHost())
                {
                    FormHost.Ui(() => App.Field<PictureBox>("POI_pictureBox").Tag = "marco_teste.gif");
                    App.Type("POI_Tooltip_textBox", "");
                    App.Click("button1");
                    Assert.Contains(" Nome do LandMark Inválido ", FormHost.Messages);

                    App.Type("POI_Tooltip_textBox", "Portaria");
                    App.MapMouse("OnMouseDown", MouseButtons.Left, Ponto);
                    App.Click("button1");
                    Assert.Single(App.Markers());
                    Assert.EndsWith(";>Portaria;marco_teste.gif", File.ReadAllLines(LandMarks).Single());
                }

                using (FormHost App = new FormHost())
                {
                    GMapMarker Marco = App.Markers().Single();
                    Assert.Equal(">Portaria", Marco.ToolTipText);
                    App.MapMouse("OnMouseClick", MouseButtons.Right, Marco.Position, 5);
                    Assert.Empty(App.Markers());
                    Assert.Empty(File.ReadAllLines(LandMarks));

                    App.Click("button1");
                    Assert.Contains(FormHost.Messages, Texto => Texto.StartsWith(" Selecione antes uma imagem"));

                    // Two landmarks placed at the same millisecond of two seconds get numbers of their own.
                    FormHost.Ui(() => App.Field<PictureBox>("POI_pictureBox").Tag = "marco_teste.gif");
                    App.Type("POI_Tooltip_textBox", "Guarita");
                    for (int i = 0; i < 2; i++)
                    {
                        FormHost.Ui(() =>
                        {
                            while (DateTime.Now.Millisecond != 499) { }
                            while (DateTime.Now.Millisecond == 499) { }
                            App.Click("button1");
                        });
                    }
                    Assert.Equal(2, File.ReadAllLines(LandMarks).Select(Linha => Linha.Split(';')[0]).Distinct().Count());
                }
            }
            finally
            {
                File.Delete(LandMarks);
                File.Delete(Imagem);
            }
        }

        [Fact]
        public void Landmark_file_lines_shorter_than_five_characters_are_skipped()
        {
            File.WriteAllLines(LandMarks, new[] { "1;2", "0004521;" + (-23.5).ToString() + ";" + (-46.6).ToString() + ";>Base;noimage.gif" });
            try
            {
                using (FormHost App = new FormHost())
                {
                    Assert.Equal(4521, App.Markers().Single().Tag);
                    Assert.DoesNotContain(FormHost.Messages, Texto => Texto.StartsWith("Erro _LandMark_Abre()"));
                }
            }
            finally
            {
                File.Delete(LandMarks);
            }
        }

        private static void MesmosPontos(PointLatLng[] Esperados, List<PointLatLng> Pontos)
        {
            Assert.Equal(Esperados.Length, Pontos.Count);
            for (int i = 0; i < Esperados.Length; i++)
            {
                Assert.Equal(Esperados[i].Lat, Pontos[i].Lat, 3);
                Assert.Equal(Esperados[i].Lng, Pontos[i].Lng, 3);
            }
        }

        [Fact]
        public void Fence_clicked_on_the_map_is_saved_listed_drawn_and_read_back()
        {
            string Arquivo = Path.Combine(Pasta, "Cercas", "Patio.pol");
            PointLatLng[] Cantos = { new PointLatLng(-23.50, -46.70), new PointLatLng(-23.50, -46.60), new PointLatLng(-23.60, -46.60), new PointLatLng(-23.60, -46.70) };
            try
            {
                using (FormHost App = new FormHost())
                {
                    // A unit on the map keeps its ID while a fence is edited, so it still moves.
                    FormHost.Ui(() => App.Form.AddMarker(-23.0, -46.0, 1001, "ID_1001", new Bitmap(8, 8), Color.Blue));
                    App.Type("CercaNome_textBox", "Patio");
                    App.Click("button5");
                    foreach (PointLatLng Canto in Cantos) App.MapMouse("OnMouseDown", MouseButtons.Left, Canto);
                    FormHost.Ui(() => App.Form.UpdateMarkerPosition(-23.1, -46.0, 1001, "ID_1001", Color.Blue));
                    Assert.Equal(-23.1, App.Markers().Single().Position.Lat);
                    Assert.Equal(4, FormHost.Ui(() => App.Field<GMapPolygon>("polygon").Points.Count));
                    App.Click("button5");

                    Assert.Equal("1. Patio.pol\r\n", App.Text("Cercas_textBox"));
                    Assert.Equal("Cerca: Patio", FormHost.Ui(() => App.Field<GMapPolygon>("polygon1").Tag));
                    Assert.True(App.Form.LoadPoints(Arquivo, "Patio", false));
                    MesmosPontos(Cantos, App.Field<List<PointLatLng>>("LoadedPoints"));

                    FormHost.Ui(() => App.Field<CheckBox>("checkBox1").Checked = true);
                    App.MapMouse("OnMouseDown", MouseButtons.Left, new PointLatLng(-23.55, -46.65));
                    App.MapMouse("OnMouseDown", MouseButtons.Left, new PointLatLng(-23.45, -46.65));
                    Assert.Equal(new[] { "Dentro", "FORA !" }, FormHost.Messages.Where(Texto => Texto == "Dentro" || Texto == "FORA !"));

                    // A second fence in the same run gets a preview of its own on the map.
                    App.Type("CercaNome_textBox", "Norte");
                    App.Click("button5");
                    PointLatLng[] Norte = Cantos.Select(Canto => new PointLatLng(Canto.Lat + 0.2, Canto.Lng)).ToArray();
                    foreach (PointLatLng Canto in Norte) App.MapMouse("OnMouseDown", MouseButtons.Left, Canto);
                    GMapPolygon Previa = FormHost.Ui(() => App.Field<GMapPolygon>("polygon"));
                    Assert.Equal("Cerca: Norte", Previa.Tag);
                    Assert.Contains(Previa, App.Polygons());
                    MesmosPontos(Norte, FormHost.Ui(() => Previa.Points.ToList()));
                }
            }
            finally
            {
                File.Delete(Arquivo);
            }
        }

        [Fact]
        public void Fence_rules_name_check_missing_file_and_point_in_polygon()
        {
            using (FormHost App = new FormHost())
            {
                App.Type("CercaNome_textBox", "Pátio/Norte");
                App.Click("button5");
                Assert.Contains("Nome da Cerca Inválido, corrija ele antes no campo acima do botão", FormHost.Messages);
                Assert.False(App.Field<bool>("FLAG_EDIT_POLIG"));

                // With no fence loaded, checkBox1 leaves a click untested.
                FormHost.Ui(() => App.Field<CheckBox>("checkBox1").Checked = true);
                App.MapMouse("OnMouseDown", MouseButtons.Left, new PointLatLng(-23.55, -46.65));
                Assert.DoesNotContain(FormHost.Messages, Texto => Texto == "Dentro" || Texto == "FORA !");

                Assert.False(App.Form.LoadPoints(Path.Combine(Pasta, "Cercas", "Nenhuma.pol"), "Nenhuma", true));

                // The line through (7, 5) meets the diamond's vertices (0, 5) and (10, 5); each is counted once.
                List<PointLatLng> Losango = new List<PointLatLng> { new PointLatLng(0, 5), new PointLatLng(5, 10), new PointLatLng(10, 5), new PointLatLng(5, 0) };
                Assert.True(App.Form.FindPoint(7, 5, Losango));
            }
        }

        [Fact]
        public void Clear_empties_the_map_and_keeps_the_files()
        {
            string Arquivo = Path.Combine(Pasta, "Cercas", "Limpar.pol");
            File.WriteAllLines(Arquivo, new[] { new PointLatLng(-23.5, -46.7).ToString(), new PointLatLng(-23.5, -46.6).ToString(), new PointLatLng(-23.6, -46.6).ToString() });
            File.WriteAllLines(LandMarks, new[] { "0000007;" + (-23.5).ToString() + ";" + (-46.6).ToString() + ";>Base;noimage.gif" });
            try
            {
                using (FormHost App = new FormHost())
                {
                    App.Field<List<int>>("listMoveisNoMapaList").Add(1001);
                    Assert.Single(App.Polygons());
                    App.Click("button3");
                    Assert.Empty(App.Markers());
                    Assert.Empty(App.Polygons());
                    Assert.Empty(App.Field<List<int>>("listMoveisNoMapaList"));
                    Assert.True(File.Exists(Arquivo) && File.Exists(LandMarks));
                }
            }
            finally
            {
                File.Delete(Arquivo);
                File.Delete(LandMarks);
            }
        }

        [Fact]
        public void Keys_zoom_and_move_the_map()
        {
            using (FormHost App = new FormHost())
            {
                GMapControl Mapa = App.Field<GMapControl>("gMapControl1");
                double Zoom = FormHost.Ui(() => Mapa.Zoom);
                PointLatLng Centro = FormHost.Ui(() => Mapa.Position);
                App.Key("OnKeyDown", Keys.Add);
                Assert.Equal(Zoom + 1, FormHost.Ui(() => Mapa.Zoom));
                App.Key("OnKeyDown", Keys.Subtract);
                Assert.Equal(Zoom, FormHost.Ui(() => Mapa.Zoom));
                App.Key("OnKeyUp", Keys.Left);
                Assert.True(FormHost.Ui(() => Mapa.Position.Lng) < Centro.Lng);
                App.Key("OnKeyUp", Keys.Up);
                Assert.True(FormHost.Ui(() => Mapa.Position.Lat) > Centro.Lat);
            }
        }
    }
}
