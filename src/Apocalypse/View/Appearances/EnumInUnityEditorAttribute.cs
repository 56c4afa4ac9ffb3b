using System;

namespace Apocalypse.View.Appearances
{
    /// <summary>
    /// Shows an enum field in the inspector as a choice of its named values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumInUnityEditorAttribute : Attribute
    {
    }
}
