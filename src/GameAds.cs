/*
 * Serializable data shapes: Config holds an id, key name and int and string values, and
 * ReferencesPromote holds a bundle id, image and numeric fields. Each is wrapped in an array
 * field. GameAds has no members.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

[System.Serializable]
public class Config
{
    public int id;
    public int int_value;
    public string key_name;
    public string string_value;
}

[System.Serializable]
public class SettingAPI
{
    public Config[] config;
}
[System.Serializable]
public class ReferencesPromote
{
    public int id;
    public string bundle_id;
    public string image;
    public int type;
    public int reward;
    public int status;
}

[System.Serializable]
public class SettingPromote
{
    public ReferencesPromote[] config;
}

public class GameAds : MonoBehaviour
{
    
}
