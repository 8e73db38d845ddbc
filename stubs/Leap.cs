// Stand-in for the Leap Motion C# SDK (Leap), a device SDK: only the types and members that GIMMICC's
// LeapMotionEngine calls. The controller exists and takes its handlers, but no frame ever arrives, as there is no device.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Leap
{
    public struct Vector {
        public float x, y, z;
    }

    public struct LeapQuaternion {
        public float x, y, z;
    }

    public class Hand {
        public bool IsLeft { get; }
        public Vector PalmPosition { get; }
        public LeapQuaternion Rotation { get; }
        public float GrabStrength { get; }
        public float PinchStrength { get; }
    }

    public class Frame {
        public long Id { get; }
        public List<Hand> Hands { get; } = new List<Hand>();
    }

    public class Image {
        public enum ImageType { DEFAULT }

        public enum RequestFailureReason { Insufficient_Buffer }
    }

    public class FrameEventArgs : EventArgs {
        public Frame frame;
    }

    public class ImageEventArgs : EventArgs { }

    public class ImageRequestFailedEventArgs : EventArgs {
        public Image.RequestFailureReason reason;
        public int requiredBufferSize;
        public string message;
    }

    public class Controller {
        public enum PolicyFlag { POLICY_BACKGROUND_FRAMES = 1 }

        public SynchronizationContext EventContext { get; set; }

        public event EventHandler<FrameEventArgs> FrameReady { add { } remove { } }
        public event EventHandler<ImageEventArgs> ImageReady { add { } remove { } }
        public event EventHandler<ImageRequestFailedEventArgs> ImageRequestFailed { add { } remove { } }

        public void SetPolicy(PolicyFlag policy) { }

        // Images come for a frame that the device sent; with no device there is none to answer.
        public void RequestImages(long frameId, Image.ImageType type, byte[] imageBuffer) { }
    }
}
