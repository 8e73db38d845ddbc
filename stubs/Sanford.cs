// Stand-in for Sanford.Multimedia.Midi: only the members that GIMMICC's MIDIEngine calls. An OutputDevice is a
// MIDI output device by its ID, here the input of a port of the teVirtualMIDI stand-in.
using System;
using TobiasErichsen.teVirtualMIDI;

namespace Sanford.Multimedia.Midi
{
    public enum ChannelCommand { NoteOff = 0x80, NoteOn = 0x90, Controller = 0xB0 }

    public class ChannelMessage {
        internal readonly byte[] bytes;

        internal ChannelMessage(byte[] bytes) {
            this.bytes = bytes;
        }
    }

    public class ChannelMessageBuilder {
        public ChannelCommand Command { get; set; }
        public int MidiChannel { get; set; }
        public int Data1 { get; set; }
        public int Data2 { get; set; }
        public ChannelMessage Result { get; private set; }

        /// <summary>
        /// This stub checks no ranges and only casts to byte, where the library throws for a
        /// channel outside 0 to 15 or data outside 0 to 127.
        /// </summary>
        public void Build() {
            Result = new ChannelMessage(new byte[] { (byte)((int)Command | MidiChannel), (byte)Data1, (byte)Data2 });
        }
    }

    public class OutputDeviceException : Exception {
        public OutputDeviceException(string message) : base(message) { }
    }

    public class OutputDevice : IDisposable {
        private readonly int deviceID;

        public OutputDevice(int deviceID) {
            if (!TeVirtualMIDI.Exists(deviceID))
                throw new OutputDeviceException("No MIDI output device with ID " + deviceID + ".");
            this.deviceID = deviceID;
        }

        public void Send(ChannelMessage message) {
            if (!TeVirtualMIDI.Receive(deviceID, message.bytes))
                throw new OutputDeviceException("The MIDI output device with ID " + deviceID + " is gone.");
        }

        public void Dispose() { }
    }
}
