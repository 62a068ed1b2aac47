using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MotoTRBO_OpenTrack.Tests
{
    // Runs Form1 on a UI thread of its own, as Program does, and answers every message box it
    // shows (Yes where asked, else OK), keeping their texts in Messages.
    public sealed class FormHost : IDisposable
    {
        public static readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();
        private static Control Invoker;
        private static readonly HashSet<Form> Answered = new HashSet<Form>();

        public readonly Form1 Form;

        // Started by the first FormHost, not by a static constructor: the UI thread reads this
        // class's static fields, which would wait for that constructor to end.
        private static void StartUiThread()
        {
            if (Invoker != null) return;
            ManualResetEvent Ready = new ManualResetEvent(false);
            Thread UiThread = new Thread(() =>
            {
                Invoker = new Control();
                Invoker.CreateControl();
                System.Windows.Forms.Timer Answerer = new System.Windows.Forms.Timer { Interval = 50 };
                Answerer.Tick += delegate { AnswerMessageBoxes(); };
                Answerer.Start();
                Ready.Set();
                Application.Run();
            });
            UiThread.SetApartmentState(ApartmentState.STA);
            UiThread.IsBackground = true;
            UiThread.Start();
            Ready.WaitOne();
        }

        public FormHost()
        {
            StartUiThread();
            while (Messages.TryDequeue(out string _)) { }
            Form = Ui(() =>
            {
                Form1 Novo = new Form1();
                Novo.Show();
                return Novo;
            });
        }

        private static void AnswerMessageBoxes()
        {
            foreach (Form Box in Application.OpenForms.Cast<Form>().ToArray())
            {
                Type Tipo = Box.GetType();
                if (Tipo.Name != "MessageBoxForm" || !Answered.Add(Box)) continue;
                Messages.Enqueue((string)Tipo.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box));
                MessageBoxButtons Buttons = (MessageBoxButtons)Tipo.GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box);
                Box.DialogResult = Buttons == MessageBoxButtons.YesNo || Buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
            }
        }

        public static T Ui<T>(Func<T> Funcao)
        {
            return (T)Invoker.Invoke(Funcao);
        }

        public static void Ui(Action Acao)
        {
            Invoker.Invoke(Acao);
        }

        public T Field<T>(string Nome)
        {
            FieldInfo Campo = typeof(Form1).GetField(Nome, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            return (T)Campo.GetValue(Form);
        }

        public void SetField(string Nome, object Valor)
        {
            typeof(Form1).GetField(Nome, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, Valor);
        }

        // Types into a control as a user would: it gets the focus first.
        public void Type(string Controle, string Texto)
        {
            Ui(() =>
            {
                Control Alvo = Field<Control>(Controle);
                Alvo.Focus();
                Alvo.Text = Texto;
            });
        }

        public string Text(string Controle)
        {
            return Ui(() => Field<Control>(Controle).Text);
        }

        public List<GMapMarker> Markers()
        {
            return Ui(() => Field<GMapOverlay>("objects").Markers.ToList());
        }

        public List<GMapPolygon> Polygons()
        {
            return Ui(() => Field<GMapOverlay>("polygons").Polygons.ToList());
        }

        // Clicks a button as a user would: its tab is brought to the front first.
        public void Click(string Botao)
        {
            Ui(() =>
            {
                Button Alvo = Field<Button>(Botao);
                for (Control Pai = Alvo.Parent; Pai != null; Pai = Pai.Parent)
                {
                    if (Pai is TabPage) ((TabControl)Pai.Parent).SelectedTab = (TabPage)Pai;
                }
                Alvo.Focus();
                Alvo.PerformClick();
            });
        }

        // Raises a mouse event (OnMouseDown, OnMouseClick) on the map, Acima pixels above the point.
        public void MapMouse(string Evento, MouseButtons Botao, PointLatLng Ponto, int Acima = 0)
        {
            Ui(() =>
            {
                GMapControl Mapa = Field<GMapControl>("gMapControl1");
                GPoint Local = Mapa.FromLatLngToLocal(Ponto);
                Raise(Mapa, Evento, new MouseEventArgs(Botao, 1, (int)Local.X, (int)Local.Y - Acima, 0));
            });
        }

        // Raises a key event (OnKeyDown, OnKeyUp) on the form.
        public void Key(string Evento, Keys Tecla)
        {
            Ui(() => Raise(Form, Evento, new KeyEventArgs(Tecla)));
        }

        private static void Raise(Control Alvo, string Evento, EventArgs Argumentos)
        {
            typeof(Control).GetMethod(Evento, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Alvo, new object[] { Argumentos });
        }

        // Polls the condition on the UI thread until it holds or the time runs out.
        public static bool WaitFor(Func<bool> Condicao, int Milissegundos = 5000)
        {
            DateTime Fim = DateTime.Now.AddMilliseconds(Milissegundos);
            while (!Ui(Condicao))
            {
                if (DateTime.Now > Fim) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public void Dispose()
        {
            Ui(() =>
            {
                Field<UdpClient>("udpClient_LRRP")?.Close();
                Field<UdpClient>("udpClient_ARS")?.Close();
                Field<Socket>("m_socClient")?.Close();
                Form.Close();
                Form.Dispose();
            });
        }
    }
}
