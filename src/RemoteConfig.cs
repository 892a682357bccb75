/*
 * Plain data classes whose public get/set properties mirror keys of remote configuration data. The
 * initialisers give defaults wherever a value isn't assigned, such as an interstitial_interval of
 * 8 and a max_gameend_score of 500.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class Config
{   
    public bool game_event_showlogs { get; set; }
    
    public bool ad_show_after_topends { get; set; }
    public bool ui_displayname_cancel { get; set; }= true;
    public bool ui_displayname_showtoast { get; set; } = true;
    public string ui_displayname_toastmessage { get; set; } = "Update your Username in Settings";
    public Ad ad { get; set; } = new Ad();
}

public class Ad
{
    public bool show_interstitial { get; set; } = true;
    public bool show_banner { get; set; } = true;
    public int interstitial_interval { get; set; } = 8;
    public bool max_gameend_adshow { get; set; } = true;
    public int max_gameend_score { get; set; } = 500;
    public int max_gamend_interval { get; set; } = 2;
}

/// <summary>
/// The lists here and in Rewards have no initialiser, so they stay null until assigned.
/// </summary>
public class Messages
{
    public List<string> common { get; set; }
    public List<string> android { get; set; }
    public List<string> ios { get; set; }
}

public class Rewards
{
    public bool active { get; set; }
    public string message { get; set; }
    public Messages messages { get; set; }
    public List<string> lables { get; set; }
    public int refresh_interval { get; set; }
}

public class Strings
{
    public string share { get; set; }
    public string googleplay_url { get; set; }
    public string appstore_url { get; set; }
}
