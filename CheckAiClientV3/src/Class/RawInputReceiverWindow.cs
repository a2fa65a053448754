using System;
using System.Windows.Forms;
using Linearstar.Windows.RawInput;

namespace CheckAiClientV3.Class
{
    /// <summary>
    /// A hidden window whose handle is registered for raw input: raises Input with the data of each WM_INPUT
    /// message it receives.
    /// </summary>
    public class RawInputReceiverWindow : NativeWindow
    {
        private const int WM_INPUT = 0x00FF;

        public event EventHandler<RawInputEventArgs> Input;

        public RawInputReceiverWindow()
        {
            CreateHandle(new CreateParams { Caption = "" });
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_INPUT)
            {
                RawInputData data = RawInputData.FromHandle(m.LParam);
                if (Input != null)
                {
                    Input(this, new RawInputEventArgs(data));
                }
            }
            base.WndProc(ref m);
        }
    }

    public class RawInputEventArgs : EventArgs
    {
        public RawInputEventArgs(RawInputData data)
        {
            Data = data;
        }

        public RawInputData Data { get; private set; }
    }
}
