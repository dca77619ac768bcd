/*
 * A name and value string pair passed in lists to text generation; the parameterless constructor
 * leaves both null.
 */
using System;

namespace velralix
{
    public class fgTextVariables
    {
        public String Name;
        public String Value;

        public fgTextVariables()
        {
        }

        public fgTextVariables(String name, String value)
        {
            Name = name;
            Value = value;
        }
    }
}
