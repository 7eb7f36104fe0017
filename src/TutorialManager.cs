/*
 * Shows paged tutorial windows built from VirtualWorldTutorials. ShowTutorial looks a tutorial up
 * by name, records that the user has seen it, and loads its first page through UpdateData. OnGUI
 * draws the window while a tutorial is set and the global show flag is on. The prev and next
 * buttons move ContentIndex and reload the text and media, and the close button clears the
 * tutorial. On start, the starting point's tutorial is shown after 2 seconds unless its seen
 * variable already exists.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	public Rect TutorialWindowRect;
	public Rect TutorialWindowAreaRect;
	public Rect TutorialContentRect;
	public Rect TutorialNavigationRect;
	
	public GUIStyle TutorialwindowStyle, TutorialwindowAreaStyle;
	public GUIStyle TutorialVideoStyle, TutorialTexture2DStyle, TutorialTextStyle;
	public GUIStyle Separator;
	public GUIStyle TutorialPageIndexStyle, TutorialBtnPrev, TutorialBtnNext, TutorialBtnPrev_Disabled, TutorialBtnNext_Disabled, CloseButton;
	
	Texture MovieToShow;
	string TextToShow;
	
	Tutorial CurrentTutorial;
	public int ContentIndex = 0;
	// Use this for initialization
	void Start () {
		CurrentTutorial = null; 
		// The key matches the one ShowTutorial writes, "SeenTutorial Tutorial-" plus the start
		// point name, so each start point's tutorial opens automatically only until it has been
		// shown.
		if(Session.current.GetUserVariable ("SeenTutorial " + GetNameForStartpoint())==null)
			Invoke("ShowTutorialForSP",2f);
	}
	
	void OnGUI()
	{
		GUI.depth = 2;
		// GUI.Window calls DrawTutorialWindow with the window id 109.
		if(CurrentTutorial!=null && OperationResetGlobalVars._ShowTutorial)
			GUI.Window(109, TutorialWindowRect, DrawTutorialWindow, string.Empty, TutorialwindowStyle);
	}
	
	public void closeTutorial()
	{
		CurrentTutorial = null;
	}

	
	void DrawTutorialWindow(int ind)
	{
		GUI.depth = 2;
		GUILayout.BeginArea(TutorialWindowAreaRect, TutorialwindowAreaStyle);
		
		if(GUILayout.Button(string.Empty, CloseButton))
		{
			closeTutorial();
			// Returns before the nested areas are opened, so only the outer area is closed.
			GUILayout.EndArea();
			return;
		}
		
		//Figure out the Content
		GUILayout.BeginArea(TutorialContentRect);
		
			GUILayout.Label (MovieToShow, TutorialVideoStyle);
			GUILayout.Label (TextToShow, TutorialTextStyle);		
		
		GUILayout.EndArea();
		
		
		//Navigation
		GUILayout.BeginArea(TutorialNavigationRect);
		
		GUILayout.Box (string.Empty, Separator);	
		
		GUILayout.BeginHorizontal ();
			// The disabled styles only change the look; the inner check keeps a click on them from
			// moving the index.
			if(GUILayout.Button(GUIContent.none, ContentIndex>0 ? TutorialBtnPrev: TutorialBtnPrev_Disabled))
				if(ContentIndex>0){ContentIndex--;Debug.Log (CurrentTutorial.Content.Count.ToString()+":"+ContentIndex.ToString());UpdateData();}
			// Pages are numbered from 1, so ContentIndex 0 with 3 items reads "1 of 3".
			GUILayout.Label ((ContentIndex+1) + " of " + CurrentTutorial.Content.Count, TutorialPageIndexStyle);
			if(GUILayout.Button(GUIContent.none, ContentIndex+1<CurrentTutorial.Content.Count ? TutorialBtnNext: TutorialBtnNext_Disabled))
				if(ContentIndex+1<CurrentTutorial.Content.Count){ContentIndex++;Debug.Log (CurrentTutorial.Content.Count.ToString()+":"+ContentIndex.ToString());UpdateData(); }
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		GUILayout.EndArea();
	}
	void UpdateData()
	{
		TextToShow = CurrentTutorial.Content[ContentIndex].Text;
		// Assets that are not textures, and null results, show no media; a MovieTexture is set to
		// loop and started.
		MovieToShow = CurrentTutorial.Content[ContentIndex].GetTheData() as Texture;
		
		if(MovieToShow is MovieTexture) {
			(MovieToShow as MovieTexture).loop = true;
			(MovieToShow as MovieTexture).Play();
		} 	
	}
	//Tutorials in Challenges
	public void ShowTutorial(string TutorialName)
	{
		CurrentTutorial = VirtualWorldTutorials.current.Lookup(TutorialName);
		// A name that is not found leaves CurrentTutorial null, so OnGUI draws nothing.
		if(CurrentTutorial==null)
		{
			Debug.LogWarning("Could not find a tutorial called "+TutorialName);
			return;
		}
		
		Session.current.SetUserVariable ("SeenTutorial "+TutorialName, "True");
		
		// The tutorial always restarts at its first page.
		ContentIndex = 0;
		UpdateData();
	}
	private string GetNameForStartpoint()
	{
		return "Tutorial-"+LevelInfo.currentStartingPoint.name;
		}
	public void ShowTutorialForSP()
	{
		ShowTutorial(GetNameForStartpoint());
	}
}
