using System.Numerics;
using System.Windows.Media;

namespace GIMMICC.Model
{
    /// <summary>
    /// Called once per Leap frame. Grab, pinch, roll and pitch arrive already multiplied by
    /// LeapMotionEngine.LeapMultp, and a hand that is not tracked gives zeros.
    /// </summary>
    public interface ILeapMotionOutput
    {
        /// <summary>
        /// time to write the camera image and hand data.
        /// </summary>
        /// <param name="cameraImage">camera image of current frame</param>
        void HandleLeapMotionOutput(
            ImageSource cameraImage,
            Vector3 leftHandPos,
            Vector3 rightHandPos,
            float leftHandGrabAmount,
            float rightHandGrabAmount,
            float leftHandPinchAmount,
            float rightHandPinchAmount,
            float leftHandRoll,
            float rightHandRoll,
            float leftHandPitch,
            float rightHandPitch
        );
    }
}
