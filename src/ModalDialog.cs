using UnityEngine;

/// <summary>
/// A two-button dialog drawn from its user's OnGUI: Show sets it up, ModalDialogGui draws it and
/// reports the button picked to the user with the dialog's id.
/// </summary>
public class ModalDialog : MonoSingleton<ModalDialog>
{
	private string message;
	private string button1Text;
	private string button2Text;
	private IModalDialogUser user;
	private string id;

	public void Show(string message, string button1Text, string button2Text, IModalDialogUser user, string id)
	{
		this.message = message;
		this.button1Text = button1Text;
		this.button2Text = button2Text;
		this.user = user;
		this.id = id;
	}

	public void ModalDialogGui()
	{
		int left = Screen.width / 2 - 200;
		int top = Screen.height / 2 - 100;
		GUI.Box(new Rect(left, top, 400, 200), string.Empty, "box");
		GUI.Label(new Rect(left + 20, top + 20, 360, 90), message);

		if (GUI.Button(new Rect(left + 20, top + 130, 170, 50), button1Text))
		{
			user.ModalSelectedButton1(id);
		}

		if (GUI.Button(new Rect(left + 210, top + 130, 170, 50), button2Text))
		{
			user.ModalSelectedButton2(id);
		}
	}
}
