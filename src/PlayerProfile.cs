using UnityEngine;

public class PlayerProfile {
	public string username = "Username";
	public string email = "Email";
	public string password = "Password";
	public string password2 = "Confirm";

	public PlayerProfile() {
		username = PlayerPrefs.GetString("Username", "none");
	}

	public void ClearPrefs() {
		Debug.Log("Removing Player Profile");
		PlayerPrefs.DeleteAll();
	}

	public void SavePrefs() {
		Debug.Log("Saving Player Profile");

		PlayerPrefs.SetString("Username", username);
		PlayerPrefs.SetString("Email", email);
		// The password is not kept in the preferences; one stored earlier is removed.
		PlayerPrefs.DeleteKey("Password");

		PlayerPrefs.Save();
	}
}
