/*
 * Keeps one text save file, save.txt, under Application.persistentDataPath/Saves. Call Init before
 * Save, because File.WriteAllText does not create the folder. Save overwrites the whole file, and
 * LoadData returns null when no save exists.
 */
using System.IO;
using UnityEngine;

public static class SaveSystem
{
	private static readonly string SAVE_FOLDER = Application.persistentDataPath + "/Saves/";

	public static void Init()
	{
		if (!Directory.Exists(SAVE_FOLDER))
		{
			Directory.CreateDirectory(SAVE_FOLDER);
		}
	}

	public static void Save(string data)
	{
		File.WriteAllText(SAVE_FOLDER + "save.txt", data);
	}

	public static string LoadData()
	{
		if (File.Exists(SAVE_FOLDER + "save.txt"))
		{
			string saveString = File.ReadAllText(SAVE_FOLDER + "save.txt");
			return saveString;
		}

		return null;
	}
}
