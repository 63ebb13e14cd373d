/*
 * Deserializes JSON from a file or a string into a reference-type object through SimpleJson,
 * logging any exception and returning false rather than throwing.
 */
using System.IO;

namespace jaltavex
{
	public static class SimpleJsonReader
	{
		public static bool ReadFromFile<T>(ref T data, string file_name) where T : class
		{
			try
			{
				if (!string.IsNullOrEmpty(file_name))
				{
					string str = null;
					
					// A missing file leaves str null, so ReadFromString returns false and data is
					// left as it was.
					if (File.Exists(file_name))
					{
						str = File.ReadAllText(file_name);
					}
					
					return ReadFromString<T>(ref data, str);
				}
			}
			catch (System.Exception e)
			{
				TalvoZa.Log.Error(e.Message);
			}

			return false;
		}

		public static bool ReadFromString<T>(ref T data, string str) where T : class
		{
			try
			{
				// On false, data is not assigned.
				if (string.IsNullOrEmpty(str))
				{
					return false;
				}

				data = SimpleJson.SimpleJson.DeserializeObject<T>(str);
				return true;
			}
			catch (System.Exception e)
			{
				TalvoZa.Log.Error(e.Message);
			}

			return false;
		}
	}
}
