// Stand-in for CloneExtensions' CloneFactory.GetClone: a deep copy of the public fields and
// settable public properties, list items and arrays included, each object copied once. As the
// library builds its copier for T, the copy of a derived object is a T holding T's members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace CloneExtensions
{
    public static class CloneFactory
    {
        public static T GetClone<T>(this T source)
        {
            var type = typeof(T).IsClass && !typeof(T).IsAbstract && typeof(T) != typeof(object) ? typeof(T) : null;
            return (T)Clone(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), type);
        }

        private static object Clone(object source, Dictionary<object, object> copies, Type declared = null)
        {
            if (source == null || source is string || source is Delegate || source.GetType().IsValueType)
                return source;
            if (copies.TryGetValue(source, out var copy))
                return copy;

            var type = declared ?? source.GetType();
            if (source is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                copies[source] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                    arrayCopy.SetValue(Clone(array.GetValue(i), copies), i);
                return arrayCopy;
            }

            copy = Activator.CreateInstance(type);
            copies[source] = copy;
            if (source is IList list)
            {
                foreach (var item in list)
                    ((IList)copy).Add(Clone(item, copies));
            }
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsInitOnly)
                    field.SetValue(copy, Clone(field.GetValue(source), copies));
            }
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                    property.SetValue(copy, Clone(property.GetValue(source), copies));
            }
            return copy;
        }
    }
}
