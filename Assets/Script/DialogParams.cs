/*
 * Per-type key/value bag handed to a dialog through SetParam. Each value type has its own lazily
 * created dictionary, so the same key can hold a string and an int independently. Put methods
 * return this for chaining. Get methods return the given default when that type's dictionary was
 * never created or lacks the key.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogParams
{
	private Dictionary<string, object> externObject;
    private Dictionary<string, string> externString;
	private Dictionary<string, int> externInt;
	private Dictionary<string, float> externFloat;
	private Dictionary<string, bool> externBool;

	public DialogParams()
    {
    }	

	/// <summary>
	/// Dictionary.Add throws ArgumentException when the key is already present for this type, so
	/// each key can be put only once.
	/// </summary>
	public DialogParams putExtraString(string key, string value)
    {
		if(externString == null)
        {
			externString = new Dictionary<string, string>();
        }
		externString.Add(key, value);
		return this;
    }

	public DialogParams putExtraObject(string key, object value)
	{
		if(externObject == null)
		{
			externObject = new Dictionary<string, object>();
		}
		externObject.Add(key, value);
		return this;
	}

	public DialogParams putExtraFloat(string key, float value)
	{
		if(externFloat == null)
		{
			externFloat = new Dictionary<string, float>();
		}
		externFloat.Add(key, value);
		return this;
	}

	public DialogParams putExtraInt(string key, int value)
	{
		if(externInt == null)
		{
			externInt = new Dictionary<string, int>();
		}
		externInt.Add(key, value);
		return this;
	}
	
	public DialogParams putExtraBool(string key, bool value)
	{
		if(externBool == null)
		{
			externBool = new Dictionary<string, bool>();
		}
		externBool.Add(key, value);
		return this;
	}
	
	public string getExtraString(string key, string defValue = null)
	{
		if(externString == null || !externString.ContainsKey(key))
		{
			return defValue;
		}
		return externString[key];
	}

	/// <summary>
	/// An unset key returns defValue, e.g. 0, which cannot be told apart from a stored 0.
	/// </summary>
	public int getExtraInt(string key, int defValue = 0)
	{
		if(externInt == null || !externInt.ContainsKey(key))
		{
			return defValue;
		}
		return externInt[key];
	}

	public bool getExtraBool(string key, bool defValue = false)
	{
		if(externBool == null || !externBool.ContainsKey(key))
		{
			return defValue;
		}
		return externBool[key];
	}

	public float getExtraFloat(string key, float defValue = 0.0f)
	{
		if(externFloat == null || !externFloat.ContainsKey(key))
		{
			return defValue;
		}
		return externFloat[key];
	}

	public object getExtraObject(string key, object defValue = null)
	{
		if(externObject == null || !externObject.ContainsKey(key))
		{
			return defValue;
		}
		return externObject[key];
	}
}
