/*
 * A single modal dialog: each button handler runs its optional callback, passing the stored data
 * for the true and OK buttons, then closes. Closing lowers the creator's shared open-dialog count
 * and restores the saved time scale only when the last dialog closes, then destroys the object
 * after 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour
{
    public delegate void OnConfirmationTrue(object data);
    public delegate void OnConfirmationFalse();
    public delegate void OnClickOk(object data);
    public delegate void OnClickClose();

    public GameObject buttonConfirmationTrue;
    public GameObject buttonConfirmationFalse;
    public GameObject buttonClose;
    public GameObject buttonOk;

    public Text textButtonConfirmationTrue;
    public Text textButtonConfirmationFalse;
    public Text textButtonOk;

    public Text textTitle;
    public Text textMessage;

    public object data;

    public OnConfirmationTrue onConfirmationTrue;
    public OnConfirmationFalse onConfirmationFalse;
    public OnClickOk onClickOk;
    public OnClickClose onClickClose;

    public void OnButtonCloseClicked()
    {
        if (onClickClose != null)
            onClickClose();
        Close();
    }

    public void OnButtonOkClicked()
    {
        if (onClickOk != null)
            onClickOk(data);
        Close();
    }

    public void OnButtonConfirmationTrue()
    {
        if (onConfirmationTrue != null)
            onConfirmationTrue(data);
        Close();
    }

    public void OnButtonConfirmationFalse()
    {
        if (onConfirmationFalse != null)
            onConfirmationFalse();
        Close();
    }

    /// <summary>
    /// Guards Close so repeated clicks before destruction don't lower the count twice.
    /// </summary>
    bool closed;

    void Close()
    {
        if (closed)
            return;
        closed = true;
		// The decrement comes first: with two dialogs open, the first close leaves 1 and the game
		// stays paused.
		if (--MessageDialogCreator.openDialogs == 0)
			Time.timeScale = MessageDialogCreator.originalTimeScale;
        Destroy(this.gameObject, 0.1f);
    }
}
