using CheckAiSettings;

namespace CheckAiClientV3
{
    /// <summary>
    /// What frmMain uses on either view it hosts (CardView, FingerPrintView).
    /// </summary>
    public interface IBaseView
    {
        void setMainView(frmMain _mainView);

        CheckAiSettingsXSD Settings { get; set; }
    }
}
