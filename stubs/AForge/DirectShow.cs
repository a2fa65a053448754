// Stand-in for AForge.Video.DirectShow (DirectShow cameras, Windows only). The cameras are the image files in the
// folder named by the environment variable CAMERA_DIR, in name order: each file is one camera (Name: the file name
// without its extension, MonikerString: its path). A running camera delivers the file's current picture as a new
// 24-bit frame ten times a second; replacing the file changes the picture, deleting it unplugs the camera.
// Called members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public delegate void VideoSourceErrorEventHandler(object sender, VideoSourceErrorEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }
        public Bitmap Frame { get; private set; }
    }

    public class VideoSourceErrorEventArgs : EventArgs
    {
        public VideoSourceErrorEventArgs(string description)
        {
            Description = description;
        }
        public string Description { get; private set; }
    }
}

namespace AForge.Video.DirectShow
{
    using AForge.Video;

    public enum FilterCategory
    {
        VideoInputDevice
    }

    public class FilterInfo
    {
        public FilterInfo(string path)
        {
            MonikerString = path;
            Name = Path.GetFileNameWithoutExtension(path);
        }
        public string Name { get; private set; }
        public string MonikerString { get; private set; }
    }

    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        public FilterInfoCollection(FilterCategory category) : base(Find())
        {
        }

        private static IList<FilterInfo> Find()
        {
            string dir = Environment.GetEnvironmentVariable("CAMERA_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                return new List<FilterInfo>();
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => new FilterInfo(f)).ToList();
        }
    }

    public class VideoCaptureDevice
    {
        private readonly string path;
        private volatile bool stop;
        private volatile bool running;

        public VideoCaptureDevice(string deviceMoniker)
        {
            path = deviceMoniker;
        }

        public event NewFrameEventHandler NewFrame;
        public event VideoSourceErrorEventHandler VideoSourceError;

        public bool IsRunning
        {
            get { return running; }
        }

        public void Start()
        {
            if (running)
                return;
            stop = false;
            running = true;
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void SignalToStop()
        {
            stop = true;
        }

        private void Run()
        {
            while (!stop)
            {
                if (!File.Exists(path))
                {
                    if (VideoSourceError != null)
                        VideoSourceError(this, new VideoSourceErrorEventArgs("The camera was unplugged."));
                    break;
                }
                try
                {
                    using (var image = new Bitmap(new MemoryStream(File.ReadAllBytes(path))))
                    using (var frame = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
                    {
                        using (var g = Graphics.FromImage(frame)) // Mono's Clone keeps a palette image's format
                            g.DrawImage(image, new Rectangle(Point.Empty, image.Size));
                        if (NewFrame != null)
                            NewFrame(this, new NewFrameEventArgs(frame));
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ArgumentException)
                {
                    // the file is being written: the next round reads it
                }
                Thread.Sleep(100);
            }
            running = false;
        }
    }
}
