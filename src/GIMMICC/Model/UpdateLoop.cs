/*
 * Runs a 50 Hz System.Timers timer whose ticks send changed parameter values as MIDI CC messages
 * and, while recording, log one snapshot row per tick. ParameterValues, ccNumbers and midiChannels
 * are public arrays indexed by slot 0–7. Update compares each slot with previousValues and calls
 * MIDIEngine.SendCCValue only when the value has changed. CreateAndStartLoop must run first,
 * because StartLoop and StopLoop do nothing while the timer is null. StopRecordingData writes the
 * collected rows to a numbered CSV file and empties the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Timers;
using System.Globalization;
using CsvHelper;

namespace GIMMICC.Model
{
    public static class UpdateLoop
    {

        public const int numOfParameters = 8;
        private const int refreshMs = 20; //50Hz
        private static Timer timer;

        /// <summary>
        /// Written by callers and read on timer threads; each entry goes out as a CC value, so it
        /// should stay within 0–127.
        /// </summary>
        public static int[] ParameterValues = new int[numOfParameters];
        /// <summary>
        /// Last value sent per slot. It starts at 0, so a slot whose value is still 0 sends nothing
        /// until it changes.
        /// </summary>
        private static int[] previousValues = new int[numOfParameters];
        public static int[] ccNumbers = new int[numOfParameters];
        /// <summary>
        /// 1-based channels per slot, passed straight to SendCCValue, which subtracts 1.
        /// </summary>
        public static int[] midiChannels = new int[numOfParameters];

        private static bool isLoopRunning = false;
        private static bool _isRecordingOn = false;

        /// <summary>
        /// Numbers the CSV files: the first StopRecordingData writes data_gimmicc_lh_x_1.csv, the
        /// next _2, and so on for this run.
        /// </summary>
        private static int testingID = 1;
        public static List<ParameterRecordingGroup> parameterRecordList = new List<ParameterRecordingGroup>();

        public static void CreateAndStartLoop() {
            // SetTimer enables the timer as it builds it, so ticks begin immediately.
            SetTimer(refreshMs);

            isLoopRunning = true;
            Console.WriteLine("Initialized and started the update loop.");
        }

        public static void StartLoop() {
            if (timer != null)
                if (!timer.Enabled) {
                    timer.Start();
                    isLoopRunning = true;
                    Console.WriteLine("Started the update loop.");
                }
        }


        public static void StopLoop() {
            if (timer != null)
                if (timer.Enabled) {
                    timer.Stop();
                    isLoopRunning = false;
                    Console.WriteLine("Stopped the update loop.");
                }
        }

        private static void SetTimer(int milliseconds) { //'int milliseconds' means this function takes int data. In milliseconds.
            timer = new Timer(milliseconds);
            timer.Elapsed += OnTimerSend;
            // AutoReset keeps the timer firing every interval instead of once. Ticks arrive on
            // thread-pool threads and can overlap if Update runs longer than the interval.
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        /// <summary>
        /// Changes the tick period of the existing timer, so SetTimer must have run first.
        /// </summary>
        private static void SetTimerInterval(int milliseconds) { //Sets loop refresh time
            timer.Interval = milliseconds;
        }

        //Timer Event:
        private static void OnTimerSend(Object source, ElapsedEventArgs e) {
            Update();
        }

        private static void Update() { //For all the MIDI messages that need to be sent.

            // Example: if slot 2 goes from 64 to 70, previousValues[2] becomes 70 and one CC
            // message carrying 70 goes out; an unchanged slot sends nothing.
            for (int i = 0; i < numOfParameters; i++) {
                if (ParameterValues[i] != previousValues[i]) {
                    previousValues[i] = ParameterValues[i];
                    MIDIEngine.SendCCValue(ccNumbers[i], ParameterValues[i], midiChannels[i]);
                    Console.WriteLine(ParameterValues[i]);
                }
            }

            // Records every tick whether or not anything changed, so one second of recording adds
            // about 50 rows, each copying slots 0–7.
            if (_isRecordingOn)
                parameterRecordList.Add(new ParameterRecordingGroup() {
                    Param1 = ParameterValues[0],
                    Param2 = ParameterValues[1],
                    Param3 = ParameterValues[2],
                    Param4 = ParameterValues[3],
                    Param5 = ParameterValues[4],
                    Param6 = ParameterValues[5],
                    Param7 = ParameterValues[6],
                    Param8 = ParameterValues[7]
                });

        }

        public static void StartRecordingData() {
            _isRecordingOn = true;
        }

        public static void StopRecordingData() {
            _isRecordingOn = false;

            // The file goes to the process's current directory and replaces any existing file of
            // that name.
            using (var writer = new StreamWriter("data_gimmicc_lh_x_" + testingID + ".csv")) {
                using (var csvWriter = new CsvWriter(writer, CultureInfo.InvariantCulture)) {
                    csvWriter.WriteRecords(parameterRecordList);
                }
            }

            // The counter advances and the list empties only after a successful write; an
            // exception from the writer leaves both as they were.
            testingID++;
            parameterRecordList.Clear();
        }
    }

    /// <summary>
    /// One CSV row; CsvHelper turns the properties into the columns Param1 to Param8.
    /// </summary>
    public class ParameterRecordingGroup
    {
        public int Param1 { get; set; }
        public int Param2 { get; set; }
        public int Param3 { get; set; }
        public int Param4 { get; set; }
        public int Param5 { get; set; }
        public int Param6 { get; set; }
        public int Param7 { get; set; }
        public int Param8 { get; set; }
    }
}
