using UnityEngine;

/// <summary>
/// Class for selected and rest pistol data.
/// </summary>
[System.Serializable]
public class PistolData
{
    /// <summary>
    /// Pistol id
    /// </summary>
    [SerializeField]
    private string id;

    /// <summary>
    /// Pistol damage
    /// </summary>
    [SerializeField]
    private int damage;

    /// <summary>
    /// Pistol reload
    /// </summary>
    [SerializeField]
    private int reload;

    /// <summary>
    /// Pistol shoots
    /// </summary>
    [SerializeField]
    private int shoots;

    /// <summary>
    /// Pistol id
    /// </summary>
    public string Id
    {
        get
        {
            return id;
        }
    }

    /// <summary>
    /// Pistol damage
    /// </summary>
    public int Damage
    {
        get
        {
            return damage;
        }
    }

    /// <summary>
    /// Pistol reload
    /// </summary>
    public int Reload
    {
        get
        {
            return reload;
        }
    }

    /// <summary>
    /// Pistol shoots count
    /// </summary>
    public int Shoots
    {
        get
        {
            return shoots;
        }
    }

    /// <summary>
    /// Get pistol icon
    /// </summary>
    public Sprite Icon
    {
        get
        {
            // Looks up the item by Id on every read. It returns null when no item matches.
            Tovar tovar = ConfigPanel.Singleton.TowarListLoad.Tovars.Find(t => t._ID == Id);
            return tovar != null ? tovar.spriteIcon : null;
        }
    }
}
