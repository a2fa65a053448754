using System;
using System.Net;
using System.Windows.Forms;
using bs.biostation;
using bs.biostation.sdk;
using CheckAiSettings;

namespace CheckAiClientV3.Finger
{
    /// <summary>
    /// The fingerprint-terminal view (Types 1, 2, -1 and 7). A CardView inside it shows the result page and keeps
    /// the card readers of the settings; the view opens the terminals, and the user ID of each new log record is
    /// checked in through that CardView's request and reply handling.
    /// </summary>
    public class FingerPrintView : UserControl, IBaseView, bs.observer.IObserver
    {
        private CardView cardView = new CardView();
        private BioStationController bioStationController = BioStationController.getInstance();

        public FingerPrintView()
        {
            cardView.Dock = DockStyle.Fill;
            Controls.Add(cardView);
            Name = "FingerPrintView";
            Load += new EventHandler(FingerPrintView_Load);
        }

        /// <summary>
        /// The CardView inside is the main window's card view too: its camera menu opens that view's camera windows.
        /// </summary>
        public void setMainView(frmMain _mainView)
        {
            cardView.setMainView(_mainView);
            _mainView.cdv = cardView;
        }

        public CheckAiSettingsXSD Settings
        {
            get { return cardView.Settings; }
            set { cardView.Settings = value; }
        }

        /// <summary>
        /// Type 7 connects to the LAN terminal saved by LanOption, or to those a LAN search finds when none is saved;
        /// the others open the USB terminal and the serial ones on the COM ports the card readers don't use.
        /// </summary>
        private void FingerPrintView_Load(object sender, EventArgs e)
        {
            try
            {
                if (Util.getValue("Type") == "7")
                {
                    uint deviceAddr = uint.Parse(Util.getValue("LanDeviceAddr"));
                    if (deviceAddr != 0)
                    {
                        ConnectLan(uint.Parse(Util.getValue("LanDeviceID")), int.Parse(Util.getValue("LanDeviceType")), deviceAddr);
                    }
                    else
                    {
                        bioStationController.openSocket();
                    }
                }
                else
                {
                    CheckAiSettingsXSD s = Settings; // loaded by the card view inside, whose Load comes first
                    bioStationController.openConnection(new bool[] { s.UsePort1 == UseYN.Use, s.UsePort2 == UseYN.Use, s.UsePort3 == UseYN.Use, s.UsePort4 == UseYN.Use,
                        s.UsePort5 == UseYN.Use, s.UsePort6 == UseYN.Use, s.UsePort7 == UseYN.Use, s.UsePort8 == UseYN.Use });
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("FingerPrintView_Load", ex);
            }
            bioStationController.AddObserver(this);
            bioStationController.startCapture();
        }

        /// <summary>
        /// Connects the LAN terminal chosen in LanOption; the polling that runs takes up its new records.
        /// </summary>
        public void ConnectLan(uint deviceID, int deviceType, uint deviceAddr)
        {
            int handle = 0;
            bioStationController.LoadLanOption(new uint[] { deviceID }, new int[] { deviceType }, new uint[] { deviceAddr });
            BSSDK.BS_InitSDK();
            int ret = BSSDK.BS_OpenSocket(new IPAddress(deviceAddr).ToString(), 1470, ref handle);
            if (ret == 0)
                new BioStation(handle, "TCP").readLogCache(); // drops the older records, as startCapture does at the start
            bioStationController.TCPIP(ret, ref handle);
        }

        /// <summary>
        /// Called from the polling thread with the terminals that have new records.
        /// </summary>
        public void Update(object obj)
        {
            foreach (BioStation station in bioStationController.LogRecord)
            {
                foreach (BSSDK.BSLogRecord record in station.LogRecord)
                {
                    cardView.ExecuteCardNumber(record.userID.ToString(), Util.getValue("AiCode"), "1", null);
                }
            }
        }
    }
}
