/*
 * Holds the serializable data for scripted events. A CMD is one script step: a numeric command
 * code, the IF, WAIT and DO flags, and parameters kept in typed lists. Ships, loot, tovar items
 * and sub-events are persisted only as id strings. The matching object lists beside them are not
 * serialized. Two save slots are stored as plain ints, where -1 means none, and are wrapped in
 * int_z on first read. A NewEvent groups an id, a name, flags and its ordered list of CMD steps.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CMD
{
    public int cmd;
    public bool IF;
    public bool WAIT;
    public bool DO;
    public List<string> param_str = new List<string>();
    public List<float> param_flo = new List<float>();
    public List<Vector3> param_vec3 = new List<Vector3>();
    public List<bool> param_bool = new List<bool>();
    /// <summary>
    /// Runtime cache only; it is rebuilt from param_int_save_s when first read after loading.
    /// </summary>
    [System.NonSerialized]
    int_z _param_int_save;
    [System.NonSerialized]
    int_z _param_journ_save;

    public List<int> param_int = new List<int>();
    public List<int> param_int_extra1 = new List<int>();

    /// <summary>
    /// A value of -1 means no save slot, so the matching property returns null.
    /// </summary>
    public int param_int_save_s = -1;
    public int param_journ_save_s = -1;
    public string param_strLOC;

    /// <summary>
    /// The id list is the persisted form, and the object list below is not serialized; nothing in
    /// this class keeps the two in step.
    /// </summary>
    public List<string> param_ship_ids = new List<string>();
    [System.NonSerialized]
    List<ShipParams> _param_ship = new List<ShipParams>();

    public List<string> param_loot_ids = new List<string>();
    [System.NonSerialized]
    List<Loot> _param_loot = new List<Loot>();

    public List<string> param_tovar_ids = new List<string>();
    [System.NonSerialized]
    List<Tovar> _param_tovar = new List<Tovar>();

    public List<string> param_event_ids = new List<string>();
    [System.NonSerialized]
    List<NewEvent> _param_event = new List<NewEvent>();

    public int_z param_int_save
    {
        get
        {
            // The -1 check runs before the cache is read, so a value assigned through the setter
            // is not returned while param_int_save_s stays -1. For example, with param_int_save_s
            // = 5, the first get builds int_z(5) and later gets return that same instance.
            if (param_int_save_s == -1)
                return null;

            if (_param_int_save == null)
            {
                _param_int_save = new int_z(param_int_save_s);
            }
            return _param_int_save;
        }
        set
        {
            _param_int_save = value;
        }
    }

    public int_z param_journ_save
    {
        get
        {
            // Same rule as param_int_save, keyed on param_journ_save_s.
            if (param_journ_save_s == -1)
                return null;

            if (_param_journ_save == null)
            {
                _param_journ_save = new int_z(param_journ_save_s);
            }
            return _param_journ_save;
        }
        set
        {
            _param_journ_save = value;
        }
    }

    public List<ShipParams> param_ship
    {
        get
        {
            return _param_ship;
        }
        set
        {
            _param_ship = value;
        }
    }

    public List<Loot> param_loot
    {
        get
        {
            return _param_loot;
        }
        set
        {
            _param_loot = value;
        }
    }

    public List<Tovar> param_tovar
    {
        get
        {
            return _param_tovar;
        }
        set
        {
            _param_tovar = value;
        }
    }

    public List<NewEvent> param_event
    {
        get
        {
            return _param_event;
        }
        set
        {
            _param_event = value;
        }
    }

    public bool PassThisIF { get; set; }
    public GameObject visualComponent { get; set; }
    public GameObject microLocation { get; set; }

    public CommandTypes CmdAsEnum
    {
        get
        {
            // Converted from the raw cmd int on every read; nothing is cached.
            return cmd.ToEnum<CommandTypes>();
        }
    }
}

[System.Serializable]
public class NewEvent
{
    public bool Answer_FORVARD { get; set; }
    public bool Answer_BACK { get; set; }
    public string ID;
    public string NAME;
    public bool IS_LEGEND;
    public bool HAVE_QWEST;
    public int_z ENABLE = new int_z();
    /// <summary>
    /// Starts at -1, the value the save-slot fields in CMD also use for none.
    /// </summary>
    public int SaveIndex = -1;
    public int_z DaysTo_Block { get; set; }
    public int_z DaysTo_Unblock { get; set; }
    public List<CMD> SCR = new List<CMD>();
    public bool NewQwestInJournal { get; set; }

    public int_z EXE
    {
        set; get;
    }

    public int debug_EXE
    {
        get; set;
    }

    public int SET_EXE
    {
        set; get;
    }

    public GameObject loadedLocation { get; set; }

    public bool ShowOnMap { get; set; }

    public NewEvent()
    {
        // Only SET_EXE and ShowOnMap get explicit starting values here; the other properties keep
        // their type defaults.
        SET_EXE = -1;
        ShowOnMap = true;
    }
}
