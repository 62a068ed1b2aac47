/*
 * A borderless, topmost window centred on screen shows the application name in white on steel
 * blue. A Windows Forms timer, started in the constructor, closes it about three seconds after the
 * form's message loop runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MotoTRBO_OpenTrack
{
    // Start window with the program's name; it closes itself after a few seconds.
    public class SplashForm : Form
    {
        private Timer closeTimer = new Timer();

        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(360, 120);
            BackColor = Color.SteelBlue;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = GlobalVar.ApplicationName,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.White,
                Font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold)
            });

            closeTimer.Interval = 3000;
            // The timer is stopped before Close so that its tick cannot run again on the closing
            // form. The tick runs on the UI thread, so Close is called there.
            closeTimer.Tick += delegate { closeTimer.Stop(); Close(); };
            closeTimer.Start();
        }
    }
}
