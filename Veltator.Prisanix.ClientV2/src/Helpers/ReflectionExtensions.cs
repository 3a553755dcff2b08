/*
 * Walks a type and its base types looking for the non-public field that stores an event. At each
 * level it first tries a field named exactly like the event whose type is a delegate. It then
 * tries a field named EVENT_ plus the upper-cased event name, of any type. It stops at the first
 * hit and returns null once the hierarchy is exhausted.
 */
using System;
using System.Reflection;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    // Find backing field for an event
    public static class ReflectionExtensions
    {
        public static FieldInfo GetEventField(this Type type, string eventName)
        {
            FieldInfo field = null;
            while (type != null)
            {
                /*search the event in current type*/
                field = type.GetField(eventName, BindingFlags.Static
                                               | BindingFlags.NonPublic
                                               | BindingFlags.Instance);
                // A same-named field that isn't a delegate is passed over here.
                if (field != null && (field.FieldType == typeof(MulticastDelegate)
                                   || field.FieldType.IsSubclassOf(typeof(MulticastDelegate)))
                    )
                {
                    break;
                }
                /*Alternatively try to find a "EVENT_" + constant*/
                field = type.GetField("EVENT_" + eventName.ToUpper(), BindingFlags.Static
                                                                    | BindingFlags.NonPublic
                                                                    | BindingFlags.Instance);
                if (field != null)
                {
                    break;
                }

                // Climbing manually is needed because GetField doesn't return private fields
                // declared in base classes.
                type = type.BaseType;
            }
            return field;
        }
    }
}
