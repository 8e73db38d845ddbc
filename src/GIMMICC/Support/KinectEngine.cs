/*
 * Opens a Kinect sensor and a reader for combined color and body frames. On each arriving frame it
 * turns the color image into a WPF bitmap and takes both hand joint positions from tracked bodies,
 * scaled by KinectMultp. The results go once per frame to the KinectOutput given at construction
 * through HandleKinectOutput, and missing parts come through as a null image or zero vectors. The
 * constructor calls Init, so frames start arriving as soon as the object exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows;

using Microsoft.Kinect;

using System.Numerics;
using System.Windows.Media;

namespace GIMMICC.Model
{
    public class KinectEngine
    {
        Microsoft.Kinect.KinectSensor kinectSensor;
        MultiSourceFrameReader reader;
        /// <summary>
        /// Reallocated on each body frame with the sensor's body slot count and refilled by
        /// GetAndRefreshBodyData.
        /// </summary>
        IList<Body> bodyList;
        KinectOutput kinectOutput;

        /// <summary>
        /// Scales camera-space coordinates, which the Kinect gives in meters, so a coordinate of
        /// 0.5 reads as 50.
        /// </summary>
        public const float KinectMultp = 100.0f;

        public KinectEngine(Microsoft.Kinect.KinectSensor ks, KinectOutput ko) {
            kinectOutput = ko;
            kinectSensor = ks;
            this.Init();
        }

        public void Init() {

            Console.WriteLine("INITIALIZED KINECT");

            if (kinectSensor != null) {
                // one sensor is currently supported
                kinectSensor.Open();
            }

            // Color and Body are combined so that each event carries matching frames of both
            // kinds.
            reader = kinectSensor.OpenMultiSourceFrameReader(FrameSourceTypes.Color | FrameSourceTypes.Body);
            reader.MultiSourceFrameArrived += MultiSourceFrameArrived;
        }


        void MultiSourceFrameArrived(object sender, MultiSourceFrameArrivedEventArgs e) {
            var reference = e.FrameReference.AcquireFrame();
            if (reference == null) return; // the frame has expired

            //What to output:
            System.Windows.Media.ImageSource cameraImage = null;

            Vector3 leftHandPos = new Vector3() ;
            Vector3 rightHandPos = new Vector3();

            // Each sub-frame is acquired and disposed in its own using block, so it is released
            // before the next is taken; a null frame just leaves that output at its default.
            using (var frame = reference.ColorFrameReference.AcquireFrame()) {
                if (frame != null) {
                    cameraImage = ConvertFrameToBitmap(frame);
                }
            }

            using (var frame = reference.BodyFrameReference.AcquireFrame()) {
                if (frame != null) {
                    // BodyCount is the number of body slots the sensor reports (six on Kinect v2);
                    // slots that are not tracked are skipped below.
                    bodyList = new Body[frame.BodyFrameSource.BodyCount];
                    frame.GetAndRefreshBodyData(bodyList);

                    // Every tracked body overwrites the hand positions, so with several people the
                    // last tracked body in the list wins; with none, both stay at zero.
                    foreach (var body in bodyList) {
                        if (body != null) {
                            //Find an important point: left hand
                            if (body.IsTracked) {

                                //Find left hand position
                                Joint leftHandJoint = body.Joints[JointType.HandLeft];
                                Joint rightHandJoint = body.Joints[JointType.HandRight];

                                // Inferred joints count as present, since only NotTracked is
                                // excluded.
                                if (leftHandJoint.TrackingState != TrackingState.NotTracked) {
                                    leftHandPos = new Vector3(leftHandJoint.Position.X, leftHandJoint.Position.Y, leftHandJoint.Position.Z ) * KinectMultp;
                                }

                                if (rightHandJoint.TrackingState != TrackingState.NotTracked) {
                                    rightHandPos = new Vector3(rightHandJoint.Position.X, rightHandJoint.Position.Y, rightHandJoint.Position.Z) * KinectMultp;
                                }
                            }
                        }
                    }
                }
            }


            // Called for every acquired frame, even when neither sub-frame was available.
            kinectOutput.HandleKinectOutput(cameraImage, leftHandPos, rightHandPos);
        }


        




        //DEPRECATED
        private static float JointOrientationToPitch(Microsoft.Kinect.Vector4 quat) {
            // Quaternion-to-Euler rotation about the X axis, atan2(2(wx+yz), 1−2(x²+y²)), returned
            // in degrees; the identity quaternion (W=1) gives atan2(0, 1) = 0.
            var ddtheta = 2.0f * ((quat.W * quat.X) + (quat.Y * quat.Z));
            var d1mtheta = 1.0f - (2.0f * (quat.X * quat.X + quat.Y * quat.Y));
            var this_output_val = (float)Math.Atan2(ddtheta, d1mtheta);

            return this_output_val * 180.0f / (float)Math.PI;
        }

        //DEPRECATED
        private static float JointOrientationToRoll(Microsoft.Kinect.Vector4 quat) {
            // The same pattern for the Z axis, atan2(2(wz+xy), 1−2(y²+z²)); a 90° turn about Z (W
            // = Z ≈ 0.707) gives atan2(1, 0) = 90.
            var ddtheta = 2.0f * ((quat.W * quat.Z) + (quat.X * quat.Y));
            var d1mtheta = 1.0f - (2.0f * (quat.Y * quat.Y + quat.Z * quat.Z));
            var this_output_val = (float)Math.Atan2(ddtheta, d1mtheta);

            return this_output_val * 180.0f / (float)Math.PI;
        }




        //Other things:
        private System.Windows.Media.ImageSource ConvertFrameToBitmap(ColorFrame frame) {
            System.Windows.Media.PixelFormat format = System.Windows.Media.PixelFormats.Bgr32;

            var width = frame.FrameDescription.Width;
            var height = frame.FrameDescription.Height;
            var dpiX = 96;
            var dpiY = 96;

            // Bgr32 has 32 bits per pixel, so (32+7)/8 gives 4 bytes; a 1920×1080 frame needs
            // 8,294,400 bytes.
            var pixels = new byte[width * height * ((format.BitsPerPixel + 7) / 8)];

            // Color
            if (frame.RawColorImageFormat == ColorImageFormat.Bgra) {
                // Raw BGRA data is copied as it is; any other raw format is first converted to
                // BGRA by the SDK.
                frame.CopyRawFrameDataToArray(pixels);
            } else {
                frame.CopyConvertedFrameDataToArray(pixels, ColorImageFormat.Bgra);
            }

            // Row length in bytes at 4 per pixel, so a 1920-wide frame gives a stride of 7680. The
            // BGRA alpha byte lands in Bgr32's unused fourth byte.
            var stride = width * format.BitsPerPixel / 8;
            return System.Windows.Media.Imaging.BitmapSource.Create(width, height, dpiX, dpiY, format, null, pixels, stride);
        }
    }
}
