using System;
using System.Windows.Forms;

namespace CheckAiClientV3
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {

            // Machine-wide lock name shared by every launch; a second process opening the same
            // name sees firstExec false and only shows the warning.
            string mutexName = "CheckAi Client";
            bool firstExec;
            System.Threading.Mutex mutex = new System.Threading.Mutex(true, mutexName, out firstExec);
            // Under Mono a named mutex is seen only inside its own process, so a lock on a file of
            // that name beside the program keeps a second process of this install out as well.
            System.IO.FileStream instanceLock = new System.IO.FileStream(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mutexName + ".lock"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
            try { instanceLock.Lock(0, 1); } catch (System.IO.IOException) { firstExec = false; }
            if (firstExec)
            {
                try
                {
                    // Blocks until the main form closes, so the mutex stays held for the whole
                    // session.
                    Application.Run(new frmMain());
                }
                catch (Exception ex)
                {
                    // Startup or run failures are logged instead of crashing, then the mutex is
                    // still released.
                    Logger.Instance.WriteException("Main:", ex);
                }
                mutex.ReleaseMutex();
                instanceLock.Close();
            }
            else
            {
                // 뮤텍스 이미 생성되어 있을 경우 처리
                MessageBox.Show("학교·학원/출결관리 클라이언트 프로그램이 실행중입니다.", "중복실행", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
