/*
 * Describes one gesture source (numeric ID, label, device and default 0–1 range) plus its current
 * value, which the constructor starts at 0. The constructor also maps the device enum to a display
 * name, and any value outside the two listed devices gets an empty name. The parameterless
 * constructor lets XmlSerializer rebuild gestures when a preset is loaded.
 */
using System;


namespace GIMMICC.Model
{
    public enum DeviceType { KinectV2, LeapMotion };

    public class GestureType
    {
        public int ID { get; set; }
        public String Name { get; set; }
        public String DeviceName { get; set; }
        public float DefaultMin { get; set; } //(0-1)
        public float DefaultMax { get; set; } //(0-1)
        public float Value { get; set; } //(0-1)

        public DeviceType DeviceType { get; set; }

        public GestureType(int idNum, DeviceType device, String name, float min, float max) {
            Name = name;
            ID = idNum;
            DefaultMin = min;
            DefaultMax = max;
            Value = 0.0f; //Set current value to 0
            DeviceType = device;

            switch (device) { //Assign device names:
                case DeviceType.KinectV2:
                    DeviceName = "Kinect v2";
                    break;
                case DeviceType.LeapMotion:
                    DeviceName = "Leap";
                    break;
                default:
                    DeviceName = "";
                    break;
            }
        }


        public GestureType() {

        }
    }
}
