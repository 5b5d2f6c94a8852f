// Stand-in for the MarkupAttributes inspector package: its grouping attributes, which change
// nothing at run time.
using System;

namespace MarkupAttributes
{
    public class TabScopeAttribute : Attribute
    {
        public TabScopeAttribute(string path, string tabs, bool box = false)
        {
        }
    }

    public class TabAttribute : Attribute
    {
        public TabAttribute(string path)
        {
        }
    }

    public class HorizontalGroupAttribute : Attribute
    {
        public HorizontalGroupAttribute(string path, float labelWidth)
        {
        }
    }

    public class ToggleGroupAttribute : Attribute
    {
        public ToggleGroupAttribute(string path, bool box = false)
        {
        }
    }

    public class EndGroupAttribute : Attribute
    {
    }
}
