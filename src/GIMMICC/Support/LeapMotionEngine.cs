/*
 * Connects to a Leap controller and feeds each tracking frame to the ILeapMotionOutput given at
 * construction. For each frame it picks a left and a right hand and takes palm position, grab,
 * pinch and two rotation components, with zeros for a missing hand. It also requests that frame's
 * camera image into imagedata. Image events later copy that buffer into a shared 640×480 grayscale
 * bitmap, which goes out with following frames. A failed request caused by too small a buffer
 * replaces imagedata with one of the required size.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using System.Numerics;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Windows;
using Leap;


namespace GIMMICC.Model
{
    public class LeapMotionEngine
    {
        private ILeapMotionOutput leapMotionOutput;

        /// <summary>
        /// Destination for RequestImages. A request that finds it too small fails with
        /// Insufficient_Buffer, and onImageRequestFailed then swaps in a buffer of the required
        /// size for later requests.
        /// </summary>
        byte[] imagedata = new byte[1]; // Will be immediately replaced.
        private WriteableBitmap bitmap;
        private Controller controller;

        /// <summary>
        /// Scales Leap values; grab and pinch strength run 0–1, so a half-closed fist (0.5) reads
        /// as 50.
        /// </summary>
        public const float LeapMultp = 100.0f;

        public LeapMotionEngine(ILeapMotionOutput lmo) {
            leapMotionOutput = lmo;
            this.Init();
        }

        public void Init() {
            controller = new Leap.Controller();
            List<Color> colors = new List<Color>();
            // Builds grey palette entries 0 to 254 for the Gray8 bitmap.
            for (byte i = 0; i < 255; i++) {
                colors.Add(Color.FromArgb(255, i, i, i));
            }

            BitmapPalette myPalette = new BitmapPalette(colors);
            bitmap = new WriteableBitmap(640, 480, 72, 72, System.Windows.Media.PixelFormats.Gray8, myPalette);

            // Leap raises its events through the synchronization context of the thread that calls
            // Init, so when that is the WPF UI thread the handlers can write the bitmap directly.
            controller.EventContext = SynchronizationContext.Current;
            // Keeps frames coming while the application is not in the foreground.
            controller.SetPolicy(Controller.PolicyFlag.POLICY_BACKGROUND_FRAMES);

            controller.FrameReady += newFrameHandler;
            controller.ImageReady += onImageReady;
            controller.ImageRequestFailed += onImageRequestFailed;

            System.Console.WriteLine("INITIALIZED LEAP MOTION");
        }


        // Functions:
        private void newFrameHandler(Object sender, FrameEventArgs eventArgs) {

            Leap.Frame frame = eventArgs.frame;

            ImageSource cameraImage = null;
            Vector3 leftHandPos;
            Vector3 rightHandPos;

            float leftGrab;
            float rightGrab;

            float leftPinch;
            float rightPinch;

            float leftRoll;
            float rightRoll;

            float leftPitch;
            float rightPitch;


            List<Hand> allHands = frame.Hands;
            Hand leftHand = null;
            Hand rightHand = null;

            // If two hands share a side, the later one in the list wins; a side with no hand stays
            // null and yields zeros below.
            foreach (var h in allHands) {
                if (h.IsLeft) {
                    leftHand = h;
                } else {
                    rightHand = h;
                }
            }

            // Palm positions pass through unscaled, in Leap's millimetre units, unlike the values
            // below.
            leftHandPos = (leftHand != null) ? new Vector3(leftHand.PalmPosition.x, leftHand.PalmPosition.y, leftHand.PalmPosition.z) : new Vector3(0, 0, 0);
            rightHandPos = (rightHand != null) ? new Vector3(rightHand.PalmPosition.x, rightHand.PalmPosition.y, rightHand.PalmPosition.z) : new Vector3(0, 0, 0);

            leftGrab = (leftHand != null) ? leftHand.GrabStrength*LeapMultp : 0;
            rightGrab = (rightHand != null) ? rightHand.GrabStrength*LeapMultp : 0;

            leftPinch = (leftHand != null) ? leftHand.PinchStrength*LeapMultp : 0;
            rightPinch = (rightHand != null) ? rightHand.PinchStrength*LeapMultp : 0;

            // Roll and pitch use the z and x components of the hand's Rotation, times LeapMultp.
            leftRoll = (leftHand != null) ? leftHand.Rotation.z * LeapMultp : 0;
            rightRoll = (rightHand != null) ? rightHand.Rotation.z * LeapMultp : 0;

            leftPitch = (leftHand != null) ? leftHand.Rotation.x * LeapMultp : 0;
            rightPitch = (rightHand != null) ? rightHand.Rotation.x * LeapMultp : 0;

            if (frame != null) {
                // The bitmap holds the most recently written camera image, which can belong to an
                // earlier frame, since images arrive separately through onImageReady.
                cameraImage = bitmap;
            }

            // Asks for this frame's image in imagedata; the result arrives later through
            // onImageReady or onImageRequestFailed.
            controller.RequestImages(frame.Id, Leap.Image.ImageType.DEFAULT, imagedata);

            leapMotionOutput.HandleLeapMotionOutput(
                cameraImage,
                leftHandPos,
                rightHandPos,
                leftGrab,
                rightGrab,
                leftPinch,
                rightPinch,
                leftRoll,
                rightRoll,
                leftPitch,
                rightPitch
            );
        }

        private void onImageRequestFailed(Object sender, ImageRequestFailedEventArgs e) {
            // Only a too-small buffer is acted on; other failure reasons are just logged.
            if (e.reason == Leap.Image.RequestFailureReason.Insufficient_Buffer) {
                //Buffer needs to be bigger
                imagedata = new byte[e.requiredBufferSize];
            }
            Console.WriteLine("Image request failed: " + e.message + "\n");
        }

        /// <summary>
        /// Copies imagedata into the 640×480 Gray8 bitmap with a stride of 640, one byte per pixel.
        /// That reads 307,200 bytes, so the buffer must hold at least that many.
        /// </summary>
        private void onImageReady(object sender, ImageEventArgs e) {
            // Color array the image will be written to.
            bitmap.WritePixels(new Int32Rect(0, 0, 640, 480), imagedata, 640, 0);

        }


    }
}
