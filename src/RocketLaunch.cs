/*
 * Animates the end-of-mission rocket launch. StartRocketLaunch pauses the robot program, switches
 * to the launch camera and starts the smoke. A second later FireTheRocket begins moving the rocket
 * upward. Once above height 200, each frame asks the game logic to show its congratulations.
 * StopRocketLaunch cancels the launch and puts the rocket back at a fixed position.
 */
using UnityEngine;

public class RocketLaunch : MonoBehaviour 
{
	public GameObject launchCameraObject;
	private GameObject gamelogic;
	private SwitchCamera mySwitchCamera;

	private bool trackRocket = false;
	private bool moveRocket = false;
	private float speed;

	void Start () 
	{
		gamelogic = GameObject.Find("OperationResetGameLogic");
		mySwitchCamera = GameObject.Find("Camera").GetComponent<SwitchCamera>();
		launchCameraObject.GetComponent<Camera>().enabled = false;
	}

	void Update () 
	{
		if (!gamelogic)
			gamelogic = GameObject.Find ("OperationResetGameLogic");
		if(trackRocket)
		{
			launchCameraObject.transform.LookAt(transform.position);
		}
		
		if(moveRocket)
		{
			transform.Translate(Vector3.up * Time.deltaTime * speed);
			// Speed grows 1% per frame, so the climb depends on frame rate: after 100 frames speed
			// is about 2.7.
			speed = speed*1.01f;
		}
		
		// This runs every frame while the rocket is above 200; DisplayCongratsMessage acts only on
		// the first call.
		if(transform.position.y > 200)
		{
			gamelogic.GetComponent<OperationResetGameLogic>().DisplayCongratsMessage();
		}
	}

	void OnGUI()
	{
	
	}

	public void StartRocketLaunch()
	{
		RobotCControl.PauseProgram();
		mySwitchCamera.StaticCamera = launchCameraObject.GetComponent<Camera>();
		launchCameraObject.GetComponent<Camera>().enabled = true;
		mySwitchCamera.currentCamera = SwitchCamera.eCamera.PlanView;
		trackRocket = true;
        transform.Find("p_Rocketsmoke").particleEmitter.emit = true;
        Invoke("FireTheRocket", 1.0f);	
	}

	void FireTheRocket()
	{
		speed = 1.0f;
		moveRocket = true;
	}

	public void StopRocketLaunch()
	{
		// Cancels a pending FireTheRocket in case the launch stops within its first second.
		CancelInvoke("FireTheRocket");
		moveRocket = false;
		trackRocket = false;
		mySwitchCamera.currentCamera = SwitchCamera.eCamera.OverTheShoulder;
        transform.Find("p_Rocketsmoke").particleEmitter.emit = false;
        transform.position = new Vector3(-459.3023f, 9.748901f, -324.3955f);
	}

}
