/*
 * Wraps a signal and a trigger and connects them by reflection. The constructor writes the signal
 * into the private _signal field that the trigger's base class declares, and Fire calls the
 * trigger's Fire method with one argument.
 */
using System.Reflection;

namespace Apocalypse.View.UI
{
    internal class SignalWrapper<TSignal, TTrigger, TParam> where TSignal : class where TTrigger : class
    {
        public SignalWrapper(TSignal signal, TTrigger trigger)
        {
            Signal = signal;
            Trigger = trigger;

            // The field is looked up on the direct base type only. If that type has no _signal
            // field, GetField returns null and SetValue throws.
            var baseType = Trigger.GetType().BaseType;
            var fieldInfo = baseType.GetField("_signal", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            fieldInfo.SetValue(Trigger, Signal);
        }

        public TSignal Signal { get; private set; }
        public TTrigger Trigger { get; private set; }

        public void Fire(TParam data)
        {
            // The runtime type is searched by name, so more than one Fire overload would make
            // GetMethod throw an ambiguity error.
            var type = Trigger.GetType();
            var fieldInfo = type.GetMethod("Fire", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // The data is boxed into a one-element argument array to match a Fire method that
            // takes one parameter.
            fieldInfo.Invoke(Trigger, new []{(object)data});
        }
    }
}
