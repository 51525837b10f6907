/*
 * Builds modal dialogs from a Resources prefab in three forms, confirm/cancel, OK only and close
 * only, hiding the buttons each form doesn't use and pausing the game with a time scale of zero. A
 * static count of open dialogs, shared with MessageDialog.Close, lets the time scale from before
 * the first dialog be saved once and restored only when the last one closes.
 */
using UnityEngine;

public class MessageDialogCreator : MonoBehaviour
{
    public static float originalTimeScale = 0;
    public static int openDialogs = 0;
   
    public static void ShowMessageDialog(string title, string message, string buttonConfirmationTrueText,
                                                string buttonConfirmationFalseText,
                                                MessageDialog.OnConfirmationTrue onConfirmationTrue,
                                                MessageDialog.OnConfirmationFalse onConfirmationFalse, object data)
    {
        MessageDialog panel = CreateMessageDialog();

        panel.textTitle.text = title;
        panel.textMessage.text = message;

        panel.textButtonConfirmationTrue.text = buttonConfirmationTrueText;
        panel.textButtonConfirmationFalse.text = buttonConfirmationFalseText;
        panel.data = data;

        // The callbacks are added with += onto a fresh panel's empty delegates, so a null argument
        // leaves that button without a callback.
        panel.onConfirmationTrue += onConfirmationTrue;
        panel.onConfirmationFalse += onConfirmationFalse;

        // The confirmation buttons are not set active here, so they appear as the prefab has them.
        panel.buttonClose.SetActive(false);
        panel.buttonOk.SetActive(false);

		Time.timeScale = 0;
    }

    public static void ShowMessageDialog(string title, string message, string buttonOkText,
                                                MessageDialog.OnClickOk onClickOk, object data)
    {
        MessageDialog panel = CreateMessageDialog();

        panel.textTitle.text = title;
        panel.textMessage.text = message;
        panel.buttonClose.SetActive(false);

        panel.textButtonOk.text = buttonOkText;
        panel.buttonOk.SetActive(true);
        panel.data = data;

        panel.onClickOk += onClickOk;

        panel.buttonConfirmationTrue.SetActive(false);
        panel.buttonConfirmationFalse.SetActive(false);

		Time.timeScale = 0;
    }

    public static void ShowMessageDialog(string title, string message,
                                            MessageDialog.OnClickClose onClickClose)
    {
        MessageDialog panel = CreateMessageDialog();

        panel.textTitle.text = title;
        panel.textMessage.text = message;
        panel.buttonClose.SetActive(true);
        panel.buttonOk.SetActive(false);

        panel.onClickClose += onClickClose;

        panel.buttonConfirmationTrue.SetActive(false);
        panel.buttonConfirmationFalse.SetActive(false);

		Time.timeScale = 0;
    }

    static MessageDialog CreateMessageDialog()
    {
        // The post-increment compares the old count: only the first dialog, when the count was 0,
        // records the time scale, so later dialogs don't save the paused value 0.
        if (openDialogs++ == 0)
            originalTimeScale = Time.timeScale;

        GameObject panel = (GameObject)Instantiate(Resources.Load("MessageDialog/CanvasMessageDialog"));
        return panel.GetComponent<MessageDialog>();
    }
}
