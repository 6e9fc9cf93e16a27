namespace NativeDialogModes
{
	// an enum used to determine which type of dialog to show
	//
	public enum eModes
	{
		/// <summary>
		/// Used to pick which native dialog to show.
		/// </summary>
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG,
	}
}
