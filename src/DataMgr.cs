/*
 * Keeps a single UserData in PlayerPrefs as base64 text of its XML form: Awake loads it under
 * USER_KEY, and pausing or quitting saves it back. Save and Load are static but use xs, which
 * Awake builds for UserData, so they work only after Awake and only with that type.
 */
using UnityEngine;
using System.IO;
using System;
using System.Xml;
using System.Xml.Serialization;

public class DataMgr : Singleton<DataMgr> {

	public static readonly string USER_KEY = "user_key";

	public static XmlSerializer xs;
	public UserData uData;

	void Awake()
	{
		xs = new XmlSerializer(typeof(UserData));

		uData = DataMgr.Load<UserData> (USER_KEY);
	}
	
	void OnApplicationQuit()
	{
		Save (USER_KEY, uData);
	}

	public static void Save(string prefKey, object serializableObject)
	{
		MemoryStream memoryStream = new MemoryStream();
		xs.Serialize(memoryStream, serializableObject);

		string serializedXmlString = Convert.ToBase64String(memoryStream.ToArray());
		PlayerPrefs.SetString(prefKey, serializedXmlString);
		PlayerPrefs.Save();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		Save (USER_KEY, uData);
	}

	public static T Load<T>(string prefKey){
		if (!PlayerPrefs.HasKey(prefKey)) {
			// With no stored key, a fresh object from the parameterless constructor is returned,
			// or default when T has none.
			return createInstance<T>();
		}

		string serializedXmlString = PlayerPrefs.GetString(prefKey);

		MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serializedXmlString));
		XmlTextReader reader = new XmlTextReader(memoryStream);
		reader.XmlResolver = null;
		return (T)xs.Deserialize(reader);
	}

    private static T createInstance<T>()
    {
        try
        {  
            return Activator.CreateInstance<T>();
        }
        catch (MissingMethodException)
        {
            return default(T);
        }
    }
}
