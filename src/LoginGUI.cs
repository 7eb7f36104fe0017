using UnityEngine;

/// <summary>
/// The sign-in window, shown while enabled (MainGUI sets that). A good sign-in makes the signed-in
/// session current and closes the window; a refused one shows why.
/// </summary>
public class LoginGUI : MonoBehaviour
{
	public Rect windowRect = new Rect(300, 200, 300, 220);

	string userName = string.Empty;
	string password = string.Empty;
	string refusal;

	void OnGUI()
	{
		GUILayout.BeginArea(windowRect, GUI.skin.window);
		GUILayout.Label("USER NAME");
		userName = GUILayout.TextField(userName);
		GUILayout.Label("PASSWORD");
		password = GUILayout.PasswordField(password, '*');
		if (GUILayout.Button("LOGIN"))
		{
			CS2N session = CS2N.SignIn(userName, password, out refusal);
			if (session != null)
			{
				Session.current = session;
				password = string.Empty;
				GetComponent<MainGUI>().blnShowLoginWindow = false;
			}
		}
		if (refusal != null)
			GUILayout.Label(refusal);
		GUILayout.EndArea();
	}
}
