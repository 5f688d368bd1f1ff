/*
 * Credits screen whose Back option asks the menu manager to show the main menu in place of this
 * object.
 */
using UnityEngine;

public class ZZCreditsMenu : ZZMenu
{
    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    public void OnClick(string optionName)
    {
        switch (optionName)
        {
            case "Back":
                menuManager.Show(menuManager.mainMenu, gameObject);
                break;
        }
    }
}
