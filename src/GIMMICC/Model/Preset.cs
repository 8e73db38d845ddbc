/*
 * Bundles a preset's per-parameter lists (min and max range, gesture, CC parameter, MIDI channel)
 * with a visible count. LoadSavePreset serializes it to XML, which works through its public fields
 * and parameterless constructor.
 */
using System.Collections.Generic;

namespace GIMMICC.Model
{
    public class Preset
    {
        public List<float> parametersMin;
        public List<float> parametersMax;
        public List<GestureType> gestures;
        public List<CCParameterType> ccParameters;
        public List<int> midiChannels;

        public int numVisible;

        public Preset() {

        }
        public Preset(List<float> parametersMin, List<float> parametersMax, List<GestureType> gestures, List<CCParameterType> ccParameters, List<int> midiChannels, int numVisible) {
            this.parametersMin = parametersMin;
            this.parametersMax = parametersMax;
            this.gestures = gestures;
            this.ccParameters = ccParameters;
            this.midiChannels = midiChannels;
            this.numVisible = numVisible;
        }
    }
}
