/*
 * Maps enum values to display strings, taken from DescriptionAttribute or else the field name, and
 * back again. Each method starts from DistinctFields, which lists the first-declared field of each
 * value. So the lists, lookups and indexes agree: the index GetIndexOfType returns is the same
 * value's position in ToDescriptionList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Enum values by their [Description]. An enum value with aliases is listed once, under the
    /// first name declared for it.
    /// </summary>
    public static class EnumHelper
    {
        static List<FieldInfo> DistinctFields(Type type)
        {
            // Declaration order, so that the first name of a value is the one kept.
            List<FieldInfo> fields = new List<FieldInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Static));
            fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            List<FieldInfo> result = new List<FieldInfo>();
            List<object> seen = new List<object>();
            foreach (FieldInfo field in fields)
            {
                // Only static fields are read, so the enum's instance field value__ is left out.
                // Contains compares the boxed values with Equals, so for A = 1, B = 1 only A is
                // kept.
                object value = field.GetValue(null);
                if (seen.Contains(value))
                    continue;
                seen.Add(value);
                result.Add(field);
            }
            return result;
        }

        static string Describe(FieldInfo field)
        {
            DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            // A field without [Description] is described by its name.
            return attr != null ? attr.Description : field.Name;
        }

        public static string GetDescription(object value)
        {
            // A value with no field of its own, such as combined flags or a cast number, falls
            // through to ToString. A null value throws at GetType.
            foreach (FieldInfo field in DistinctFields(value.GetType()))
                if (field.GetValue(null).Equals(value))
                    return Describe(field);
            return value.ToString();
        }

        public static object ParseDescription(Type type, string description)
        {
            // Descriptions must match exactly, case included. If none does, Enum.Parse reads the
            // text as a name or number and throws if it is neither, though an alias name dropped
            // by DistinctFields still parses there.
            foreach (FieldInfo field in DistinctFields(type))
                if (Describe(field) == description)
                    return field.GetValue(null);
            return Enum.Parse(type, description);
        }

        public static List<string> ToDescriptionList(Type type)
        {
            List<string> result = new List<string>();
            foreach (FieldInfo field in DistinctFields(type))
                result.Add(Describe(field));
            return result;
        }

        public static int GetIndexOfType(Type type, object value)
        {
            List<FieldInfo> fields = DistinctFields(type);
            for (int i = 0; i < fields.Count; i++)
                if (fields[i].GetValue(null).Equals(value))
                    return i;
            // Also -1 for a value of another type, since boxed enum Equals compares the types too.
            return -1;
        }
    }
}
