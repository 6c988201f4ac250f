/*
 * Resets stored progress and then enters the next scene. Start takes the ES2 settings from an
 * _00_EasySave component on the same object, zeroes five achievement flags and two name flags in
 * PlayerPrefs, sets the advertising value to 10, saves zero kill counts, the online flag and a
 * default name through ES2 with those settings, and loads scene A02.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AchievementInitializer : MonoBehaviour
{
    private ES2Settings settings;

    public AchievementInitializer()
    {
    }

    public virtual void Start()
    {
        settings = ((_00_EasySave) transform.GetComponent(typeof(_00_EasySave))).settings;
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("Achievement", "1"), 0);
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("Achievement", "2"), 0);
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("Achievement", "3"), 0);
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("Achievement", "4"), 0);
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("Achievement", "5"), 0);
        ES2.Save(0, "Protagonist.js?tag=Highestkill", settings);
        ES2.Save(0, "Protagonist.js?tag=Currentkill", settings);
        ES2.Save("true", "Online.js?tag=OnlineCheck", settings);
        PlayerPrefs.SetInt("Full-Advertising", 10);
        PlayerPrefs.SetInt("PlayerName2", 0);
        PlayerPrefs.SetInt("PlayerName", 0);
        ES2.Save("NoName", "Online.js?tag=PlayerName", settings);
        Application.LoadLevel("A02");
    }

    public virtual void Main()
    {
    }
}
