/*
 * Tests MIDIEngine and UpdateLoop by watching what reaches the virtual port: the port's
 * sendCommand writes each command to the console as "name: bytes", so the constructor sends
 * Console.Out into a StringBuilder and the tests poll it with WaitUntil. Dispose stops the loop,
 * closes the port and puts the console back after every test, even one that fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using GIMMICC.Model;
using Xunit;

namespace GIMMICC.Tests
{
    // UpdateLoop and MIDIEngine are static: their tests stay in this one class so that they never run in parallel.
    public class MidiTests : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringBuilder output = new StringBuilder();
        private readonly TextWriter writer;

        public MidiTests() {
            // Commands are written from MIDIEngine's own thread, not the test's, so the writer is
            // synchronized.
            writer = TextWriter.Synchronized(new StringWriter(output));
            Console.SetOut(writer);
        }

        public void Dispose() {
            UpdateLoop.StopLoop();
            MIDIEngine.ClosePort();
            Console.SetOut(console);
        }

        private string Output() {
            // Reads under the lock that the synchronized writer takes on itself, so a line is
            // never read half written.
            lock (writer) return output.ToString();
        }

        private static void WaitUntil(Func<bool> condition) {
            var watch = Stopwatch.StartNew();
            while (!condition()) {
                // Fails the test after 5 s instead of hanging; checks every 5 ms.
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void CreatePortMakesOnePortAndClosePortShutsItDown() {
            MIDIEngine.CreatePort();
            TobiasErichsen.teVirtualMIDI.TeVirtualMIDI port = MIDIEngine.port;
            Assert.NotNull(port);
            Assert.NotNull(MIDIEngine.outDevice);

            MIDIEngine.CreatePort();
            Assert.Same(port, MIDIEngine.port);

            MIDIEngine.SendMIDINoteOn();
            MIDIEngine.SendMIDINoteOff(); // stops the note that the default note on started
            // Note on, channel 1, note 60 (0x3C), velocity 100 (0x64); the note off below has
            // velocity 0.
            WaitUntil(() => Output().Contains("GIMMICC Port: 90:3C:64"));
            WaitUntil(() => Output().Contains("GIMMICC Port: 80:3C:00"));

            MIDIEngine.ClosePort();
            Assert.Null(MIDIEngine.port);
            // The thread is private, so reflection reads it to check that ClosePort ends it within
            // 5 s.
            var thread = (Thread)typeof(MIDIEngine).GetField("thread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(thread.Join(5000));
            MIDIEngine.SendCCValue(7, 64, 1); // the device is gone: reported, not thrown
            Assert.Contains("is gone", Output());

            // Closing a second time only reports that there is no port.
            MIDIEngine.ClosePort();
            Assert.Contains("Virtual MIDI port does not exist.", Output());
        }

        [Fact]
        public void UpdateLoopSendsEachChangedValueOnceAsControlChange() {
            MIDIEngine.CreatePort();
            UpdateLoop.ccNumbers[2] = 7;
            UpdateLoop.midiChannels[2] = 1;
            UpdateLoop.ccNumbers[3] = 10;
            UpdateLoop.midiChannels[3] = 2;
            UpdateLoop.CreateAndStartLoop();

            UpdateLoop.ParameterValues[2] = 64;
            // 0xB0 is control change on channel 1 (channel - 1 in the low nibble), CC 7, value 64;
            // channel 2 and CC 10 give B1:0A.
            WaitUntil(() => Output().Contains("GIMMICC Port: B0:07:40"));
            UpdateLoop.ParameterValues[3] = 5;
            WaitUntil(() => Output().Contains("GIMMICC Port: B1:0A:05"));
            // The loop keeps running, yet the unchanged value was sent only once.
            Assert.Single(Output().Split('\n'), line => line.Trim() == "GIMMICC Port: B0:07:40");

            UpdateLoop.StopLoop();
            Thread.Sleep(100);
            UpdateLoop.ParameterValues[2] = 65;
            Thread.Sleep(200);
            Assert.DoesNotContain("B0:07:41", Output());
        }

        [Fact]
        public void RecordingWritesTheValuesToCsvAndEmptiesTheList() {
            // Old files are deleted so that Single finds only this run's file.
            foreach (string old in Directory.GetFiles(".", "data_gimmicc_lh_x_*.csv"))
                File.Delete(old);
            for (int i = 0; i < UpdateLoop.numOfParameters; i++)
                UpdateLoop.ParameterValues[i] = i + 1;
            UpdateLoop.CreateAndStartLoop();

            UpdateLoop.StartRecordingData();
            WaitUntil(() => UpdateLoop.parameterRecordList.Count >= 2);
            UpdateLoop.StopLoop();
            UpdateLoop.StopRecordingData();

            string[] lines = File.ReadAllLines(Directory.GetFiles(".", "data_gimmicc_lh_x_*.csv").Single());
            Assert.Equal("Param1,Param2,Param3,Param4,Param5,Param6,Param7,Param8", lines[0]);
            // A header plus at least the two records waited for above.
            Assert.True(lines.Length >= 3);
            Assert.All(lines.Skip(1), line => Assert.Equal("1,2,3,4,5,6,7,8", line));
            Assert.Empty(UpdateLoop.parameterRecordList);
        }
    }
}
