/*
 * Loads an XML table from Resources into records. The file holds one root element with one child
 * per record, e.g. <root><item id="1" name="a"/></root>. Each attribute is set on the record's
 * public field or settable property of the same name, converted to its type (int, float, bool,
 * string, an enum by name or number); other attributes are skipped and absent ones keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Returns the records in file order; a missing file gives an empty list, never null.
    /// </summary>
    public static List<T> LoadXML<T>(string path) where T : new()
    {
        List<T> list = new List<T>();
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            return list;
        }

        XDocument doc = XDocument.Parse(asset.text);
        foreach (XElement element in doc.Root.Elements())
        {
            object item = new T();
            foreach (XAttribute attribute in element.Attributes())
            {
                SetMember(item, attribute.Name.LocalName, attribute.Value);
            }
            list.Add((T)item);
        }
        return list;
    }

    private static void SetMember(object target, string name, string text)
    {
        Type type = target.GetType();
        FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            field.SetValue(target, ConvertValue(text, field.FieldType));
            return;
        }

        PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        if (property != null && property.CanWrite)
        {
            property.SetValue(target, ConvertValue(text, property.PropertyType));
        }
    }

    private static object ConvertValue(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(int))
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(text);
        }
        return Enum.Parse(type, text);
    }
}
