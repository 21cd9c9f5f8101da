using System.Reflection;
using UnityEngine;
public static class ScriptableObjectExtensions
{
    /// <summary>
    /// Shallow copy of public instance fields only. Unity objects, lists and other references are
    /// shared with the original, not cloned.
    /// </summary>
    public static T CopyScriptableObject<T>(this T original) where T : ScriptableObject
    {
        T instance = ScriptableObject.CreateInstance<T>();

        // Loop through all fields and copy their values
        foreach (FieldInfo field in original.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // If the field is a subclass of UnityEngine.Object, then copy the reference
            if (field.FieldType.IsSubclassOf(typeof(Object)))
            {
                Object originalObject = field.GetValue(original) as Object;
                field.SetValue(instance, originalObject);
            }
            // Otherwise, just copy the value
            else
            {
                field.SetValue(instance, field.GetValue(original));
            }
        }

        return instance;
    }

}
