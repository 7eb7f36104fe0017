/*
 * Starts one of two assigned movie textures by message id and sets it to loop; any other id logs
 * an error.
 */
using UnityEngine;

public class VideoManager : MonoBehaviour {
	public MovieTexture initialMessageMovie;
	public MovieTexture commTower2Movie;
	public MovieTexture chargeInstructionMovie;
	
	public enum MessageID
	{
		PLAY_VIDEO_INITMESSAGE,
		PLAY_VIDEO_CHARGEINSTRUCTION
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PlayVideo (MessageID message)
	{
		switch(message)
		{
		case MessageID.PLAY_VIDEO_CHARGEINSTRUCTION:
			chargeInstructionMovie.Play ();
			// Loop is set right after Play, so the movie repeats once it reaches its end.
			chargeInstructionMovie.loop = true;
			break;

		case MessageID.PLAY_VIDEO_INITMESSAGE:
			initialMessageMovie.Play();
			initialMessageMovie.loop = true;
			break;

		default:
			Debug.LogError("undefined MessageID in VoiceOverControl!");
			break;
			}
	}
}
