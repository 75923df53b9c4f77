// Stand-in for ReactiveUI.Fody (not served here): the [Reactive] attribute that the weaver looks for.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>
    /// Marks an auto-property whose setter the weaver makes raise its change through ReactiveUI.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
