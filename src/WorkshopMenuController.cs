/*
 * Slides three UI panels (workshop menu, custom paint, decal) horizontally with iTween, one at a
 * time. A switch first hides the panel the caller passes, using the hide x for the current
 * menuType. When that tween completes, OnHidePanelFinish makes nextMenuType current and slides its
 * panel to its show x. During each tween frame, OnMovePanel picks the panel by menuType, so
 * menuType must name the panel that is actually moving. Example: choosing Custom Paint from the
 * workshop slides the workshop menu to x -100, then the paint panel to x 120, each over 0.25
 * seconds.
 */
using UnityEngine;

public class WorkshopMenuController : MonoBehaviour 
{
    public RectTransform rectTransformWorkshopMenu;
    public RectTransform rectTransformCustomPaint;
    public RectTransform rectTransformDecal;

    /// <summary>
    /// The panel currently shown or moving; nextMenuType names the panel to show once the running
    /// hide finishes.
    /// </summary>
    private MenuType menuType;
    private MenuType nextMenuType;

    /// <summary>
    /// Anchored x positions for each panel's shown and hidden states.
    /// </summary>
    private int positionShowWorkshopMenu = 55;
    private int positionHideWorkshopMenu = -100;
    private int positionShowCustomPaint = 120;
    private int positionHideCustomPaint = -160;
    private int positionShowDecal = 55;
    private int positionHideDecal = -100;

    private void Start () 
    {
        // Assumes the workshop menu is the panel on screen when the scene starts.
        menuType = MenuType.workshop;
    }
        
    public void OnButtonCustomPaintClicked()
    {
        nextMenuType = MenuType.customPaint;
        HidePanel(rectTransformWorkshopMenu);
    }

    public void OnButtonDecalClicked()
    {       
        nextMenuType = MenuType.decal;
        HidePanel(rectTransformWorkshopMenu);
    }

    public void OnButtonBackClicked()
    {
        // From the workshop menu neither case matches, so nothing slides, but HideOptions is still
        // broadcast.
        nextMenuType = MenuType.workshop;

        switch (menuType)
        {
            case MenuType.customPaint:
                HidePanel(rectTransformCustomPaint);
                break;
            case MenuType.decal:
                HidePanel(rectTransformDecal);
                break;
        }

        // Calls HideOptions on components of the parent and all its descendants.
        transform.parent.BroadcastMessage("HideOptions");
    }

    private void ShowPanel(RectTransform rectTransform)
    {
        menuType = nextMenuType;

        int value = 0;
        switch (menuType)
        {
            case MenuType.customPaint:
                value = positionShowCustomPaint;
                break;
            case MenuType.decal:
                value = positionShowDecal;
                break;
            case MenuType.workshop:
                value = positionShowWorkshopMenu;
                break;
        }

        // Stops running tweens so an earlier slide does not keep feeding OnMovePanel.
        iTween.Stop();
        Vector2 position = rectTransform.anchoredPosition;
        position.x = value;

        // Only x changes, so y stays put; each update passes the interpolated Vector2 to
        // OnMovePanel on this object.
        iTween.ValueTo(rectTransform.gameObject, iTween.Hash("from", rectTransform.anchoredPosition, 
            "to", position, "time", 0.25f, "onupdatetarget", gameObject, "onupdate", "OnMovePanel"));
    }

    private void HidePanel(RectTransform rectTransform)
    {
        int value = 0;
        // The hide x comes from the current menuType, not from the RectTransform passed in, so
        // callers must hide the panel that menuType names.
        switch (menuType)
        {
            case MenuType.customPaint:
                value = positionHideCustomPaint;
                break;
            case MenuType.decal:
                value = positionHideDecal;
                break;
            case MenuType.workshop:
                value = positionHideWorkshopMenu;
                break;
        }

        iTween.Stop();
        Vector2 position = rectTransform.anchoredPosition;
        position.x = value;

        iTween.ValueTo(rectTransform.gameObject, iTween.Hash("from", rectTransform.anchoredPosition, "to", 
            						position, "time", 0.25f, "onupdatetarget", gameObject, "onupdate", "OnMovePanel",
                                    "oncomplete", "OnHidePanelFinish", "oncompletetarget", gameObject));
    }

    public void OnHidePanelFinish()
    {
        menuType = nextMenuType;

        switch (menuType)
        {
            case MenuType.customPaint:
                ShowPanel(rectTransformCustomPaint);
                break;
            case MenuType.decal:
                ShowPanel(rectTransformDecal);
                break;
            case MenuType.workshop:
                ShowPanel(rectTransformWorkshopMenu);
                break;
        }
    }

    public void OnMovePanel(Vector2 position)
    {
        switch (menuType)
        {
            case MenuType.customPaint:
                rectTransformCustomPaint.anchoredPosition = position;
                break;
            case MenuType.decal:
                rectTransformDecal.anchoredPosition = position;
                break;
            case MenuType.workshop:
                rectTransformWorkshopMenu.anchoredPosition = position;
                break;
        }

    }
}
