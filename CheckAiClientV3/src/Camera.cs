using System;
using System.Drawing;
using AForge.Video;
using AForge.Video.DirectShow;

namespace CheckAiClientV3
{
    /// <summary>
    /// One capture device: keeps a copy of its latest frame and passes on its events. The events come on the
    /// device's own thread.
    /// </summary>
    public class Camera
    {
        private VideoCaptureDevice videoSource;
        private Bitmap lastFrame;

        public event EventHandler NewFrame;
        public event EventHandler VideoSourceError;

        public void SetCamera(VideoCaptureDevice videoDevice)
        {
            videoSource = videoDevice;
            videoSource.NewFrame += videoSource_NewFrame;
            videoSource.VideoSourceError += videoSource_VideoSourceError;
        }

        public void Start()
        {
            videoSource.Start();
        }

        public bool IsRunning
        {
            get { return videoSource != null && videoSource.IsRunning; }
        }

        /// <summary>The latest frame; the next one replaces and disposes it.</summary>
        public Bitmap LastFrame
        {
            get { return lastFrame; }
        }

        private void videoSource_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            Bitmap previous = lastFrame;
            lastFrame = (Bitmap)eventArgs.Frame.Clone();
            if (previous != null)
            {
                previous.Dispose();
            }
            if (NewFrame != null)
            {
                NewFrame(this, EventArgs.Empty);
            }
        }

        private void videoSource_VideoSourceError(object sender, VideoSourceErrorEventArgs eventArgs)
        {
            Logger.Instance.WriteLog("Camera VideoSourceError : " + eventArgs.Description);
            if (VideoSourceError != null)
            {
                VideoSourceError(this, EventArgs.Empty);
            }
        }

        /// <summary>Stops the device without waiting: its thread may be waiting on the window that calls this.</summary>
        public void closeWebCam()
        {
            if (videoSource != null)
            {
                videoSource.NewFrame -= videoSource_NewFrame;
                videoSource.VideoSourceError -= videoSource_VideoSourceError;
                videoSource.SignalToStop();
            }
        }
    }
}
