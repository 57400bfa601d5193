/*
 * Activates only the tab at the given index; an index out of range hides every tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabContent : MonoBehaviour 
{
    public GameObject[] TabContents;
    public void Select(int index)
    {
        for (int i = 0; i < TabContents.Length; i++)
        {
            TabContents[i].SetActive(i == index);
        }
    }
}
