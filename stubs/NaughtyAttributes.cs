// Stand-in for the NaughtyAttributes inspector package: its attributes, which change nothing at
// run time.
using System;

namespace NaughtyAttributes
{
    public class ButtonAttribute : Attribute
    {
    }

    public class FoldoutAttribute : Attribute
    {
        public FoldoutAttribute(string name)
        {
        }
    }

    public class DropdownAttribute : Attribute
    {
        public DropdownAttribute(string valuesName)
        {
        }
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float minValue, float maxValue)
        {
        }
    }
}
