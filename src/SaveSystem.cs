/*
 * Writes any non-null object as LitJson JSON to the PlayerPrefs key "Save", overwriting the
 * previous save. LoadFile returns that string, or an empty string if nothing was saved.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class SaveSystem
{
	public static SaveSystem instance = new SaveSystem();
	
	public SaveSystem()
	{
	}
		
	public void SaveFile(object _obj )
	{
		if(_obj == null )
		{
			return;
		}
		
		string str = "";
		str = JsonMapper.ToJson( _obj );
		PlayerPrefs.SetString("Save",str);
	}
	
	public string LoadFile()
	{
		string result = string.Empty;
		result = PlayerPrefs.GetString("Save",string.Empty);
		
		return result;
	}
	
}
