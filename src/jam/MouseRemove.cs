/*
 * Caps the frame rate and locks the cursor on Start. Toggle flips between a hidden, locked cursor
 * and a visible, free one, and Player calls it when pausing.
 */
using UnityEngine;

public class MouseRemove : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public static void Toggle()
    {

        if (Cursor.visible == false)
        {
            Debug.Log("Cursor on.");

            // Visible goes with unlocked and hidden goes with locked, so the pause menu can be
            // clicked.
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Debug.Log("Cursor off.");

            Cursor.lockState = CursorLockMode.Locked;
        }
        Cursor.visible = !Cursor.visible;
    }

}
