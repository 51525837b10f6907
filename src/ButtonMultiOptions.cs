/*
 * Slides a row of option buttons out to spaced positions and back to one corner point with iTween
 * value tweens, and keeps a visible flag so one click handler can toggle the row. Each tween sends
 * its positions by name to an OnUpdate method on the button it animates. Opening first asks every
 * menu under the grandparent to hide, so only one row stays open.
 */
using UnityEngine;

public class ButtonMultiOptions : MonoBehaviour {

    public float animationTime;
    public float offset;
    /// <summary>
    /// Spacing between buttons: button i ends at x = offset + setp * i, so with offset 100 and setp
    /// 40, button 3 ends at x 220.
    /// </summary>
    public float setp;

    public RectTransform[] listOfRectTransform;

    private bool visible = false;

    public void RemoveIconLocked()
    {
        GameObject[] lockedIcons = GameObject.FindGameObjectsWithTag("IconLocked");

        // Locked icons are hidden only once the decals product is owned; otherwise they stay as
        // they are.
        if (InAppManager.OwnProduct(UnityInAppController.ProductList.unlockworkshopdecals.ToString()))
        {
            foreach (GameObject item in lockedIcons)
            {
                item.SetActive(false);
            }
        }

    }

    public void OnButtonShowCamerasClicked()
    {
        RemoveIconLocked();
        if (!visible)
            ShowOptions();
        else
          HideOptions();
    }

    public void ShowOptions()
    {
        // BroadcastMessage reaches this component too, but HideOptions does nothing here while
        // visible is still false.
        transform.parent.parent.BroadcastMessage("HideOptions");
        for (int i = 0; i < listOfRectTransform.Length; i++)
        {
            RectTransform rect = listOfRectTransform[i];

            Vector2 to = new Vector2(offset + setp * i, rect.anchoredPosition.y);

            // Stopping the running tween first keeps an opening and a closing tween from fighting
            // over the same button.
            iTween.Stop(rect.gameObject);

            iTween.ValueTo(rect.gameObject,
                           iTween.Hash("from", rect.anchoredPosition,
                                       "to", to,
                                       "time", animationTime,
                                       "onupdatetarget", rect.gameObject,
                                       "onupdate", "OnUpdate"));
        }
        visible = true;
    }

    public void HideOptions()
    {
        if (visible)
        {
            for (int i = 0; i < listOfRectTransform.Length; i++)
            {
                RectTransform rect = listOfRectTransform[i];
                // All buttons collapse to the same fixed point, whatever their open positions.
                Vector2 to = new Vector2(50, -50);
                iTween.Stop(rect.gameObject);

                iTween.ValueTo(rect.gameObject,
                               iTween.Hash("from", rect.anchoredPosition,
                                           "to", to,
                                           "time", animationTime,
                                           "onupdatetarget", rect.gameObject,
                                           "onupdate", "OnUpdate"));

            }
            visible = false;
        }
    }
}
