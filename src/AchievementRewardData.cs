/*
 * Keeps a map of string keys to bool flags and moves it to and from JSON with Unity's JsonUtility
 * by way of a SerializationDictionary wrapper. CreateFromJson parses JSON into that wrapper and
 * builds RewardMap from it. Serialize writes the wrapper back, or returns null when the wrapper is
 * null.
 */
using System.Collections.Generic;

public class AchievementRewardData
{
    [UnityEngine.SerializeField]
    private SerializationDictionary<string, bool> _serializeMap;
    public AchievementRewardData()
    {
        RewardMap = new Dictionary<string, bool>();
        _serializeMap = new SerializationDictionary<string, bool>(RewardMap);
    }
    public AchievementRewardData(SerializationDictionary<string, bool> data)
    {
        _serializeMap = data;
        RewardMap = _serializeMap.ToDictionary();
    }

    public Dictionary<string, bool> RewardMap { get; protected set; }
    public string Serialize()
    {
        if (_serializeMap == null)
        {
            return null;
        }
        return UnityEngine.JsonUtility.ToJson(_serializeMap);
    }

    public static AchievementRewardData CreateFromJson(string json)
    {
        var data = UnityEngine.JsonUtility.FromJson<SerializationDictionary<string, bool>>(json);
        return new AchievementRewardData(data);
    }
}
