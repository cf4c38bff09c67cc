// Stand-in for the native dialog plugin (DialogManager): shows a two-button dialog by printing
// "dialog TITLE: MESSAGE [DECIDE/CANCEL]" and keeps its callback until the host answers it with
// Answer(ok).
using System;
using UnityEngine;

public class DialogManager : SingletonMonoBehaviour<DialogManager>
{
	private string decideLabel = "OK";
	private string cancelLabel = "Cancel";
	private string closeLabel = "Close";

	private Action<bool> pendingCallback;

	new void Awake()
	{
		if (CheckInstance())
		{
			return;
		}
	}

	public void SetLabel(string decide, string cancel, string close)
	{
		decideLabel = decide;
		cancelLabel = cancel;
		closeLabel = close;
	}

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		UnityEngine.Player.Print($"dialog {title}: {message} [{decideLabel}/{cancelLabel}]");
		// A new dialog replaces one still open.
		pendingCallback = callback;
	}

	/// <summary>
	/// The user's answer to the open dialog: true for the decide button, false for cancel. Does
	/// nothing when no dialog is open.
	/// </summary>
	public void Answer(bool ok)
	{
		Action<bool> callback = pendingCallback;
		pendingCallback = null;
		if (callback != null)
		{
			callback(ok);
		}
	}
}
