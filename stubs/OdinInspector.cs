// Stand-in for Odin Inspector (Sirenix.OdinInspector, Sirenix.Utilities): the editor attributes the scripts
// use (no behaviour outside the editor), MathUtilities.LinearStep and the string IsNullOrWhitespace extension.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute { public ShowIfAttribute(string condition, object optionalValue = null) { } }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute { public FoldoutGroupAttribute(string groupName, float order = 0) { } }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TabGroupAttribute : Attribute { public TabGroupAttribute(string group, string tab, bool useFixedHeight = false, float order = 0) { } }
    [AttributeUsage(AttributeTargets.All)]
    public class ListDrawerSettingsAttribute : Attribute { public bool ShowIndexLabels; public string ListElementLabelName; }
    [AttributeUsage(AttributeTargets.All)]
    public class ProgressBarAttribute : Attribute
    {
        public string ColorMember;
        public ProgressBarAttribute(double min, double max, float r = 0.15f, float g = 0.47f, float b = 0.74f) { }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrWhitespace(this string s) => string.IsNullOrWhiteSpace(s);
    }
}

namespace Sirenix.Utilities
{
    public static class MathUtilities
    {
        /// <summary>0 at or below from, 1 at or above to, linear between.</summary>
        public static float LinearStep(float from, float to, float value) => UnityEngine.Mathf.Clamp01((value - from) / (to - from));
    }
}
