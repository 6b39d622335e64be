using UnityEngine;

/// <summary>
/// The weapon store's scroll panel. minButtonNumber is the weapon button nearest the panel's centre;
/// the panel snaps onto it, and when it changes the store selects that weapon.
/// </summary>
public class ScrollPanelManager : MonoBehaviour
{
    public static ScrollPanelManager instance;

    public GameObject[] buttons; // One per weapon, children of this panel
    public int minButtonNumber;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        int nearest = minButtonNumber;
        float minDistance = float.MaxValue;
        for (int i = 0; i < buttons.Length; i++)
        {
            float distance = Mathf.Abs(transform.localPosition.x + buttons[i].transform.localPosition.x);
            if (distance < minDistance)
            {
                minDistance = distance;
                nearest = i;
            }
        }
        SnapTo(nearest);

        if (nearest != minButtonNumber)
        {
            minButtonNumber = nearest;
            GLOBALS.isUpdatedInformation = false;
        }

        // DisplayCharacterInfo sets the flag again once the new weapon is shown.
        if (!GLOBALS.isUpdatedInformation)
        {
            DefaultWeaponStoreScreen.instance.Current_Selected_Weapon(minButtonNumber);
        }
    }

    /// <summary>Moves the panel by this many weapons, stopping at the ends.</summary>
    public void MoveBy(int weapons)
    {
        SnapTo(Mathf.Clamp(minButtonNumber + weapons, 0, buttons.Length - 1));
    }

    void SnapTo(int buttonNumber)
    {
        transform.localPosition = new Vector3(-buttons[buttonNumber].transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
    }
}
