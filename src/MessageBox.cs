/*
 * Shows modal boxes loaded from a prefab picked by box type, and tracks every open box in a static
 * list that drives Escape handling and draw order. Show loads the prefab under Root.Object, gives
 * its panel the next value of a shared depth counter so newer boxes draw above older ones, fills
 * the message label, stores the callbacks and wires the buttons or a countdown by type. A click,
 * Escape or the timer ends in OnOk or OnCancel, which run the stored action and then Close, which
 * destroys the object, drops the box from the list and resets the depth counter once none are
 * open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class MessageBox : MonoBehaviour
{
	public enum Types
	{
		Ok,
		OkCancel,
		Timer,
	}  // enum Types

	GameObject objCurMessage;
	UILabel ulMessage;

	public UILabel ulButtonLabel0;
	public UILabel ulButtonLabel1;

	Action aMessage_Ok;
	Action aMessage_Cancel;
	Action aMessage_Extra0;
	Action aMessage_Extra1;

	/// <summary>
	/// Seconds left before a Timer box answers itself through OnOk; Show sets it only for Timer,
	/// and at zero or below Update does not count down.
	/// </summary>
	float fCloseTime;
	Types emMessageType;


	// Update is called once per frame
	void Update ()
	{
		// Escape only answers the most recently shown box, once a frame, so stacked boxes close one
		// at a time from the top. A Timer box ignores Escape but still swallows the key for this frame.
		if (Input.GetKeyDown (KeyCode.Escape) && this == lcMessages [lcMessages.Count - 1] && iEscapeFrame != Time.frameCount) {
			iEscapeFrame = Time.frameCount;
			switch (emMessageType) {
			case Types.Ok:
				OnOk ();
				break;

			case Types.OkCancel:
				OnCancel ();
				break;
			}

			return;
		}

		if (fCloseTime > 0) {
			fCloseTime -= Time.deltaTime;

			if (fCloseTime <= 0) {
				OnOk ();
			}
		}
	}	// Update

	static List<MessageBox> lcMessages = new List<MessageBox> ();
	/// <summary>
	/// Rises by one per Show, so three open boxes get depths 5000000, 5000001 and 5000002; it
	/// returns to 5000000 only when the list empties.
	/// </summary>
	static int iMessageDepth = 5000000;
	/// <summary>
	/// Frame in which any box last handled Escape; once the top box closes, the next becomes last
	/// in the list, and this stops it answering the same key press in that frame.
	/// </summary>
	static int iEscapeFrame = -1;

	public static bool IsAnyOpened {
		get { return lcMessages.Count > 0; }
	}

	public static MessageBox Show (string message, Types messageType = Types.Ok, float length = 2f, Action onOk = null, Action onCancel = null)
	{
		Transform tmMessageBox = Belvovo.ResourceLoader.LoadUI(Root.Object, "_UI/P_MessageBox_" + messageType.ToString(), true);
		MessageBox mbBox = tmMessageBox.gameObject.GetComponent<MessageBox>();

		mbBox.objCurMessage = tmMessageBox.gameObject;
		mbBox.objCurMessage.GetComponent<UIPanel> ().depth = iMessageDepth++;

		mbBox.ulMessage = tmMessageBox.Find ("LB_Message").GetComponent<UILabel> ();
		mbBox.ulMessage.text = message;
		mbBox.aMessage_Ok = onOk;
		mbBox.aMessage_Cancel = onCancel;
		mbBox.emMessageType = messageType;

		switch (messageType) {
		case Types.Ok:
			EventDelegate.Add (tmMessageBox.Find ("B_Ok").GetComponent<UIButton> ().onClick, mbBox.OnOk);
			break;

		case Types.OkCancel:
			EventDelegate.Add (tmMessageBox.Find ("B_Ok").GetComponent<UIButton> ().onClick, mbBox.OnOk);
			EventDelegate.Add (tmMessageBox.Find ("B_Cancel").GetComponent<UIButton> ().onClick, mbBox.OnCancel);
			break;

		case Types.Timer:
			mbBox.fCloseTime = length;
			break;
		}

		lcMessages.Add (mbBox);

		return mbBox;

	}	// Show

	public void SetMessage(string val)
	{
		ulMessage.text = val;
	}	// SetMessage

	public void SetConfirmLabel(string label = "확인")
	{
		ulButtonLabel0.text = label;
	}	// SetConfirmLabel

	public void SetCancelLabel(string label = "취소")
	{
		ulButtonLabel1.text = label;
	}	// SetCancelLabel

	public void Close ()
	{
		aMessage_Ok = null;
		aMessage_Cancel = null;

		if (objCurMessage != null) {
			Destroy (objCurMessage);
		}

		lcMessages.Remove (this);

		if (lcMessages.Count == 0)
			iMessageDepth = 5000000;

	}	// Close

	public static void Close(MessageBox inst)
	{
		inst.Close ();
	}	// Close

	#region CALLBACKS
	public void OnOk ()
	{
		// The action runs before Close, so it still sees this box in the list and IsAnyOpened as
		// true.
		if (aMessage_Ok != null) {
			aMessage_Ok ();
		}

		Close ();
	}	// OnOk

	public void OnCancel ()
	{
		if (aMessage_Cancel != null) {
			aMessage_Cancel ();
		}

		Close ();
	}	// OnCancel

	public void OnExtra0 ()
	{
		if (aMessage_Extra0 != null) {
			aMessage_Extra0 ();
		}

		Close ();
	}	// OnExtra0

	public void OnExtra1 ()
	{
		if (aMessage_Extra1 != null) {
			aMessage_Extra1 ();
		}

		Close ();
	
	}	// OnExtra1
	#endregion
}	// class MessageBox
