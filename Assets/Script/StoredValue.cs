/*
 * Typed handle to one CPlayerPrefs key, with a default used when nothing is stored. Only int,
 * float and double are written. ChangeValue adds a delta to the stored value and then raises
 * onValueChanged, while SetValue writes without raising it.
 */
using System;
using UnityEngine;

public class  StoredValue<T>
{
    public Action onValueChanged;

    public string key;

    public T defaultValue;

    public StoredValue(string key, T defaultValue)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    /// <summary>
    /// For example, a StoredValue&lt;int&gt; holding 10 that receives delta 5 stores 15; with
    /// nothing stored, the default is the starting point. For any other T nothing is written, but
    /// onValueChanged still fires.
    /// </summary>
    public void ChangeValue(T delta)
    {
        if (typeof(T) == typeof(int))
        {
            int value = CPlayerPrefs.GetInt(key, Convert.ToInt32(defaultValue));
            CPlayerPrefs.SetInt(key, value + Convert.ToInt32(delta));
        }
        else if (typeof(T) == typeof(float))
        {
            float value = CPlayerPrefs.GetFloat(key, Convert.ToSingle(defaultValue));
            CPlayerPrefs.SetFloat(key, value + Convert.ToSingle(delta));
        }
        else if (typeof(T) == typeof(double))
        {
            double value = CPlayerPrefs.GetDouble(key, Convert.ToDouble(defaultValue));
            CPlayerPrefs.SetDouble(key, value + Convert.ToDouble(delta));
        }

        if (onValueChanged != null)
        {
            onValueChanged();
        }
    }

    /// <summary>
    /// Listeners on onValueChanged are not notified by this method.
    /// </summary>
    public void SetValue(T value)
    {
        if (typeof(T) == typeof(int))
        {
            CPlayerPrefs.SetInt(key, Convert.ToInt32(value));
        }
        else if (typeof(T) == typeof(float))
        {
            CPlayerPrefs.SetFloat(key, Convert.ToSingle(value));
        }
        else if (typeof(T) == typeof(double))
        {
            CPlayerPrefs.SetDouble(key, Convert.ToDouble(value));
        }
    }

    /// <summary>
    /// Any T other than int or float is read through the double branch and converted to T with
    /// Convert.ChangeType.
    /// </summary>
    public T GetValue()
    {
        if (typeof(T) == typeof(int))
        {
            int value = CPlayerPrefs.GetInt(key, Convert.ToInt32(defaultValue));
            return (T)Convert.ChangeType(value, typeof(T));
        }
        else if (typeof(T) == typeof(float))
        {
            float value = CPlayerPrefs.GetFloat(key, Convert.ToSingle(defaultValue));
            return (T)Convert.ChangeType(value, typeof(T));
        }
        else
        {
            double value = CPlayerPrefs.GetDouble(key, Convert.ToDouble(defaultValue));
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
