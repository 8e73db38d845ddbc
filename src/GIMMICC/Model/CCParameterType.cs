/*
 * Pairs a MIDI controller number with a label; given only a number, e.g. 7, the label becomes
 * "CC#7".
 */
using System;

namespace GIMMICC.Model
{
    public class CCParameterType
    {
        public int CC { get; set; }
        public String Name { get; set; }

        public CCParameterType(int cc, String name) {
            CC = cc;
            Name = name;
        }

        public CCParameterType(int cc) {
            CC = cc;
            Name = "CC#" + cc;
        }

        public CCParameterType() { }
    }
}
