// Stand-in for the WebCam_Capture library (a Windows webcam control). The client names only its event
// arguments, in a handler that nothing raises, so this holds the type alone.
using System;

namespace WebCam_Capture
{
    public class WebcamEventArgs : EventArgs
    {
    }
}
