/*
 * Keeps one DataManager alive across scenes and stores game progress (Data) and settings as
 * pretty-printed JSON files in Application.persistentDataPath. A load replaces the in-memory
 * object only when its file exists and reports whether it did, and a save overwrites the whole
 * file.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Serializable so JsonUtility writes its public fields: map_index is the saved scene index and
/// ending marks a finished game.
/// </summary>
[System.Serializable]
public class Data
{
    public int map_index;
    public bool ending;
}


public class DataManager : MonoBehaviour
{
    string GameDataFileName = "GameData.json";
    string SettingsFileName = "SettingsData.json";
     static GameObject container;
    public Data data = new Data();
    public Settings settingsData = new Settings();
    private static DataManager instance;

    /// <summary>
    /// Created on first access as a new GameObject with this component, marked DontDestroyOnLoad so
    /// it survives scene changes; Unity's bool check also treats a destroyed instance as missing
    /// and builds a new one.
    /// </summary>
    public static DataManager Instance
    {
        get
        {

            if (!instance)
            {

                container = new GameObject();
                container.name = "DataManager";
                instance = container.AddComponent(typeof(DataManager)) as DataManager;
                DontDestroyOnLoad(container);

            }
            return instance;
        }

    }
    public bool LoadGameData()
    {
        string filePath = Application.persistentDataPath + "/" + GameDataFileName;
        Debug.Log(filePath);
        if (File.Exists(filePath))
        {
            string FromJsonData = File.ReadAllText(filePath);
            data = JsonUtility.FromJson<Data>(FromJsonData);
        }
        // If the file is missing, data keeps its current values and the method returns false.
        return File.Exists(filePath);
    }
    public void SaveGameData()
    {
        // The current scene index is copied in before serializing, so the file records the scene
        // the player is in at save time.
        data.map_index = ManagerClass.Instance.currentGameInfo.current_m_scenes_index;
        string ToJsonData = JsonUtility.ToJson(data, true);
       
        string filePath = Application.persistentDataPath + "/" +  GameDataFileName;
        File.WriteAllText(filePath, ToJsonData);
    }
    public void SaveEndGameData()
    {
        // Finishing the game resets the saved scene to 0, sets ending and overwrites the progress
        // file.
        data.map_index = 0;
        data.ending = true;
        
        string ToJsonData = JsonUtility.ToJson(data, true);
   
        string filePath = Application.persistentDataPath + "/" + GameDataFileName;
        File.WriteAllText(filePath, ToJsonData);
    }

 
    public bool LoadSettings()
    {
        string filePath = Application.persistentDataPath + "/" +  SettingsFileName;
        Debug.Log(filePath);
        if (File.Exists(filePath))
        {
            string FromJsonData = File.ReadAllText(filePath);
            settingsData = JsonUtility.FromJson<Settings>(FromJsonData);
        }
        return File.Exists(filePath);
    }
    public void SaveSettings()
    {
     
        string ToJsonData = JsonUtility.ToJson(settingsData, true);
        string filePath = Application.persistentDataPath + "/" + SettingsFileName;
        File.WriteAllText(filePath, ToJsonData);
    }


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
