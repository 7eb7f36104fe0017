using UnityEngine;

/// <summary>
/// Plays the intro movie once and then loads the main level, either when playback ends or when the
/// player skips.
/// </summary>
public class PlayIntroMovie : MonoBehaviour {
	public Rect btnSkipRect;
	public GUIStyle BtnStyle;
	
	public MovieTexture MovieToPlay;
	
	// Use this for initialization
	void Start () {
		guiTexture.texture = MovieToPlay;
		MovieToPlay.Play();
		audio.Play();
		blnwaitForFinish = true;
	}
	
	/// <summary>
	/// Keeps the finish branch from running more than once, since isPlaying stays false on every
	/// frame after the movie ends.
	/// </summary>
	bool blnwaitForFinish;
	// Update is called once per frame
	void Update () {
		if(!MovieToPlay.isPlaying && blnwaitForFinish)
		{
			blnwaitForFinish = false;
		    Session.current.SendAchievements (new AchievementRef[] {
    			new AchievementRef("RVW-ORST-2-INTRO-1"),
	    	});
			Application.LoadLevel ("OperationResetRedux-Latest");
		}
	}
	
	void OnGUI()
	{
		// OnGUI runs for several events per frame, so Space counts on its key-down event only.
		if(GUI.Button (btnSkipRect, "Skip", BtnStyle) || (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Space))
		{
		    Session.current.SendAchievements (new AchievementRef[] {
    			new AchievementRef("RVW-ORST-2-INTRO-1"),
	    	});
			audio.Stop ();
			Application.LoadLevel ("OperationResetRedux-Latest");
		}
	}
}
