using Xunit;

namespace MotoTRBO_OpenTrack.Tests
{
    public class StartTests
    {
        [Fact]
        public void Load_shows_the_unlicensed_limit_and_the_saved_settings()
        {
            using (FormHost App = new FormHost())
            {
                // Load is expected to report no Internet connection; only the message's opening
                // text is checked.
                Assert.Contains(FormHost.Messages, Texto => Texto.StartsWith("Não detectada conexão com Internet"));
                Assert.Equal(GlobalVar.ApplicationName, App.Form.Text);
                Assert.Equal(GlobalVar.ApplicationName + " - Menu", App.Text("panelMenu"));
                // The unlicensed limit of 20 must appear in both the caption and the MoveisMaximo
                // field.
                Assert.EndsWith("(Máximo: 20)", App.Text("groupBox2"));
                Assert.Equal(20, App.Field<int>("MoveisMaximo"));
                Assert.Equal(Settings1.Default.IpRadio, App.Text("txtRadioIP"));
                Assert.Equal(Settings1.Default.RedeCAI, App.Text("txtRadioCAI"));
                Assert.Equal(Settings1.Default.TempoAtualiza.ToString(), App.Text("TempoAtualizatextBox"));
                Assert.Equal(Settings1.Default.ZoomInit, FormHost.Ui(() => App.Field<System.Windows.Forms.NumericUpDown>("Zoom_numericUpDown").Value));
            }
        }
    }
}
