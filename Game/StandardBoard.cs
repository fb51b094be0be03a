/*
 * Reads and writes the system clipboard through Unity's static GUIUtility.systemCopyBuffer
 * property, which it reaches by reflection.
 */
using System;
using System.Reflection;

/// <summary>
/// class StandardBoard
/// using System.Reflection to acess internal member 'GUIUtility.systemCopyBuffer'
/// </summary>
internal class StandardBoard : IBoard
{
    static PropertyInfo m_systemCopyBufferProperty = null;

    /// <summary>
    /// The lookup is cached in a static field; it tries a public static property, then a non-public
    /// one, and throws if neither exists, so every SetText or GetText call then fails the same way.
    /// </summary>
    static PropertyInfo GetSystemCopyBufferProperty()
    {
        if (m_systemCopyBufferProperty == null)
        {
            Type t = typeof(UnityEngine.GUIUtility);
            m_systemCopyBufferProperty = t.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.Public);

            if (m_systemCopyBufferProperty == null)
            {
                m_systemCopyBufferProperty = t.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
            }

            if (m_systemCopyBufferProperty == null)
            {
                throw new System.Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
            }
        }
        return m_systemCopyBufferProperty;
    }

    public void SetText(string str)
    {
        var pInfo = GetSystemCopyBufferProperty();
        // The target is null because the property is static; the second null is the index
        // argument.
        pInfo.SetValue(null, str, null);
    }
    /// <summary>
    /// <see cref="InputBoard.GetText"/>
    /// </summary>
    /// <returns> <see cref="InputBoard.GetText"/> </returns>
    public string GetText()
    {
        var pInfo = GetSystemCopyBufferProperty();
        string result = (string)pInfo.GetValue(null, null);

        return result;
    }
}
