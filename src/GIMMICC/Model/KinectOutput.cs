using System.Numerics;
using System.Windows.Media;

namespace GIMMICC.Model
{
    /// <summary>
    /// Receives each Kinect frame as one call carrying the camera image and both hand positions.
    /// </summary>
    public interface KinectOutput
    {
        /// <summary>
        /// time to write the camera image and hand positions.
        /// </summary>
        /// <param name="cameraImage">camera image of current frame</param>
        void HandleKinectOutput(
            ImageSource cameraImage,
            Vector3 leftHandPos,
            Vector3 rightHandPos
        );
    }
}
