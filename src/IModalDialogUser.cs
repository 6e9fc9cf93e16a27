/// <summary>
/// Callbacks for a three-button modal dialog. The id names the dialog that sent them.
/// </summary>
public interface IModalDialogUser
{
    // Called when the user selects button one
    void ModalSelectedButton1(string id);
	
	// Called when the user selects button two
	void ModalSelectedButton2(string id);
	
	// called when the user cancels the dialog
	void ModalSelectedButton3(string id);
}
