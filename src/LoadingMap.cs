/*
 * Shows the selected map's preview image, indexed from 1, at the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMap : MonoBehaviour
{
    public Sprite[] MapPreviousImages;
    public Image MapPrevious;

    // Use this for initialization
    void Start()
    {
        int index = GameController.Instance.SelectedMapIndex;
        MapPrevious.sprite = MapPreviousImages[index - 1];
        MapPrevious.SetNativeSize();
    }
}
