/*
 * Saves and loads Preset objects as XML files chosen through Windows file dialogs that open in the
 * user's Documents folder. SavePreset writes nothing if its dialog is cancelled, and LoadPreset
 * returns null in that case, so callers must check the result.
 */
using System;

using System.IO;
using System.Xml.Serialization;

using Microsoft.Win32;

namespace GIMMICC.Model
{
    public static class LoadSavePreset
    {
        public static void SavePreset(Preset preset) {


            XmlSerializer writer = new XmlSerializer(typeof(Preset));
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "XML Files|*.xml";
            saveFileDialog.Title = "Save Preset As";
            saveFileDialog.FileName = "GIMMICC_Preset.xml";
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (saveFileDialog.ShowDialog() == true) {
                // Creating the StreamWriter replaces any existing file at the chosen path.
                TextWriter file = new StreamWriter(saveFileDialog.FileName);
                writer.Serialize(file, preset);
                file.Close();
            }

        }

        public static Preset LoadPreset() {
            Console.WriteLine("Loading a preset.");
            Preset loadingPreset = null;

            XmlSerializer reader = new XmlSerializer(typeof(Preset));

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "XML Files|*.xml";
            openFileDialog.Title = "Load Preset";
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (openFileDialog.ShowDialog() == true) {
                Console.WriteLine("Filename: " + openFileDialog.FileName);
                using (FileStream file = new FileStream(openFileDialog.FileName, FileMode.Open)) {
                    // A file that does not match Preset's XML shape makes Deserialize throw
                    // InvalidOperationException, which is not caught here.
                    loadingPreset = (Preset)reader.Deserialize(file);
                }
            }

            return loadingPreset;
        }
    }
}
