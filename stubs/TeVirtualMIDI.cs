// Stand-in for teVirtualMIDI (TobiasErichsen.teVirtualMIDI), the driver of virtual MIDI ports: only the members that
// GIMMICC's MIDIEngine calls. What a program sends to the port's input (Sanford's OutputDevice) comes out of getCommand();
// sendCommand() is the port's output to other programs, written here to the console with the port's name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace TobiasErichsen.teVirtualMIDI
{
    public class TeVirtualMIDI {
        public const int TE_VM_LOGGING_MISC = 1;
        public const int TE_VM_LOGGING_RX = 2;
        public const int TE_VM_LOGGING_TX = 4;

        public static string versionString => "stand-in";
        public static string driverVersionString => "stand-in";

        // The MIDI devices that the open ports give, by device ID; 0 is the system's own synthesizer, which this stand-in lacks.
        private static readonly List<TeVirtualMIDI> devices = new List<TeVirtualMIDI> { null };

        private readonly string name;
        private readonly BlockingCollection<byte[]> commands = new BlockingCollection<byte[]>();

        public TeVirtualMIDI(string portName) {
            name = portName;
            lock (devices) devices.Add(this);
        }

        public static void logging(int logMask) { }

        internal static bool Exists(int deviceID) {
            lock (devices) return deviceID > 0 && deviceID < devices.Count;
        }

        // Hands a command to the port behind the device; false where that port is gone.
        internal static bool Receive(int deviceID, byte[] command) {
            lock (devices) {
                if (!Exists(deviceID)) return false;
                devices[deviceID].commands.Add(command);
                return true;
            }
        }

        // Blocks until a command comes; throws once the port is shut down.
        public byte[] getCommand() {
            return commands.Take();
        }

        public void sendCommand(byte[] command) {
            Console.WriteLine(name + ": " + BitConverter.ToString(command).Replace("-", ":"));
        }

        public void shutdown() {
            lock (devices) {
                devices.Remove(this);
                commands.CompleteAdding();
            }
        }
    }
}
