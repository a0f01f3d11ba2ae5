using UnityEngine;

public class Mybutton
{
    /// <summary>
    /// True when the ray from the main camera at the mouse position hits this button's collider.
    /// </summary>
    public static bool HitChecker(GameObject button)
    {
        RaycastHit hit;
        return Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.gameObject == button;
    }
}
