/*
 * Draws an immediate-mode dropdown: a label that acts as the button and, while the list is open, a
 * one-column selection grid over it. A press inside the button opens the list through the caller's
 * showList flag, and the next release returns true and closes it.
 */
using System;
using UnityEngine;

public class Popup
{
    public delegate void ListCallBack();

    /// <summary>
    /// Hashed once and passed to GetControlID so the control keeps the same ID across repaints.
    /// </summary>
    private static int popupListHash = "PopupList".GetHashCode();

    public static bool List(Rect position, ref bool showList, 
        ref int listEntry, GUIContent buttonContent, 
        object[] list, GUIStyle listStyle, ListCallBack callBack)
    {
        return List(position, ref showList, ref listEntry, 
            buttonContent, list, "button", "box", listStyle, callBack);
    }

    public static bool List(Rect position, ref bool showList, 
        ref int listEntry, GUIContent buttonContent, 
        object[] list, GUIStyle buttonStyle, 
        GUIStyle boxStyle, GUIStyle listStyle, ListCallBack callBack)
    {
        int controlID = GUIUtility.GetControlID(popupListHash, FocusType.Passive);
        bool done = false;

        switch (Event.current.GetTypeForControl(controlID))
        {
            case EventType.MouseDown:
                if (position.Contains(Event.current.mousePosition))
                {
                    GUIUtility.hotControl = controlID;
                    showList = true;
                }
                break;

            case EventType.MouseUp:
                if (showList)
                {
                    done = true;
                }
                break;
        }

        GUI.Label(position, buttonContent, buttonStyle);

        if (showList)
        {
            string[] stringList = new string[list.Length];

            for (int i = 0; i < list.Length; i++)
            {
                // Every list element must be a GUIContent, or this cast throws.
                GUIContent content = (GUIContent)list[i];
                stringList[i] = content.text;
            }

            // Each entry is 20 pixels tall and the list starts at the button's top, so three
            // entries need a 60-pixel rectangle.
            Rect listRect = new Rect(position.x, position.y, 
					position.width, list.Length * 20);
            GUI.Box(listRect, string.Empty, boxStyle);
            listEntry = GUI.SelectionGrid(listRect, listEntry, 
					stringList, 1, listStyle);
        }

        // Closing happens after the grid is drawn, so the grid still receives the release event
        // and can update listEntry first.
        if (done)
        {
            showList = false;
        }

        return done;
    }
}
