/*
 * Runs the same modal box flow as MessageBox, but the message label sits inside a scroll view, and
 * boxes are tracked in this class's own static list, depth counter and Escape frame, apart from
 * MessageBox's. Show, Show2 and Show3 load the prefab for the type under Root.Object, give it the
 * next panel depth, fill the label, store the callbacks and wire the buttons or countdown. Show
 * hides the prefab's first child, Show2 and Show3 make it visible, and Show3 also sets the title.
 * Answers go through OnOk or OnCancel, which call the stored action and then Close, which destroys
 * the object and removes it from the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class MessageBoxOK : MonoBehaviour
{
    public enum Types
    {
        Ok,
        OkCancel,
        Timer,
    }  // enum Types

    GameObject objCurMessage;
    UILabel ulMessage;

    /// <summary>
    /// Assigned in the prefab; only Show3 writes to it, and that write throws if it was left
    /// unassigned.
    /// </summary>
    public UILabel ulTitle;


    public UILabel ulButtonLabel0;
    public UILabel ulButtonLabel1;

    Action aMessage_Ok;
    Action aMessage_Cancel;
    Action aMessage_Extra0;
    Action aMessage_Extra1;

    float fCloseTime;
    Types emMessageType;

    /// <summary>
    /// Assigned in the prefab; Start sets its value to 0.
    /// </summary>
    public UIScrollBar scrollBar;

    private String objName;



    void Start()
    {
        // Start runs once, after Show has filled the label and before the first Update, so each
        // new box opens with the scroll bar at value 0.
        scrollBar.value = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape only answers the most recently shown box of this class, once a frame. Boxes shown
        // through MessageBox sit in a separate list and do not block it.
        if (Input.GetKeyDown(KeyCode.Escape) && this == lcMessages[lcMessages.Count - 1] && iEscapeFrame != Time.frameCount)
        {
            iEscapeFrame = Time.frameCount;
            switch (emMessageType)
            {
                case Types.Ok:
                    OnOk();
                    break;

                case Types.OkCancel:
                    OnCancel();
                    break;
            }

            return;
        }

        // Counts down by frame time; with the default length of 2 at 60 frames a second, OnOk
        // fires after about 120 frames.
        if (fCloseTime > 0)
        {
            fCloseTime -= Time.deltaTime;

            if (fCloseTime <= 0)
            {
                OnOk();
            }
        }
    }   // Update

    /// <summary>
    /// Kept apart from MessageBox's list, so an open MessageBox neither blocks Escape here nor
    /// counts for IsAnyOpened.
    /// </summary>
    static List<MessageBoxOK> lcMessages = new List<MessageBoxOK>();
    /// <summary>
    /// Starts at the same 5000000 as MessageBox's counter, so when both lists are empty, the first
    /// box of each class gets the same depth.
    /// </summary>
    static int iMessageDepth = 5000000;
    static int iEscapeFrame = -1;

    public static bool IsAnyOpened
    {
        get { return lcMessages.Count > 0; }
    }

    public static MessageBoxOK Show(string message, Types messageType = Types.Ok, float length = 2f, Action onOk = null, Action onCancel = null)
    {
        // Uses the same prefab paths as MessageBox.Show; the loaded object must carry a
        // MessageBoxOK component, or the next line throws on null.
        Transform tmMessageBox = Belvovo.ResourceLoader.LoadUI(Root.Object, "_UI/P_MessageBox_" + messageType.ToString(), true);
        MessageBoxOK mbBox = tmMessageBox.gameObject.GetComponent<MessageBoxOK>();

        mbBox.objCurMessage = tmMessageBox.gameObject;
        mbBox.objCurMessage.GetComponent<UIPanel>().depth = iMessageDepth++;

        // Only the first child's visibility differs between Show and Show2: here it is hidden.
        tmMessageBox.GetChild(0).gameObject.SetActive(false);
        // The label must sit at Scroll View/LB_Message; if either is missing, Find returns null
        // and the GetComponent call throws.
        mbBox.ulMessage = tmMessageBox.Find("Scroll View").Find("LB_Message").GetComponent<UILabel>();
        mbBox.ulMessage.text = message;
        mbBox.aMessage_Ok = onOk;
        mbBox.aMessage_Cancel = onCancel;
        mbBox.emMessageType = messageType;

        switch (messageType)
        {
            case Types.Ok:
                EventDelegate.Add(tmMessageBox.Find("B_Ok").GetComponent<UIButton>().onClick, mbBox.OnOk);
                break;

            case Types.OkCancel:
                EventDelegate.Add(tmMessageBox.Find("B_Ok").GetComponent<UIButton>().onClick, mbBox.OnOk);
                EventDelegate.Add(tmMessageBox.Find("B_Cancel").GetComponent<UIButton>().onClick, mbBox.OnCancel);
                break;

            // A Timer box gets no button wiring and Escape skips it, so only the countdown or a
            // direct Close ends it.
            case Types.Timer:
                mbBox.fCloseTime = length;
                break;
        }

        lcMessages.Add(mbBox);

        return mbBox;

    }   // Show

    public static MessageBoxOK Show2(string message, Types messageType = Types.Ok, float length = 2f, Action onOk = null, Action onCancel = null)
    {
        Transform tmMessageBox = Belvovo.ResourceLoader.LoadUI(Root.Object, "_UI/P_MessageBox_" + messageType.ToString(), true);
        MessageBoxOK mbBox = tmMessageBox.gameObject.GetComponent<MessageBoxOK>();

        mbBox.objCurMessage = tmMessageBox.gameObject;
        mbBox.objCurMessage.GetComponent<UIPanel>().depth = iMessageDepth++;


        tmMessageBox.GetChild(0).gameObject.SetActive(true);
        mbBox.ulMessage = tmMessageBox.Find("Scroll View").Find("LB_Message").GetComponent<UILabel>();
        mbBox.ulMessage.text = message;
        mbBox.aMessage_Ok = onOk;
        mbBox.aMessage_Cancel = onCancel;
        mbBox.emMessageType = messageType;

        switch (messageType)
        {
            case Types.Ok:
                EventDelegate.Add(tmMessageBox.Find("B_Ok").GetComponent<UIButton>().onClick, mbBox.OnOk);
                break;

            case Types.OkCancel:
                EventDelegate.Add(tmMessageBox.Find("B_Ok").GetComponent<UIButton>().onClick, mbBox.OnOk);
                EventDelegate.Add(tmMessageBox.Find("B_Cancel").GetComponent<UIButton>().onClick, mbBox.OnCancel);
                break;

            case Types.Timer:
                mbBox.fCloseTime = length;
                break;
        }

        lcMessages.Add(mbBox);

        return mbBox;

    }   // Show2

    /// <summary>
    /// Runs the same steps as Show2, plus the title text, which is written after the box is already
    /// in the list.
    /// </summary>
    public static MessageBoxOK Show3(string message, string _title, Types messageType = Types.Ok, float length = 2f, Action onOk = null, Action onCancel = null)
    {
        Transform tmMessageBox = Belvovo.ResourceLoader.LoadUI(Root.Object, "_UI/P_MessageBox_" + messageType.ToString(), true);
        MessageBoxOK mbBox = tmMessageBox.gameObject.GetComponent<MessageBoxOK>();

        mbBox.objCurMessage = tmMessageBox.gameObject;
        mbBox.objCurMessage.GetComponent<UIPanel>().depth = iMessageDepth++;


        tmMessageBox.GetChild(0).gameObject.SetActive(true);

        mbBox.ulMessage = tmMessageBox.Find("Scroll View").Find("LB_Message").GetComponent<UILabel>();
        mbBox.ulMessage.text = message;
        mbBox.aMessage_Ok = onOk;
        mbBox.aMessage_Cancel = onCancel;
        mbBox.emMessageType = messageType;

        switch (messageType)
        {
            case Types.Ok:
                EventDelegate.Add(tmMessageBox.Find("B_Ok").GetComponent<UIButton>().onClick, mbBox.OnOk);
                break;

            case Types.OkCancel:
                EventDelegate.Add(tmMessageBox.Find("B_Ok").GetComponent<UIButton>().onClick, mbBox.OnOk);
                EventDelegate.Add(tmMessageBox.Find("B_Cancel").GetComponent<UIButton>().onClick, mbBox.OnCancel);
                break;

            case Types.Timer:
                mbBox.fCloseTime = length;
                break;
        }

        lcMessages.Add(mbBox);

        mbBox.ulTitle.text = _title;

        return mbBox;

    }   // Show3

    public void SetMessage(string val)
    {
        ulMessage.text = val;
    }   // SetMessage

    public void SetConfirmLabel(string label = "확인")
    {
        ulButtonLabel0.text = label;
    }   // SetConfirmLabel

    public void SetCancelLabel(string label = "취소")
    {
        ulButtonLabel1.text = label;
    }   // SetCancelLabel

    public void Close()
    {
        // Clearing both actions before destroying means a repeat OnOk or OnCancel on this instance
        // still closes but calls nothing.
        aMessage_Ok = null;
        aMessage_Cancel = null;

        if (objCurMessage != null)
        {
            Destroy(objCurMessage);
        }

        lcMessages.Remove(this);

        // Depth restarts only after the last box of this class closes; while any stays open, the
        // counter keeps rising.
        if (lcMessages.Count == 0)
            iMessageDepth = 5000000;

    }   // Close

    public static void Close(MessageBoxOK inst)
    {
        inst.Close();
    }   // Close

    #region CALLBACKS
    /// <summary>
    /// The action runs before Close, so a box it shows gets a higher depth than this one, and this
    /// one is then removed.
    /// </summary>
    public void OnOk()
    {
        if (aMessage_Ok != null)
        {
            aMessage_Ok();
        }

        Close();
    }   // OnOk

    public void OnCancel()
    {
        if (aMessage_Cancel != null)
        {
            aMessage_Cancel();
        }

        Close();
    }   // OnCancel

    public void OnExtra0()
    {
        if (aMessage_Extra0 != null)
        {
            aMessage_Extra0();
        }

        Close();
    }   // OnExtra0

    public void OnExtra1()
    {
        if (aMessage_Extra1 != null)
        {
            aMessage_Extra1();
        }

        Close();

    }   // OnExtra1
    #endregion
}   // class MessageBoxOK
