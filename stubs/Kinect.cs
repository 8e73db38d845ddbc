// Stand-in for the Kinect for Windows SDK 2.0 (Microsoft.Kinect), a device SDK: only the types and members that
// GIMMICC's KinectEngine calls. The sensor opens and its reader exists, but no frame ever arrives, as there is no device.
using System;
using System.Collections.Generic;

namespace Microsoft.Kinect
{
    [Flags]
    public enum FrameSourceTypes { None = 0, Color = 1, Body = 32 }

    public enum ColorImageFormat { None, Bgra = 3 }

    public enum JointType { HandLeft = 7, HandRight = 11 }

    public enum TrackingState { NotTracked, Inferred, Tracked }

    public struct CameraSpacePoint {
        public float X, Y, Z;
    }

    public struct Vector4 {
        public float X, Y, Z, W;
    }

    public struct Joint {
        public CameraSpacePoint Position;
        public TrackingState TrackingState;
    }

    public class Body {
        public bool IsTracked { get; }
        public IReadOnlyDictionary<JointType, Joint> Joints { get; } = new Dictionary<JointType, Joint>();
    }

    public class FrameDescription {
        /// <summary>
        /// Width and Height stay 0 in this stub, while the SDK's color frame description gives 1920
        /// by 1080.
        /// </summary>
        public int Width { get; }
        public int Height { get; }
    }

    public class BodyFrameSource {
        public int BodyCount { get; } = 6;
    }

    public class ColorFrame : IDisposable {
        public FrameDescription FrameDescription { get; } = new FrameDescription();
        public ColorImageFormat RawColorImageFormat { get; }
        /// <summary>
        /// Both copies leave the buffer unchanged in this stub, where the SDK writes the frame's
        /// pixels into it.
        /// </summary>
        public void CopyRawFrameDataToArray(byte[] frameData) { }
        public void CopyConvertedFrameDataToArray(byte[] frameData, ColorImageFormat colorFormat) { }
        public void Dispose() { }
    }

    public class BodyFrame : IDisposable {
        public BodyFrameSource BodyFrameSource { get; } = new BodyFrameSource();
        /// <summary>
        /// This stub leaves the list as it was, where the SDK fills it with the frame's bodies.
        /// </summary>
        public void GetAndRefreshBodyData(IList<Body> bodies) { }
        public void Dispose() { }
    }

    // A frame reference gives null once its frame is gone; with no device, there never is one.
    public class ColorFrameReference {
        public ColorFrame AcquireFrame() => null;
    }

    public class BodyFrameReference {
        public BodyFrame AcquireFrame() => null;
    }

    public class MultiSourceFrame {
        public ColorFrameReference ColorFrameReference { get; } = new ColorFrameReference();
        public BodyFrameReference BodyFrameReference { get; } = new BodyFrameReference();
    }

    public class MultiSourceFrameReference {
        public MultiSourceFrame AcquireFrame() => null;
    }

    public class MultiSourceFrameArrivedEventArgs : EventArgs {
        public MultiSourceFrameReference FrameReference { get; } = new MultiSourceFrameReference();
    }

    public class MultiSourceFrameReader {
        public event EventHandler<MultiSourceFrameArrivedEventArgs> MultiSourceFrameArrived { add { } remove { } }
    }

    public class KinectSensor {
        private static readonly KinectSensor defaultSensor = new KinectSensor();

        public static KinectSensor GetDefault() => defaultSensor;

        public void Open() { }

        public MultiSourceFrameReader OpenMultiSourceFrameReader(FrameSourceTypes enabledFrameSourceTypes) => new MultiSourceFrameReader();
    }
}
