/*
 * Backs the WPF main window that turns hand-tracking readings from a Kinect V2 and a Leap Motion
 * into MIDI control-change values. The constructor builds the gesture, CC and channel lists and
 * creates one WrapperParameter slot per UpdateLoop.numOfParameters. The two engines call
 * HandleKinectOutput and HandleLeapMotionOutput with fresh readings. Each handler stores them in
 * fixed GestureList entries, scales the reading of every switched-on, visible slot bound to that
 * device into 0 to 127, and writes it into UpdateLoop.ParameterValues. Slot settings flow the
 * other way through WrapperParameter setters, which fill UpdateLoop's shared CC and channel arrays
 * and raise notifications under the numbered property names the window binds to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using GIMMICC.Model;
using GIMMICC.Support;
using Microsoft.Kinect;
using System.Windows.Interop;
using System.Numerics;

namespace GIMMICC.ViewModel
{
    /// <summary>
    /// Implements both device-output interfaces so the two engines created in the constructor can
    /// hand their readings straight to this view model. All per-slot state lives in the parameters
    /// list; the numbered properties further down only forward to it.
    /// </summary>
    internal class MainWindowViewModel : ViewModelBase, KinectOutput, ILeapMotionOutput
    {
        #region data variables

        // Observable Collections for UI elements
        public ObservableCollection<CCParameterType> CCValueList { get; set; }
        /// <summary>
        /// Entries are addressed by position. The two output handlers write readings to fixed
        /// indices 0 to 19, and the constructor's default table picks gestures by index, so
        /// reordering or inserting entries changes what every slot measures.
        /// </summary>
        public ObservableCollection<GestureType> GestureList { get; set; }
        /// <summary>
        /// Filled by the constructor with the channel numbers 1 to 16; every slot starts on channel
        /// 1.
        /// </summary>
        public ObservableCollection<int> ChannelList { get; set; }

        // Debug Commands for UI
        private RelayCommand _startUpdateLoopCommand;
        /// <summary>
        /// Each command field stays null until its public property is first read. From then on it
        /// holds the single RelayCommand that property returns.
        /// </summary>
        private RelayCommand _createMidiPortCommand;
        private RelayCommand _destroyMidiPortCommand;
        private RelayCommand _addParameterCommand;
        private RelayCommand _removeParameterCommand;
        private RelayCommand _savePresetCommand;
        private RelayCommand _loadPresetCommand;
        private RelayCommand _setMin1Command;
        private RelayCommand _setMin2Command;
        private RelayCommand _setMin3Command;
        private RelayCommand _setMin4Command;
        private RelayCommand _setMin5Command;
        private RelayCommand _setMin6Command;
        private RelayCommand _setMin7Command;
        private RelayCommand _setMin8Command;
        private RelayCommand _setMax1Command;
        private RelayCommand _setMax2Command;
        private RelayCommand _setMax3Command;
        private RelayCommand _setMax4Command;
        private RelayCommand _setMax5Command;
        private RelayCommand _setMax6Command;
        private RelayCommand _setMax7Command;
        private RelayCommand _setMax8Command;
        private RelayCommand _startRecordingCommand;
        private RelayCommand _stopRecordingCommand;
        private RelayCommand _toggleAllCommand;
        /// <summary>
        /// Shared switch state for ToggleAllCommand. It changes only in ToggleAllParameters and
        /// LoadPreset, so it records the last bulk action rather than the state of any single slot.
        /// </summary>
        private bool _isToggleOn = false;

        /// <summary>
        /// This setter and the other simple setters below store the value and raise a change
        /// notification unconditionally, even when the value has not changed.
        /// </summary>
        public bool CameraViewOn1
        {
            get => _cameraViewOn1;
            set
            {
                _cameraViewOn1 = value;
                OnPropertyChanged(nameof(CameraViewOn1));
            }
        }

        public bool CameraViewOn2
        {
            get => _cameraViewOn2;
            set
            {
                _cameraViewOn2 = value;
                OnPropertyChanged(nameof(CameraViewOn2));
            }
        }

        /// <summary>
        /// Receives the latest frame handed to HandleKinectOutput; CameraImage2 below receives the
        /// Leap Motion frame.
        /// </summary>
        private ImageSource _cameraImage = null;
        public ImageSource CameraImage
        {
            get => _cameraImage;
            set
            {
                _cameraImage = value;
                OnPropertyChanged(nameof(CameraImage));
            }
        }

        private ImageSource _cameraImage2 = null;
        public ImageSource CameraImage2
        {
            get => _cameraImage2;
            set
            {
                _cameraImage2 = value;
                OnPropertyChanged(nameof(CameraImage2));
            }
        }

        private bool _isLoopOn;
        /// <summary>
        /// Read by StartUpdateLoop to decide whether to start or stop the loop. Setting it does not
        /// start or stop anything by itself.
        /// </summary>
        public bool IsLoopOn
        {
            get => _isLoopOn;
            set
            {
                _isLoopOn = value;
                OnPropertyChanged(nameof(IsLoopOn));
            }
        }

        /// <summary>
        /// The first camera view starts shown and the second starts hidden.
        /// </summary>
        private bool _cameraViewOn1 = true;
        private bool _cameraViewOn2 = false;

        // min & max MIDI parameter values
        private const int midiValueRange = 127;
        private bool _isEditRangeModeOn = false;

        /// <summary>
        /// Holds one WrapperParameter per slot, created in the constructor with IDs from 0 upward.
        /// Index i backs every property whose name ends in i + 1, and its ID also indexes
        /// UpdateLoop.ccNumbers and UpdateLoop.midiChannels.
        /// </summary>
        private List<WrapperParameter> parameters;

        // HCI control - number of visible parameters toggled
        private int _numberOfVisibleParams = 4;

        /// <summary>
        /// The default tables below are positions into the lists, not CC or gesture IDs. For
        /// example, defaultCC[2] is 4, which picks CCValueList[4] (CC 7, Volume), and
        /// defaultGesture[2] is 0, which picks GestureList[0] (Kinect Left Hand X). Both tables
        /// hold eight entries, so the setup loop needs UpdateLoop.numOfParameters to be no more
        /// than eight, while the numbered accessors need at least eight slots.
        /// </summary>
        public MainWindowViewModel()
        {
            // Registers a static handler, so the loop and the MIDI port are shut down when the
            // process exits, without needing a reference to this instance.
            AppDomain.CurrentDomain.ProcessExit += OnProcessExit;

            // The MIDI port is opened before the engines are created. CreateMidiPortCommand can
            // open it again after DestroyMidiPortCommand has closed it.
            MIDIEngine.CreatePort();

            // The engine gets the default sensor and this view model as its output target, so its
            // readings arrive through HandleKinectOutput.
            KinectEngine kinectEngine = new KinectEngine(KinectSensor.GetDefault(), this);

            // As with the Kinect engine, this view model is the output target, and
            // HandleLeapMotionOutput receives the readings.
            LeapMotionEngine leapMotionEngine = new LeapMotionEngine(this);

            //Gesture List => First 6 Kinect then LeapMotion
            GestureList = new ObservableCollection<GestureType>
            {
                new GestureType(0,DeviceType.KinectV2,"Left Hand X", -50f,0f),
                new GestureType(1,DeviceType.KinectV2, "Left Hand Y", -0.3f * KinectEngine.KinectMultp, 0.3f * KinectEngine.KinectMultp),
                new GestureType(2,DeviceType.KinectV2, "Left Hand Z",110f,50f),
                new GestureType(3,DeviceType.KinectV2, "Right Hand X",0f,50f),
                new GestureType(4,DeviceType.KinectV2, "Right Hand Y",-0.3f * KinectEngine.KinectMultp, 0.3f * KinectEngine.KinectMultp),
                new GestureType(5,DeviceType.KinectV2, "Right Hand Z",110f,50f),
                new GestureType(6,DeviceType.LeapMotion, "Left Hand X",-170f,-20f),
                new GestureType(7,DeviceType.LeapMotion, "Left Hand Y",130f,300f),
                new GestureType(8,DeviceType.LeapMotion, "Left Hand Z",250f,-130f),
                new GestureType(9,DeviceType.LeapMotion, "Right Hand X",20f,170f),
                new GestureType(10,DeviceType.LeapMotion, "Right Hand Y",130f,300f),
                new GestureType(11,DeviceType.LeapMotion, "Right Hand Z",250f,-130f),
                new GestureType(12,DeviceType.LeapMotion, "Left Hand Grab",1f,99f),
                new GestureType(13,DeviceType.LeapMotion, "Right Hand Grab",1f,99f),
                new GestureType(14,DeviceType.LeapMotion, "Left Hand Pinch",1f,99f),
                new GestureType(15,DeviceType.LeapMotion, "Right Hand Pinch",1f,99f),
                new GestureType(16,DeviceType.LeapMotion, "Left Hand Lean (Roll)",25f,-25f),
                new GestureType(17,DeviceType.LeapMotion, "Right Hand Lean (Roll)",25f,-25f),
                new GestureType(18,DeviceType.LeapMotion, "Left Hand Lift (Pitch)",-45f,45f),
                new GestureType(19,DeviceType.LeapMotion, "Right Hand Lift (Pitch)",-45f,45f)
            };

            //CC Value List
            CCValueList = new ObservableCollection<CCParameterType>
            {
                new CCParameterType(1,"Mod Wheel"),
                new CCParameterType(2,"Breath"),
                new CCParameterType(4,"Foot Pedal"),
                new CCParameterType(5,"Portamento Time"),
                new CCParameterType(7,"Volume"),
                new CCParameterType(8,"Balance"),
                new CCParameterType(10,"Pan Position"),
                new CCParameterType(11,"Expression"),
                new CCParameterType(12,"Effect Control 1"),
                new CCParameterType(13,"Effect Control 2"),
                new CCParameterType(14),
                new CCParameterType(15),
                new CCParameterType(20),
                new CCParameterType(21),
                new CCParameterType(22),
                new CCParameterType(23),
                new CCParameterType(24),
                new CCParameterType(25),
                new CCParameterType(26),
                new CCParameterType(27),
                new CCParameterType(64, "Sustain Pedal"),
                new CCParameterType(65,"Portamento"),
                new CCParameterType(70),
                new CCParameterType(71),
                new CCParameterType(72),
                new CCParameterType(73),
                new CCParameterType(74),
                new CCParameterType(91,"FX 1 Depth"),
                new CCParameterType(92,"FX 2 Depth"),
                new CCParameterType(93,"FX 3 Depth"),
                new CCParameterType(94,"FX 4 Depth"),
                new CCParameterType(95,"FX 5 Depth")
            };

            //Default CC values for params 1 - 8
            int[] defaultCC = { 0, 1, 4, 7, 12, 13, 14, 15 };

            //Default Gesture values for params 1 - 8
            int[] defaultGesture = { 6, 7, 0, 1, 9, 10, 12, 13 };

            //Channel List
            ChannelList = new ObservableCollection<int>();
            // Adds the sixteen MIDI channel numbers 1 to 16. This matches the one-based value each
            // slot stores in Channel and copies into UpdateLoop.midiChannels.
            for (int i = 1; i <= 16; i++)
            {
                ChannelList.Add(i);
            }

            //Set up each param in parameters list
            parameters = new List<WrapperParameter>();
            // The slot count comes from UpdateLoop.numOfParameters, so the slots line up with the
            // arrays UpdateLoop indexes by slot ID.
            for (int i = 0; i < UpdateLoop.numOfParameters; i++)
            {
                // Passing this lets each slot raise change notifications on the view model under
                // its numbered property names.
                parameters.Add(new WrapperParameter(this, i));
            }

            //Set UI values based on parameter values
            for (int i = 0; i < parameters.Count; i++)
            {
                //Default CC Values
                parameters[i].SelectedCC = CCValueList[defaultCC[i]];

                //Set the selected midi value
                UpdateLoop.ccNumbers[i] = parameters[i].SelectedCC.CC;

                //Ensure visiblity of parameters 1 - 4
                parameters[i].ParamVisible = i < _numberOfVisibleParams ? Visibility.Visible : Visibility.Hidden;

                //Set default gesture value
                parameters[i].SelectedGesture = GestureList[defaultGesture[i]];

                //Set default gesture min/max value
                parameters[i].ParamMin = parameters[i].SelectedGesture.DefaultMin;
                parameters[i].ParamMax = parameters[i].SelectedGesture.DefaultMax;

                //Default midi Channel
                parameters[i].Channel = 1;

            }
        }

        /// <summary>
        /// Static because it is attached to the process-wide ProcessExit event. It stops the loop
        /// before closing the port, the same order DestroyMidiPort uses.
        /// </summary>
        private static void OnProcessExit(object sender, EventArgs e)
        {
            UpdateLoop.StopLoop();
            MIDIEngine.ClosePort();
            Console.WriteLine("Exiting the app.");
        }
        #endregion

        #region button command implement
        /// <summary>
        /// Toggle the loop
        /// </summary>
        public RelayCommand StartUpdateLoopCommand
        {
            get
            {
                // The ?? keeps the first RelayCommand, so every later read returns the same
                // instance. The same lazy pattern backs every command property below.
                return _startUpdateLoopCommand ?? (_startUpdateLoopCommand = new RelayCommand(StartUpdateLoop));
            }
        }

        /// <summary>
        /// Acts on the current IsLoopOn value rather than flipping it: when true it calls
        /// UpdateLoop.CreateAndStartLoop, otherwise UpdateLoop.StopLoop. The bound toggle therefore
        /// has to update IsLoopOn before this command runs.
        /// </summary>
        private void StartUpdateLoop(object obj)
        {
            if (_isLoopOn)
            {
                UpdateLoop.CreateAndStartLoop();
            } 
            else
            {
                UpdateLoop.StopLoop();
            }
        }

        /// <summary>
        /// Create MIDI out port
        /// </summary>
        public RelayCommand CreateMidiPortCommand
        {
            get
            {
                return _createMidiPortCommand ?? (_createMidiPortCommand = new RelayCommand(CreateMidiPort));
            }
        }

        /// <summary>
        /// Reopens the port through MIDIEngine. It does not restart the update loop that
        /// DestroyMidiPort stopped.
        /// </summary>
        private void CreateMidiPort(object obj)
        {
            MIDIEngine.CreatePort();
        }
        
        /// <summary>
        /// Destroy MIDI out port
        /// </summary>
        public RelayCommand DestroyMidiPortCommand
        {
            get
            {
                return _destroyMidiPortCommand ?? (_destroyMidiPortCommand = new RelayCommand(DestroyMidiPort));
            }
        }

        /// <summary>
        /// Stops the loop before closing the port. IsLoopOn is not changed here, so a later
        /// StartUpdateLoop still reads whatever the flag held.
        /// </summary>
        private void DestroyMidiPort(object obj)
        {
            UpdateLoop.StopLoop();
            MIDIEngine.ClosePort();
        }

        /// <summary>
        /// Toggles all parameter toggles
        /// </summary>
        public RelayCommand ToggleAllCommand
        {
            get
            {
                return _toggleAllCommand ?? (_toggleAllCommand = new RelayCommand(ToggleAllParameters));
            }
        }

        /// <summary>
        /// Flips the shared flag and applies it to every visible slot. The first use switches the
        /// visible slots on and the next switches them off, whatever their individual states were.
        /// </summary>
        private void ToggleAllParameters(object obj)
        {
            _isToggleOn = !_isToggleOn;
            ParameterToggle(_isToggleOn);

        }

        /// <summary>
        /// Hidden slots are skipped and keep their current ParamOn value; RemoveParameter has
        /// already switched off each slot it hides.
        /// </summary>
        private void ParameterToggle(bool state)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].ParamVisible==Visibility.Visible)
                {
                    parameters[i].ParamOn = state;
                }
            }
        }

        /// <summary>
        /// Adds parameter [Maximum = 8]
        /// </summary>
        public RelayCommand AddParameterCommand
        {
            get
            {
                return _addParameterCommand ?? (_addParameterCommand = new RelayCommand(AddParameter));
            }
        }

        /// <summary>
        /// Grows the visible count by one, up to UpdateLoop.numOfParameters, then recomputes every
        /// slot's visibility so that slots 0 to count-1 are shown. A newly shown slot keeps its
        /// ParamOn value, which is off if RemoveParameter hid it.
        /// </summary>
        private void AddParameter(object obj)
        {
            // At the limit the count is left unchanged, and the visibility pass below just
            // reapplies the same result.
            if (_numberOfVisibleParams < UpdateLoop.numOfParameters)
            {
                _numberOfVisibleParams++;
            }
            for (int i = 0; i < parameters.Count; i++)
            {
                parameters[i].ParamVisible = i < _numberOfVisibleParams ? Visibility.Visible : Visibility.Hidden;
                
            }
        }

        /// <summary>
        /// Removes parameter [Minimum = 1]
        /// </summary>
        public RelayCommand RemoveParameterCommand
        {
            get
            {
                return _removeParameterCommand ?? (_removeParameterCommand = new RelayCommand(RemoveParameter));
            }
        }

        /// <summary>
        /// Shrinks the visible count by one, never below one, switches off the slot that just
        /// became hidden, then recomputes visibility. For example, with four visible the count
        /// drops to 3, parameters[3] is switched off, and slots 0 to 2 stay shown.
        /// </summary>
        private void RemoveParameter(object obj)
        {
            if (_numberOfVisibleParams > 1)
            {
                _numberOfVisibleParams--;
            }
            // The loop starts at index 1, so the first slot is never switched off here. When the
            // count is already 1, this switches off parameters[1], which is already hidden.
            for (int i = 1; i < parameters.Count; i++)
            {
                if (_numberOfVisibleParams == i)
                {
                    parameters[i].ParamOn = false;
                }
            }
            // Same visibility pass as in AddParameter: slot i is shown exactly when i is below the
            // visible count.
            for (int i = 0; i < parameters.Count; i++)
            {
                parameters[i].ParamVisible = i < _numberOfVisibleParams ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Saves the current preset
        /// </summary>
        public RelayCommand SavePresetCommand
        {
            get
            {
                return _savePresetCommand ?? (_savePresetCommand = new RelayCommand(SavePreset));
            }
        }

        /// <summary>
        /// Collects each slot's range, gesture, CC and channel in slot order, plus the visible
        /// count, into one Preset and hands it to LoadSavePreset. ParamOn states and live values
        /// are not stored, which fits LoadPreset switching every visible slot off after loading.
        /// </summary>
        private void SavePreset(object obj)
        {
            List<float> paramMins = new List<float>();
            List<float> paramMaxs = new List<float>();
            List<GestureType> gestures = new List<GestureType>();
            List<CCParameterType> ccParameters = new List<CCParameterType>();
            List<int> midiChannels = new List<int>();

            // Every list gets exactly one entry per slot, so index i of each list belongs to slot
            // i + 1 when the preset is loaded.
            foreach(WrapperParameter param in parameters)
            {
                paramMins.Add(param.ParamMin);
                paramMaxs.Add(param.ParamMax);
                gestures.Add(param.SelectedGesture);
                ccParameters.Add(param.SelectedCC);
                midiChannels.Add(param.Channel);
            }

            Preset preset = new Preset(paramMins, paramMaxs, gestures, ccParameters, midiChannels, _numberOfVisibleParams);

            LoadSavePreset.SavePreset(preset);

        }

        /// <summary>
        /// Loads a preset
        /// </summary>
        public RelayCommand LoadPresetCommand
        {
            get
            {
                return _loadPresetCommand ?? (_loadPresetCommand = new RelayCommand(LoadPreset));
            }
        }

        /// <summary>
        /// Returns the GestureList position of the entry whose ID equals the given gesture's ID, or
        /// -1 if none matches. LoadPreset uses it so each slot holds the list's own GestureType
        /// instance, the one the output handlers update, rather than the object read from the
        /// preset.
        /// </summary>
        private int GetGestureListIndex(GestureType gesture)
        {
            int index = -1;
            for (int i = 0; i < GestureList.Count; i++)
            {
                if (GestureList[i].ID == gesture.ID)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Same lookup for CCValueList, matching on the CC number. For a preset entry with CC 11 it
        /// returns 7.
        /// </summary>
        private int GetCCParameterListIndex(CCParameterType cc)
        {
            int index = -1;
            for (int i = 0; i < CCValueList.Count; i++)
            {
                if (CCValueList[i].CC == cc.CC)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Applies a preset to every slot, then steps the visible count to the preset's count
        /// through AddParameter or RemoveParameter, and finally switches every visible slot off.
        /// When LoadSavePreset.LoadPreset returns null, nothing changes.
        /// </summary>
        private void LoadPreset(object obj)
        {
            Preset preset = LoadSavePreset.LoadPreset();
            if (preset == null) return;

            // Each preset list is read at every slot index, so it needs at least one entry per
            // slot, as SavePreset writes.
            for(int i=0; i < parameters.Count; i++)
            {
                // The gesture is set first because its setter resets ParamMin and ParamMax to the
                // gesture's defaults. The next two lines then replace them with the saved range;
                // in the reverse order the saved range would be lost.
                parameters[i].SelectedGesture = GestureList[GetGestureListIndex(preset.gestures[i])];
                parameters[i].ParamMin = preset.parametersMin[i];
                parameters[i].ParamMax = preset.parametersMax[i];
                // The SelectedCC and Channel setters also copy the values into
                // UpdateLoop.ccNumbers and UpdateLoop.midiChannels for this slot.
                parameters[i].SelectedCC = CCValueList[GetCCParameterListIndex(preset.ccParameters[i])];
                parameters[i].Channel = preset.midiChannels[i];
            }

            // Stepping through AddParameter and RemoveParameter reuses their bounds and side
            // effects, so each slot they hide is switched off. For example, with 4 visible a
            // preset with 6 calls AddParameter twice, and a preset with 2 calls RemoveParameter
            // twice.
            if (_numberOfVisibleParams < preset.numVisible)
            {
                int differenceInVisible = preset.numVisible - _numberOfVisibleParams;
                for (int i = 0; i < differenceInVisible; i++)
                {
                    AddParameter(null);
                }
            } else if (_numberOfVisibleParams > preset.numVisible)
            {
                int differenceInVisible = _numberOfVisibleParams - preset.numVisible;
                for (int i = 0; i < differenceInVisible; i++)
                {
                    RemoveParameter(null);
                }
            }

            // Resetting the flag keeps ToggleAllCommand in step with this forced off state, so its
            // next use switches the visible slots on.
            _isToggleOn = false;
            ParameterToggle(false);
        }

        /// <summary>
        /// Sets min1
        /// </summary>
        public RelayCommand SetMin1Command
        {
            get
            {
                return _setMin1Command ?? (_setMin1Command = new RelayCommand(SetMin1));
            }
        }

        /// <summary>
        /// Captures the live reading of slot 1's gesture as its minimum. It scans GestureList for
        /// the entry matching the selected gesture and copies its Value through ParamMin1, which
        /// raises the notification; if no entry matches, nothing changes. SetMin2 to SetMin8 do the
        /// same for slots 2 to 8, and SetMax1 to SetMax8 set the maximum instead.
        /// </summary>
        private void SetMin1(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                // The match is against GestureList's own entries, whose Value the output handlers
                // keep current.
                if (gesture == parameters[0].SelectedGesture)
                {
                    ParamMin1 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets min2
        /// </summary>
        public RelayCommand SetMin2Command
        {
            get
            {
                return _setMin2Command ?? (_setMin2Command = new RelayCommand(SetMin2));
            }
        }

        private void SetMin2(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[1].SelectedGesture)
                {
                    ParamMin2 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets min3
        /// </summary>
        public RelayCommand SetMin3Command
        {
            get
            {
                return _setMin3Command ?? (_setMin3Command = new RelayCommand(SetMin3));
            }
        }

        private void SetMin3(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[2].SelectedGesture)
                {
                    ParamMin3 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets min4
        /// </summary>
        public RelayCommand SetMin4Command
        {
            get
            {
                return _setMin4Command ?? (_setMin4Command = new RelayCommand(SetMin4));
            }
        }

        private void SetMin4(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[3].SelectedGesture)
                {
                    ParamMin4 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets min5
        /// </summary>
        public RelayCommand SetMin5Command
        {
            get
            {
                return _setMin5Command ?? (_setMin5Command = new RelayCommand(SetMin5));
            }
        }

        private void SetMin5(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[4].SelectedGesture)
                {
                    ParamMin5 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets min6
        /// </summary>
        public RelayCommand SetMin6Command
        {
            get
            {
                return _setMin6Command ?? (_setMin6Command = new RelayCommand(SetMin6));
            }
        }

        private void SetMin6(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[5].SelectedGesture)
                {
                    ParamMin6 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets min7
        /// </summary>
        public RelayCommand SetMin7Command
        {
            get
            {
                return _setMin7Command ?? (_setMin7Command = new RelayCommand(SetMin7));
            }
        }

        private void SetMin7(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[6].SelectedGesture)
                {
                    ParamMin7 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets min8
        /// </summary>
        public RelayCommand SetMin8Command
        {
            get
            {
                return _setMin8Command ?? (_setMin8Command = new RelayCommand(SetMin8));
            }
        }

        private void SetMin8(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[7].SelectedGesture)
                {
                    ParamMin8 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max1
        /// </summary>
        public RelayCommand SetMax1Command
        {
            get
            {
                return _setMax1Command ?? (_setMax1Command = new RelayCommand(SetMax1));
            }
        }

        /// <summary>
        /// Counterpart of SetMin1 for the maximum. A captured maximum below the minimum is
        /// accepted, and ConvertPositionToSliderRange then inverts the mapping.
        /// </summary>
        private void SetMax1(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[0].SelectedGesture)
                {
                    ParamMax1 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max2
        /// </summary>
        public RelayCommand SetMax2Command
        {
            get
            {
                return _setMax2Command ?? (_setMax2Command = new RelayCommand(SetMax2));
            }
        }

        private void SetMax2(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[1].SelectedGesture)
                {
                    ParamMax2 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max3
        /// </summary>
        public RelayCommand SetMax3Command
        {
            get
            {
                return _setMax3Command ?? (_setMax3Command = new RelayCommand(SetMax3));
            }
        }

        private void SetMax3(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[2].SelectedGesture)
                {
                    ParamMax3 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max4
        /// </summary>
        public RelayCommand SetMax4Command
        {
            get
            {
                return _setMax4Command ?? (_setMax4Command = new RelayCommand(SetMax4));
            }
        }

        private void SetMax4(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[3].SelectedGesture)
                {
                    ParamMax4 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max5
        /// </summary>
        public RelayCommand SetMax5Command
        {
            get
            {
                return _setMax5Command ?? (_setMax5Command = new RelayCommand(SetMax5));
            }
        }

        private void SetMax5(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[4].SelectedGesture)
                {
                    ParamMax5 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max6
        /// </summary>
        public RelayCommand SetMax6Command
        {
            get
            {
                return _setMax6Command ?? (_setMax6Command = new RelayCommand(SetMax6));
            }
        }

        private void SetMax6(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[5].SelectedGesture)
                {
                    ParamMax6 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max7
        /// </summary>
        public RelayCommand SetMax7Command
        {
            get
            {
                return _setMax7Command ?? (_setMax7Command = new RelayCommand(SetMax7));
            }
        }

        private void SetMax7(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[6].SelectedGesture)
                {
                    ParamMax7 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets max8
        /// </summary>
        public RelayCommand SetMax8Command
        {
            get
            {
                return _setMax8Command ?? (_setMax8Command = new RelayCommand(SetMax8));
            }
        }

        private void SetMax8(object obj)
        {
            foreach (GestureType gesture in GestureList)
            {
                if (gesture == parameters[7].SelectedGesture)
                {
                    ParamMax8 = gesture.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Starts recording data
        /// </summary>
        public RelayCommand StartRecordingCommand
        {
            get
            {
                return _startRecordingCommand ?? (_startRecordingCommand = new RelayCommand(StartRecording));
            }
        }

        /// <summary>
        /// Recording is handled entirely by UpdateLoop; this view model holds no recording state.
        /// </summary>
        private void StartRecording(object obj)
        {
            UpdateLoop.StartRecordingData();
        }

        /// <summary>
        /// Stop recording data
        /// </summary>
        public RelayCommand StopRecordingCommand
        {
            get
            {
                return _stopRecordingCommand ?? (_stopRecordingCommand = new RelayCommand(StopRecording));
            }
        }

        /// <summary>
        /// Counterpart of StartRecording, also handled by UpdateLoop.
        /// </summary>
        private void StopRecording(object obj)
        {
            UpdateLoop.StopRecordingData();
        }

        #endregion

        #region Parameter accessors

        /// <summary>
        /// Param1 to Param8 expose each slot's last scaled value, from 0 to 127. These names must
        /// stay equal to the strings built in the WrapperParameter constructor, because
        /// notifications are raised under those strings rather than through nameof.
        /// </summary>
        public int Param1
        {
            get { return parameters[0].ParamValue; }
            set { parameters[0].ParamValue = value; }
        }

        public int Param2
        {
            get { return parameters[1].ParamValue; }
            set { parameters[1].ParamValue = value; }
        }

        public int Param3
        {
            get { return parameters[2].ParamValue; }
            set { parameters[2].ParamValue = value; }
        }

        public int Param4
        {
            get { return parameters[3].ParamValue; }
            set { parameters[3].ParamValue = value; }
        }

        public int Param5
        {
            get { return parameters[4].ParamValue; }
            set { parameters[4].ParamValue = value; }
        }

        public int Param6
        {
            get { return parameters[5].ParamValue; }
            set { parameters[5].ParamValue = value; }
        }

        public int Param7
        {
            get { return parameters[6].ParamValue; }
            set { parameters[6].ParamValue = value; }
        }

        public int Param8
        {
            get { return parameters[7].ParamValue; }
            set { parameters[7].ParamValue = value; }
        }

        /// <summary>
        /// ParamOn1 to ParamOn8 are the per-slot switches. A slot follows its gesture only while it
        /// is both on and visible.
        /// </summary>
        public bool ParamOn1
        {
            get { return parameters[0].ParamOn; }
            set { parameters[0].ParamOn = value; }
        }

        public bool ParamOn2
        {
            get { return parameters[1].ParamOn; }
            set { parameters[1].ParamOn = value; }
        }

        public bool ParamOn3
        {
            get { return parameters[2].ParamOn; }
            set { parameters[2].ParamOn = value; }
        }

        public bool ParamOn4
        {
            get { return parameters[3].ParamOn; }
            set { parameters[3].ParamOn = value; }
        }

        public bool ParamOn5
        {
            get { return parameters[4].ParamOn; }
            set { parameters[4].ParamOn = value; }
        }

        public bool ParamOn6
        {
            get { return parameters[5].ParamOn; }
            set { parameters[5].ParamOn = value; }
        }

        public bool ParamOn7
        {
            get { return parameters[6].ParamOn; }
            set { parameters[6].ParamOn = value; }
        }

        public bool ParamOn8
        {
            get { return parameters[7].ParamOn; }
            set { parameters[7].ParamOn = value; }
        }

        /// <summary>
        /// Setting SelectedCC1 to SelectedCC8 also writes the slot's CC number into
        /// UpdateLoop.ccNumbers through the wrapper's setter.
        /// </summary>
        public CCParameterType SelectedCC1
        {
            get { return parameters[0].SelectedCC; }
            set { parameters[0].SelectedCC = value; }
        }

        public CCParameterType SelectedCC2
        {
            get { return parameters[1].SelectedCC; }
            set { parameters[1].SelectedCC = value; }
        }

        public CCParameterType SelectedCC3
        {
            get { return parameters[2].SelectedCC; }
            set { parameters[2].SelectedCC = value; }
        }

        public CCParameterType SelectedCC4
        {
            get { return parameters[3].SelectedCC; }
            set { parameters[3].SelectedCC = value; }
        }

        public CCParameterType SelectedCC5
        {
            get { return parameters[4].SelectedCC; }
            set { parameters[4].SelectedCC = value; }
        }

        public CCParameterType SelectedCC6
        {
            get { return parameters[5].SelectedCC; }
            set { parameters[5].SelectedCC = value; }
        }

        public CCParameterType SelectedCC7
        {
            get { return parameters[6].SelectedCC; }
            set { parameters[6].SelectedCC = value; }
        }

        public CCParameterType SelectedCC8
        {
            get { return parameters[7].SelectedCC; }
            set { parameters[7].SelectedCC = value; }
        }

        /// <summary>
        /// Choosing a gesture here resets that slot's range to the gesture's DefaultMin and
        /// DefaultMax, overwriting any captured or typed range.
        /// </summary>
        public GestureType SelectedGesture1
        {
            get { return parameters[0].SelectedGesture; }
            set { parameters[0].SelectedGesture = value; }
        }

        public GestureType SelectedGesture2
        {
            get { return parameters[1].SelectedGesture; }
            set { parameters[1].SelectedGesture = value; }
        }

        public GestureType SelectedGesture3
        {
            get { return parameters[2].SelectedGesture; }
            set { parameters[2].SelectedGesture = value; }
        }

        public GestureType SelectedGesture4
        {
            get { return parameters[3].SelectedGesture; }
            set { parameters[3].SelectedGesture = value; }
        }

        public GestureType SelectedGesture5
        {
            get { return parameters[4].SelectedGesture; }
            set { parameters[4].SelectedGesture = value; }
        }

        public GestureType SelectedGesture6
        {
            get { return parameters[5].SelectedGesture; }
            set { parameters[5].SelectedGesture = value; }
        }

        public GestureType SelectedGesture7
        {
            get { return parameters[6].SelectedGesture; }
            set { parameters[6].SelectedGesture = value; }
        }

        public GestureType SelectedGesture8
        {
            get { return parameters[7].SelectedGesture; }
            set { parameters[7].SelectedGesture = value; }

        }

        /// <summary>
        /// ParamVisible1 to ParamVisible8 are normally driven by AddParameter and RemoveParameter.
        /// Setting one directly does not change the visible count those commands use.
        /// </summary>
        public Visibility ParamVisible1
        {
            get { return parameters[0].ParamVisible; }
            set { parameters[0].ParamVisible = value; }
        }

        public Visibility ParamVisible2
        {
            get { return parameters[1].ParamVisible; }
            set { parameters[1].ParamVisible = value; }
        }

        public Visibility ParamVisible3
        {
            get { return parameters[2].ParamVisible; }
            set { parameters[2].ParamVisible = value; }
        }

        public Visibility ParamVisible4
        {
            get { return parameters[3].ParamVisible; }
            set { parameters[3].ParamVisible = value; }
        }

        public Visibility ParamVisible5
        {
            get { return parameters[4].ParamVisible; }
            set { parameters[4].ParamVisible = value; }
        }

        public Visibility ParamVisible6
        {
            get { return parameters[5].ParamVisible; }
            set { parameters[5].ParamVisible = value; }
        }

        public Visibility ParamVisible7
        {
            get { return parameters[6].ParamVisible; }
            set { parameters[6].ParamVisible = value; }
        }

        public Visibility ParamVisible8
        {
            get { return parameters[7].ParamVisible; }
            set { parameters[7].ParamVisible = value; }
        }

        public bool IsEditRangeModeOn
        {
            get => _isEditRangeModeOn;
            set
            {
                _isEditRangeModeOn = value;
                OnPropertyChanged(nameof(IsEditRangeModeOn));
            }
        }

        /// <summary>
        /// ParamMin1 to ParamMin8 hold the reading that maps to 0, and ParamMax1 to ParamMax8 below
        /// hold the reading that maps to 127.
        /// </summary>
        public float ParamMin1
        {
            get { return parameters[0].ParamMin; }
            set { parameters[0].ParamMin = value; }
        }

        public float ParamMin2
        {
            get { return parameters[1].ParamMin; }
            set { parameters[1].ParamMin = value; }
        }

        public float ParamMin3
        {
            get { return parameters[2].ParamMin; }
            set { parameters[2].ParamMin = value; }
        }

        public float ParamMin4
        {
            get { return parameters[3].ParamMin; }
            set { parameters[3].ParamMin = value; }
        }

        public float ParamMin5
        {
            get { return parameters[4].ParamMin; }
            set { parameters[4].ParamMin = value; }
        }

        public float ParamMin6
        {
            get { return parameters[5].ParamMin; }
            set { parameters[5].ParamMin = value; }
        }

        public float ParamMin7
        {
            get { return parameters[6].ParamMin; }
            set { parameters[6].ParamMin = value; }
        }

        public float ParamMin8
        {
            get { return parameters[7].ParamMin; }
            set { parameters[7].ParamMin = value; }
        }

        /// <summary>
        /// A maximum below the minimum is not rejected; it makes ConvertPositionToSliderRange
        /// invert the output.
        /// </summary>
        public float ParamMax1
        {
            get { return parameters[0].ParamMax; }
            set { parameters[0].ParamMax = value; }

        }

        public float ParamMax2
        {
            get { return parameters[1].ParamMax; }
            set { parameters[1].ParamMax = value; }
        }

        public float ParamMax3
        {
            get { return parameters[2].ParamMax; }
            set { parameters[2].ParamMax = value; }
        }

        public float ParamMax4
        {
            get { return parameters[3].ParamMax; }
            set { parameters[3].ParamMax = value; }
        }

        public float ParamMax5
        {
            get { return parameters[4].ParamMax; }
            set { parameters[4].ParamMax = value; }
        }

        public float ParamMax6
        {
            get { return parameters[5].ParamMax; }
            set { parameters[5].ParamMax = value; }
        }

        public float ParamMax7
        {
            get { return parameters[6].ParamMax; }
            set { parameters[6].ParamMax = value; }
        }

        public float ParamMax8
        {
            get { return parameters[7].ParamMax; }
            set { parameters[7].ParamMax = value; }
        }

        /// <summary>
        /// Channel1 to Channel8 forward to the wrapper, whose setter also stores the channel in
        /// UpdateLoop.midiChannels. The constructor starts every slot on channel 1.
        /// </summary>
        public int Channel1
        {
            get { return parameters[0].Channel; }
            set { parameters[0].Channel = value; }
        }

        public int Channel2
        {
            get { return parameters[1].Channel; }
            set { parameters[1].Channel = value; }
        }

        public int Channel3
        {
            get { return parameters[2].Channel; }
            set { parameters[2].Channel = value; }
        }

        public int Channel4
        {
            get { return parameters[3].Channel; }
            set { parameters[3].Channel = value; }
        }

        public int Channel5
        {
            get { return parameters[4].Channel; }
            set { parameters[4].Channel = value; }
        }

        public int Channel6
        {
            get { return parameters[5].Channel; }
            set { parameters[5].Channel = value; }
        }

        public int Channel7
        {
            get { return parameters[6].Channel; }
            set { parameters[6].Channel = value; }
        }

        public int Channel8
        {
            get { return parameters[7].Channel; }
            set { parameters[7].Channel = value; }
        }

        #endregion

        #region Gesture Output Handlers

        //Called from KinectEngine.cs
        public void HandleKinectOutput(ImageSource cameraImage, Vector3 leftHandPos, Vector3 rightHandPos)
        {
            //Update Camera View
            CameraImage = cameraImage;

            //Update X, Y, and Z hand values
            GestureList[0].Value = leftHandPos.X;
            // Indices 0 to 5 are the Kinect entries of GestureList. This mapping, and the one in
            // HandleLeapMotionOutput, must change together with that list's order.
            GestureList[1].Value = leftHandPos.Y;
            GestureList[2].Value = leftHandPos.Z;
            GestureList[3].Value = rightHandPos.X;
            GestureList[4].Value = rightHandPos.Y;
            GestureList[5].Value = rightHandPos.Z;

            //Update Gesture List and Parameter Values
            for (int i = 0; i < parameters.Count; i++)
            {
                // A slot follows this update only when it is on, visible and bound to a Kinect
                // gesture. Leap Motion slots are left to HandleLeapMotionOutput, so each device's
                // callback updates only its own slots.
                if (parameters[i].ParamOn && parameters[i].SelectedGesture.DeviceType==DeviceType.KinectV2 && parameters[i].ParamVisible==Visibility.Visible)
                {
                    foreach (GestureType gesture in GestureList)
                    {
                        if (gesture == parameters[i].SelectedGesture)
                        {
                            // Scales the reading into 0 to 127 using the slot's own range;
                            // ConvertPositionToSliderRange handles the clamping and inversion.
                            parameters[i].ParamValue = ConvertPositionToSliderRange(gesture.Value, parameters[i].ParamMin, parameters[i].ParamMax);
                            break;
                        }
                    }

                    //Update the list used for the timed converter to MIDI
                    UpdateLoop.ParameterValues[i] = parameters[i].ParamValue;
                }
            }

            //Set GUI Parameters
            UpdateGUIParameters();
        }

        /// <summary>
        /// Same flow as HandleKinectOutput, for the Leap Motion. The fourteen readings go to
        /// GestureList indices 6 to 19, then every on, visible Leap Motion slot is rescaled and
        /// copied into UpdateLoop.ParameterValues.
        /// </summary>
        public void HandleLeapMotionOutput(ImageSource cameraImage, Vector3 leftHandPos, Vector3 rightHandPos, float leftHandGrabAmount, float rightHandGrabAmount, float leftHandPinchAmount, float rightHandPinchAmount, float leftHandRoll, float rightHandRoll, float leftHandPitch, float rightHandPitch)
        {
            //Update Camera View
            CameraImage2 = cameraImage;

            // The order follows GestureList entries 6 to 19: positions first, then grab, pinch,
            // roll and pitch, with left before right.
            GestureList[6].Value = leftHandPos.X;
            GestureList[7].Value = leftHandPos.Y;
            GestureList[8].Value = leftHandPos.Z;
            GestureList[9].Value = rightHandPos.X;
            GestureList[10].Value = rightHandPos.Y;
            GestureList[11].Value = rightHandPos.Z;
            GestureList[12].Value = leftHandGrabAmount;
            GestureList[13].Value = rightHandGrabAmount;
            GestureList[14].Value = leftHandPinchAmount;
            GestureList[15].Value = rightHandPinchAmount;
            GestureList[16].Value = leftHandRoll;
            GestureList[17].Value = rightHandRoll;
            GestureList[18].Value = leftHandPitch;
            GestureList[19].Value = rightHandPitch;

            //Update Gesture List and Parameter Values
            for (int i = 0; i < parameters.Count; i++)
            {
                // Kinect slots are skipped here, so their values change only when the Kinect
                // engine calls in.
                if (parameters[i].ParamOn && parameters[i].SelectedGesture.DeviceType==DeviceType.LeapMotion && parameters[i].ParamVisible == Visibility.Visible)
                {
                    foreach (GestureType gesture in GestureList)
                    {
                        if(gesture == parameters[i].SelectedGesture)
                        {
                            parameters[i].ParamValue = ConvertPositionToSliderRange(gesture.Value, parameters[i].ParamMin, parameters[i].ParamMax);
                            break;
                        }     
                    }

                    //Update the list used for the timed converter to MIDI
                    UpdateLoop.ParameterValues[i] = parameters[i].ParamValue;
                }
            }

            //Set GUI Parameters
            UpdateGUIParameters();
        }

        //Resets the GUI value to 0 for every parameter that is switched off or hidden
        private void UpdateGUIParameters()
        {
            // Runs after every device update from either engine. Only the displayed ParamValue is
            // zeroed; the slot's entry in UpdateLoop.ParameterValues keeps the last value written
            // to it.
            for(int i = 0; i < parameters.Count; i++)
            {
                if(!parameters[i].ParamOn || parameters[i].ParamVisible == Visibility.Hidden)
                {
                    // Because this runs on every callback, a slot that is switched off or hidden
                    // shows 0 from the next device update onward.
                    parameters[i].ParamValue = 0;
                }
            }
        }

        #endregion

        /// <summary>
        /// Converts a input position into a min2max range
        /// Updated to convert and invert [lowerbound-upperbound] values
        /// </summary>
        /// <param name="position"></param>
        /// <param name="lowerBound"></param>
        /// <param name="upperBound"></param>
        /// <returns>int corresponding to value for minField2maxField</returns>
        private int ConvertPositionToSliderRange(float position, float lowerBound, float upperBound)
        {
            // Maps a reading onto 0 to 127 so that lowerBound gives 0 and upperBound gives 127, in
            // either order. Example with bounds -170 and -20: a reading of -95 gives (75 / 150) *
            // 127 = 63.5, truncated to 63. With bounds 250 and -130 the bounds are swapped and
            // inverted is set: a reading of 60 gives (190 / 380) * 127 = 63, then 127 - 63 = 64.
            float value = position;
            bool inverted = false;
            // After this swap lowerBound is never greater than upperBound, which the clamping and
            // scaling below rely on.
            if (upperBound < lowerBound) 
            {
                float tempBound = upperBound;
                upperBound = lowerBound;
                lowerBound = tempBound;
                inverted = true;
            }
            // Clamping keeps the result inside 0 to 127. With bounds -170 and -20, any reading of
            // -20 or more gives 127 and any reading of -170 or less gives 0.
            if (value < lowerBound) value = lowerBound;
            else if (value > upperBound) value = upperBound;
            // Checked after clamping, so equal bounds give 0 whatever the reading, and the
            // division below never divides by zero.
            if (upperBound == lowerBound) return 0; // min equals max: no range to place the value in

            // After clamping the fraction lies between 0 and 1, and the cast truncates toward
            // zero, so 127 is reached only when the reading equals upperBound.
            int returnValue = (int)(((value - lowerBound) / (upperBound - lowerBound)) * midiValueRange);
            // Flipping the result after the swap makes the caller's lowerBound map to 0 again. For
            // example, a reading of 250 with bounds 250 and -130 scales to 127 and is flipped to
            // 0.
            if (inverted) returnValue = midiValueRange - returnValue;
            return returnValue;
        }

        /// <summary>
        /// Wrapper for all the params for an easier main window vm.
        /// </summary>
        private class WrapperParameter
        {
            /// <summary>
            /// Back-reference used only to raise change notifications on the owning view model.
            /// </summary>
            MainWindowViewModel vm;
            /// <summary>
            /// Zero-based slot index. It indexes UpdateLoop's arrays, and plus one it forms the
            /// notification names and console messages.
            /// </summary>
            int id;
            /// <summary>
            /// Notification names built once in the constructor, one per forwarded property, so
            /// each setter can notify the matching numbered view-model property.
            /// </summary>
            string guiNameValue, guiNameOn, guiNameMin, guiNameMax, guiNameCC, guiNameGesture, guiNameVisible, guiNameChannel;

            private int _paramValue;
            private bool _paramOn;
            private float _paramMin;
            private float _paramMax;
            private CCParameterType _ccValue;
            private GestureType _gesture;
            private Visibility _visible;
            private int _channel;

            /// <summary>
            /// The setters here store the value and raise the numbered notification without
            /// comparing it to the old value, so every device update of ParamValue notifies the
            /// window.
            /// </summary>
            public int ParamValue
            {
                get => _paramValue;
                set
                {
                    _paramValue = value;
                    vm.OnPropertyChanged(guiNameValue);
                }
            }

            public bool ParamOn
            {
                get => _paramOn;
                set
                {
                    _paramOn = value;
                    vm.OnPropertyChanged(guiNameOn);
                }
            }

            public float ParamMin
            {
                get => _paramMin;
                set
                {
                    _paramMin = value;
                    vm.OnPropertyChanged(guiNameMin);
                }
            }

            public float ParamMax
            {
                get => _paramMax;
                set
                {
                    _paramMax = value;
                    vm.OnPropertyChanged(guiNameMax);
                }
            }

            public CCParameterType SelectedCC
            {
                get => _ccValue;
                set
                {
                    _ccValue = value;
                    // Besides storing the choice, the setter writes the CC number into
                    // UpdateLoop.ccNumbers at this slot's index and logs it, so the shared array
                    // always matches the selected CC.
                    UpdateLoop.ccNumbers[id] = _ccValue.CC;
                    Console.WriteLine("Set parameter " + (id + 1) + " to CC#" + UpdateLoop.ccNumbers[id]);
                    vm.OnPropertyChanged(guiNameCC);
                }
            }

            /// <summary>
            /// Selecting a gesture replaces the range with the gesture's defaults before notifying.
            /// Callers that want a different range, such as LoadPreset, must set ParamMin and
            /// ParamMax afterwards.
            /// </summary>
            public GestureType SelectedGesture
            {
                get => _gesture;
                set
                {
                    _gesture = value;
                    ParamMin = _gesture.DefaultMin;
                    ParamMax = _gesture.DefaultMax;
                    vm.OnPropertyChanged(guiNameGesture);
                }
            }

            public Visibility ParamVisible
            {
                get => _visible;
                set
                {
                    _visible = value;
                    vm.OnPropertyChanged(guiNameVisible);
                }
            }
            /// <summary>
            /// Like SelectedCC, this keeps UpdateLoop.midiChannels at this slot's index equal to
            /// the chosen channel and logs the change.
            /// </summary>
            public int Channel
            {
                get => _channel;
                set
                {
                    _channel = value;
                    UpdateLoop.midiChannels[id] = _channel;
                    Console.WriteLine("Set parameter " + (id + 1) + " to MIDI Channel " + UpdateLoop.midiChannels[id]);
                    vm.OnPropertyChanged(guiNameChannel);
                }
            }

            /// <summary>
            /// Names are one-based to match the view model's properties: slot ID 0 builds Param1,
            /// ParamOn1, ParamMin1 and so on, and slot ID 7 builds Param8. The backing fields keep
            /// their type defaults (value 0, off, no CC and no gesture) until the view model's
            /// constructor assigns them.
            /// </summary>
            public WrapperParameter(MainWindowViewModel vm, int id)
            {
                this.vm = vm;
                this.id = id;
                int idNamingConvention = id + 1;
                guiNameValue = "Param" + idNamingConvention;
                guiNameOn = "ParamOn" + idNamingConvention;
                guiNameMin = "ParamMin" + idNamingConvention;
                guiNameMax = "ParamMax" + idNamingConvention;
                guiNameCC = "SelectedCC" + idNamingConvention;
                guiNameGesture = "SelectedGesture" + idNamingConvention;
                guiNameVisible = "ParamVisible" + idNamingConvention;
                guiNameChannel = "Channel" + idNamingConvention;
            }

        }
    }
}
