/*
 * Derives display text for enum values from [Description] through reflection and packs values into
 * ID/Name/Description records, which GetReadOnlyCollection builds for every value Enum.GetValues
 * returns.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Veltator.Prisanix.ClientV2
{
    public static class EnumHelpers
    {
        /// <summary>
        /// The value's [Description], or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // A combined flags value or undefined number gives a ToString with no matching field,
            // so field is null and that text is returned.
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        public static EnumKeyValue ToEnumKeyValue(this Enum value)
        {
            return new EnumKeyValue { ID = Convert.ToInt32(value), Name = value.ToString(), Description = value.GetDescription() };
        }

        public static ReadOnlyCollection<EnumKeyValue> GetReadOnlyCollection<TEnum>() where TEnum : Enum
        {
            return Enum.GetValues(typeof(TEnum)).Cast<Enum>().Select(x => x.ToEnumKeyValue()).ToList().AsReadOnly();
        }
    }
}
