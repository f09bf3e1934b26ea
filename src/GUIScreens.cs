/*
 * Declares the interface's screen states as a nested enum; Start and Update are empty.
 */
using UnityEngine;

public class GUIScreens : MonoBehaviour
{
    /// <summary>
    /// Values take the default numbering, from Logo at 0 to Buy_full_version at 17.
    /// </summary>
    public enum screen
    {
        Logo,
        Menu,
        Level_selection,
        Ingame,
        Paused,
        Confirm_restart,
        Confirm_menu,
        Confirm_quit,
        Credits,
        Loading,
        Completed,
        Failed,
        Tip,
        Confirm_atomic,
        Cinematic,
        Stars,
        Debug_screen,
        Buy_full_version,
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
