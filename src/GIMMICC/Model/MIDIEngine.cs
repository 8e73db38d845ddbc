/*
 * Sets up MIDI output in two parts. CreatePort makes a named virtual port and a background thread
 * that reads each command arriving on it and writes it straight back out, then opens the system
 * MIDI output with index midiDeviceID into outDevice. SendCCValue sends controller messages
 * through that shared outDevice and does nothing while it is null, whereas the note methods open
 * and dispose their own device on each call. All state is static, so CreatePort refuses a second
 * port until ClosePort has shut the first and cleared it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Sanford.Multimedia.Midi;
using TobiasErichsen.teVirtualMIDI;

namespace GIMMICC.Model {
    class MIDIEngine {
        /// <summary>
        /// Index into the system's MIDI output list, used by CreatePort and both note methods; 1
        /// picks the second listed device.
        /// </summary>
        public static int midiDeviceID = 1;
        public static TeVirtualMIDI port;
        public static OutputDevice outDevice;
        private static Thread thread;

        /// <summary>
        /// Formats bytes as colon-separated hex, e.g. {0x90, 0x3C, 0x64} becomes "90:3C:64".
        /// </summary>
        public static string ByteArrayToString(byte[] byteArray) {
            return System.BitConverter.ToString(byteArray).Replace("-", ":");
        }

        /// <summary>
        /// Runs on the port thread: getCommand waits for the next message on the virtual port and
        /// sendCommand writes it back, so the loop mirrors input until any exception ends the
        /// thread.
        /// </summary>
        public static void CommandSender() {
            try {
                while (true) {
                    byte[] command = port.getCommand();
                    port.sendCommand(command);
                }
            } catch (System.Exception exception) {
                System.Console.WriteLine("Aborting command sending thread: " + exception.Message);
            }
        }

        public static void CreatePort() {
            if (port != null) {
                System.Console.WriteLine("Virtual MIDI port already exists.");
                return;
            }

            System.Console.WriteLine("teVirtualMIDI dll version:    " + TeVirtualMIDI.versionString);
            System.Console.WriteLine("teVirtualMIDI driver version: " + TeVirtualMIDI.driverVersionString);
            // Enables teVirtualMIDI logging of general, received and transmitted events before the
            // port is opened.
            TeVirtualMIDI.logging(TeVirtualMIDI.TE_VM_LOGGING_MISC | TeVirtualMIDI.TE_VM_LOGGING_RX | TeVirtualMIDI.TE_VM_LOGGING_TX);

            port = new TeVirtualMIDI("GIMMICC Port");

            thread = new Thread(CommandSender) { IsBackground = true }; // a blocked command thread must not keep the closed program alive
            thread.Start();

            System.Console.WriteLine("Virtual MIDI port created.");


            //Create a MIDI device to link with the virtual output. Use this to send MIDI messages as the output device.
	        try {
		        // If opening fails, outDevice keeps its previous value (null on first run) and
		        // SendCCValue then drops every message without a word.
		        outDevice = new Sanford.Multimedia.Midi.OutputDevice(midiDeviceID);
		        Console.WriteLine("Created a MIDI Output device with ID: " + midiDeviceID.ToString());
	        } catch (Sanford.Multimedia.Midi.OutputDeviceException e) {
		        Console.WriteLine(e.StackTrace);
		        Console.WriteLine("Could not create/find/use a MIDI Output device with ID: " + midiDeviceID.ToString());
	        }
        }


        public MIDIEngine() {
        }
        /// <summary>
        /// Nulling port after shutdown is what lets a later CreatePort build a fresh port and
        /// thread.
        /// </summary>
        public static void ClosePort() { //Close the port! And kill the thread that handles the port.
            if (port != null) {
                port.shutdown();
                port = null;
                thread.Abort();
                System.Console.WriteLine("Virtual MIDI port closed.");
            } else {
                System.Console.WriteLine("Virtual MIDI port does not exist.");
            }
        }

        /// <summary>
        /// Channel is 1-based: channel 1 becomes MidiChannel 0 and 16 becomes 15. Controller and
        /// value are MIDI data bytes, 0–127. For example (7, 100, 2) sends controller 7 with value
        /// 100 on wire channel 1.
        /// </summary>
        public static void SendCCValue(int controller=1, int value=0, int channel=1) // Default for CC#1(mod wheel), value of 0
        {
	        // Using the Sanford builder to easily construct the MIDIData to send.
	        if (outDevice == null) return;
	        ChannelMessageBuilder builder = new ChannelMessageBuilder();
	        builder.Command = ChannelCommand.Controller;
	        builder.MidiChannel = (channel-1);
	        builder.Data1 = controller; //CC#1 (Modulation Wheel)
	        builder.Data2 = value; //Value
	        builder.Build();

	        // Send failures are only logged, so a lost message is not retried.
	        try {
		        outDevice.Send(builder.Result);
	        } catch (Sanford.Multimedia.Midi.OutputDeviceException ex) {
		        Console.WriteLine(ex.Message);
	        }
        }

        /// <summary>
        /// Opens a separate device on midiDeviceID for this one note-on and disposes it when the
        /// using block ends; the channel is always 0.
        /// </summary>
        public static void SendMIDINoteOn(int note=60, int velocity=100) {
	        using (OutputDevice outDevice = new OutputDevice(midiDeviceID)) {
		        ChannelMessageBuilder builder = new ChannelMessageBuilder();
		        builder.Command = ChannelCommand.NoteOn;
		        builder.MidiChannel = 0;
		        builder.Data1 = note; //60
		        builder.Data2 = velocity; //100
		        builder.Build();

		        outDevice.Send(builder.Result);
	        }
        }

        /// <summary>
        /// Note-off with velocity 0 through its own short-lived device, like SendMIDINoteOn;
        /// MidiChannel is left at the new builder's default.
        /// </summary>
        public static void SendMIDINoteOff(int note=60) {
	        using (OutputDevice outDevice = new OutputDevice(midiDeviceID)) {
		        ChannelMessageBuilder builder = new ChannelMessageBuilder();
		        builder.Command = ChannelCommand.NoteOff;
		        builder.Data1 = note;
		        builder.Data2 = 0;
		        builder.Build();
		        outDevice.Send(builder.Result);
	        }
        }




    }
}
