/*
 * Serializes an object to JSON through SimpleJson, either into a string or into a UTF-8 file,
 * logging any exception and returning false rather than throwing.
 */
using System.IO;
using System.Text;

namespace jaltavex
{
	public static class SimpleJsonWriter
	{
		public static bool WriteToFile( object json, string file_name )
		{
			try
			{
				string str;
				if (WriteToString(json, out str))
				{
					// Missing parent folders are created first; CreateDirectory does nothing when
					// they already exist.
					Directory.CreateDirectory( Path.GetDirectoryName( file_name ) );
					File.WriteAllText( file_name, str, Encoding.UTF8 );
					return true;
				}
				
				return false;
			}
			catch (System.Exception e)
			{
				TalvoZa.Log.Error(e.Message);
			}

			return false;
		}

		public static bool WriteToString( object json, out string str )
		{
			// str stays null if serialization throws.
			str = null;
			
			try
			{
				str = SimpleJson.SimpleJson.SerializeObject(json);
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
