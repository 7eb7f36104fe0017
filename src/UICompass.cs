/*
 * Draws a compass with immediate-mode GUI, and also runs in the editor. A fixed dial texture sits
 * at dialPosition at its own size. A rose texture is drawn over it, rotated about the centre of
 * imageRect by the negative of the robot's yaw. Update looks up the robot from ChallengeManager
 * until one is found, then refreshes the angle each frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UICompass : MonoBehaviour {

    public Texture2D compassRose;
    public Texture2D CompassDial;
    public Vector2 dialPosition = new Vector2(670f, 7f);
    public bool ShowCompass = true;
    private float angle;
    private Transform cameraTransform;

    public Rect imageRect;
    Vector2 imageCenter;
    Rect CompassDialRect;
    GameObject robot; 

    void Start() {
        CompassDialRect.x = dialPosition.x;
        CompassDialRect.y = dialPosition.y;

        CompassDialRect.width = CompassDial.width;
        CompassDialRect.height = CompassDial.height;
        // The pivot is computed once here, so later edits to imageRect move the rose but not its
        // centre of rotation.
        imageCenter = new Vector2(imageRect.x + 0.5f * imageRect.width, imageRect.y + 0.5f * imageRect.height);
    }

    void Update() {
        if (robot == null)
        {
            // Until ChallengeManager has a robot, this runs again every frame and the angle stays
            // at its last value, starting at 0.
            robot = GameObject.Find("BrainCube").GetComponent<ChallengeManager>().currentRobot;
        }
        else
        {
            // The rose turns opposite to the robot's heading, e.g. a yaw of 90 degrees rotates the
            // rose by -90 degrees.
            angle = - robot.transform.rotation.eulerAngles.y;
        }
    }   

    void OnGUI()
    {
        if (ShowCompass)
        {
            GUI.DrawTexture(CompassDialRect, CompassDial);
            // RotateAroundPivot changes GUI.matrix. Saving it here and restoring it after the rose
            // is drawn keeps the rotation off the dial and off any GUI drawn later.
            Matrix4x4 matTemp = GUI.matrix;
            GUIUtility.RotateAroundPivot(angle, imageCenter);//rotates background of compass
        	GUI.DrawTexture(imageRect, compassRose);
        	GUI.matrix = matTemp;//resets display background of window            
        }
    }
}
