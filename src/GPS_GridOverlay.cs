/*
 * Once, in Awake, this component builds a flat grid of LineRenderers at gridHeight under one
 * parent object. The grid has an "Equator" line along x at z = 0 and a "Prime" line along z at x =
 * 0. Copies of both lines are offset by multiples of incrementValue on each side. Update shows or
 * hides the grid from showLines and maps the mouse to world space through the SwitchCamera static
 * camera. OnGUI prints GPS_Device's raw readings, scaled by worldScaleMultipler. While the grid is
 * visible, it also shows a tooltip near the cursor with the mouse's world coordinates. All of this
 * is skipped when no GPS_Device is found.
 */
using UnityEngine;

public class GPS_GridOverlay : MonoBehaviour {

	[Header("Script Reference")]
	public GPS_Device gps;
	[Header("Grid Space")]
	public float gridLineWidth = 0.02f;
	/// <summary>
	/// These are the grid's half-extents: latMax bounds the x span of every line and longMax the z
	/// span, so the grid covers -latMax..latMax by -longMax..longMax.
	/// </summary>
	public float latMax = 10;
	public float longMax = 10;
	public float gridHeight = 1.5f;
	/// <summary>
	/// Spacing between neighbouring grid lines; it is both the divisor for the line counts and the
	/// step between offsets.
	/// </summary>
	public float incrementValue = 1;
	public Material gridMaterial;
	
	private GameObject gridLines;
	private 	GameObject equator_obj;
	private GameObject primeMeridian_obj;
	private LineRenderer equator;
	private LineRenderer primeMeridian;
	private SwitchCamera switchCamera;

	[Header("GUI")]
	public GUIStyle textGPS;
	public	Rect rectGPS;
	[HideInInspector]
	public bool showLines;
	[HideInInspector]
	public bool showData;
	/// <summary>
	/// Pixel gap between the cursor and the coordinate tooltip.
	/// </summary>
	public float mouseOffsetX = 0.0f;
	public float mouseOffsetY = 0.0f;
	
	private float mousePosX = 0.0f;
	private float mousePosZ = 0.0f;
	private Vector3 mousePos;
    private float posX = 0.0f;
    private float posY = 0.0f;
    private bool showTip = false;
    /// <summary>
    /// Tooltip box of 200 by 100 pixels whose x and y OnGUI moves each frame.
    /// </summary>
    Rect tip = new Rect(0, 0, 200, 100);


	void Awake()
	{
		// When none is assigned, falls back to the first GPS_Device found in the scene.
		if(gps == null)
			{

				try
				{
					gps = (GPS_Device) FindObjectOfType(typeof(GPS_Device));
					
				}catch(UnityException ex){
					Debug.Log("NO GPS DEVICE FOUND...." + ex.Message);
				}
			}

		// Without a device nothing is built, and Update and OnGUI also skip their work.
		if(gps != null)
			{
				switchCamera = GetComponent<SwitchCamera>();
				gridLines = new GameObject();
				gridLines.name = "GPS Grid Lines";
						
				equator_obj = new GameObject();
				equator_obj.name = "Equator";
				equator_obj.transform.parent = gridLines.transform;
				equator_obj.AddComponent<LineRenderer>();
				
				primeMeridian_obj = new GameObject();
				primeMeridian_obj.name = "Prime";
				primeMeridian_obj.transform.parent = gridLines.transform;
				primeMeridian_obj.AddComponent<LineRenderer>();
		
				equator = equator_obj.GetComponent<LineRenderer>();
				primeMeridian = primeMeridian_obj.GetComponent<LineRenderer>();
				
				// The two axis lines are set up first because every other line is cloned from them
				// and inherits their material and width.
				equator.material = gridMaterial;
				equator.SetPosition(0, new Vector3(-latMax, gridHeight, 0));
				equator.SetPosition(1, new Vector3(latMax, gridHeight, 0));
				equator.SetWidth(gridLineWidth, gridLineWidth);
				
				primeMeridian.material = gridMaterial;
				primeMeridian.SetPosition(0, new Vector3(0, gridHeight, -longMax));
				primeMeridian.SetPosition(1, new Vector3(0, gridHeight, longMax));
				primeMeridian.SetWidth(gridLineWidth, gridLineWidth);
		
				// Line counts per side: longMax 10 with increment 1 gives 10, so the first loop
				// places lines at z = ±1 through ±10.
				int iterations = Mathf.FloorToInt(longMax/incrementValue);
				int iterationsLat = Mathf.FloorToInt(latMax/incrementValue);
				float nextLatLong = incrementValue;
				
				// Clones of the equator run along x and step outward in z, one on each side per
				// pass.
				for(int i =0; i < iterations; i++)
				{
					GameObject pos_line = (GameObject) Instantiate(equator_obj);
					pos_line.name = "LatPosLine " + i;
					LineRenderer line1 = pos_line.GetComponent<LineRenderer>();
					line1.SetPosition(0, new Vector3(-latMax, gridHeight, nextLatLong));
					line1.SetPosition(1, new Vector3(latMax, gridHeight, nextLatLong));
				
					GameObject neg_line = (GameObject) Instantiate(equator_obj);
					neg_line.name = "LatNegLine " + i;
					LineRenderer line2 = neg_line.GetComponent<LineRenderer>();
					line2.SetPosition(0, new Vector3(-latMax, gridHeight, -nextLatLong));
					line2.SetPosition(1, new Vector3(latMax, gridHeight, -nextLatLong));	

					pos_line.transform.parent = gridLines.transform;
					neg_line.transform.parent = gridLines.transform;
						
					nextLatLong+=incrementValue;
					
				}
				
				// Reset so the second loop also starts one increment away from its axis line.
				nextLatLong = incrementValue;
				
				// Clones of the prime meridian run along z and step outward in x, counted from
				// latMax.
				for(int i =0; i < iterationsLat; i++)
				{
					GameObject pos_line = (GameObject) Instantiate(primeMeridian_obj);
					pos_line.name = "LongPosLine " + i;
					LineRenderer line1 = pos_line.GetComponent<LineRenderer>();
					line1.SetPosition(0, new Vector3(nextLatLong, gridHeight, -longMax));
					line1.SetPosition(1, new Vector3(nextLatLong, gridHeight, longMax));
				
					GameObject neg_line = (GameObject) Instantiate(primeMeridian_obj);
					neg_line.name = "LongNegLine " + i;
					LineRenderer line2 = neg_line.GetComponent<LineRenderer>();
					line2.SetPosition(0, new Vector3(-nextLatLong, gridHeight, -longMax));
					line2.SetPosition(1, new Vector3(-nextLatLong, gridHeight, longMax));	

					pos_line.transform.parent = gridLines.transform;
					neg_line.transform.parent = gridLines.transform;
						
					nextLatLong+=incrementValue;
					
				}
			}
	}
	
	void Update()
	{
		if(gps != null)
			{
				// showTip changes only when visibility changes; a new GameObject starts active, so
				// the first frame with showLines false hides the grid and clears showTip.
				if(!showLines)
				{
					if(gridLines.activeSelf)
					{ 
						gridLines.SetActive(false);
						showTip = false;
					}
				}else{
					if(!gridLines.activeSelf)
					{ 
						gridLines.SetActive(true);
						showTip = true;
					}
				}

                // The cursor is mapped through the SwitchCamera static camera, and only x and z
                // are kept for the tooltip.
                mousePos = switchCamera.StaticCamera.ScreenToWorldPoint(Input.mousePosition);
                mousePosX = mousePos.x;
                mousePosZ = mousePos.z;
			}
	}

	void OnGUI()
	{
		if(showData)
			{
				if(gps != null)
					{
						GUILayout.BeginArea(rectGPS);
						GUILayout.BeginVertical();
						GUILayout.Label("GPS Data",textGPS);
						// Values come straight from the raw readings, scaled and rounded to three
						// places, not from the integer binders.
						GUILayout.Label("Latitude: "+ System.Math.Round(gps.GPSRawData.fLat * GPS_Device.worldScaleMultipler, 3).ToString(),textGPS);
						GUILayout.Label("Longitude: " + System.Math.Round(gps.GPSRawData.fLong * GPS_Device.worldScaleMultipler, 3).ToString(),textGPS);
						GUILayout.Label("Elevation: " + System.Math.Round(gps.GPSRawData.fEleva * GPS_Device.worldScaleMultipler, 3).ToString(),textGPS);
						GUILayout.Label("Heading: " + System.Math.Round(gps.GPSRawData.fHead,3).ToString(),textGPS);
						GUILayout.Label("Has Strength: " + gps.GPSRawData.fHasStrength.ToString(),textGPS);
						GUILayout.Label("Strength: " + gps.GPSRawData.fStrength.ToString(),textGPS);
						// Time is formatted from the current clock instead of from fTime.
						GUILayout.Label("Time: " + System.DateTime.Now.ToString("HH:mm:ss"),textGPS);
                    	GUILayout.Label("Magnitude: " + System.Math.Round((gps.GPSRawData.fMag * GPS_Device.worldScaleMultipler), 3), textGPS);
                        GUILayout.EndVertical();
						GUILayout.EndArea();

                        if(showTip)
                        {                         
                            posX = Input.mousePosition.x;
                            // Converts the bottom-origin mouse y into GUI coordinates, which start
                            // at the top.
                            posY = Mathf.Abs(Input.mousePosition.y - Screen.height);                            
                                                       
                            // Keeps the tip on screen: in the left half it sits mouseOffsetX right
                            // of the cursor, otherwise its full width to the left, e.g. x 1500 on
                            // a 1920-wide screen gives 1300.
                            tip.x = (posX <= (Screen.width / 2)) ? posX + mouseOffsetX: posX - tip.width;
                            tip.y = (posY <= (Screen.height / 2)) ? posY + mouseOffsetY : posY - mouseOffsetY;
                            
                            GUILayout.BeginArea(tip);
                            // Mouse world z is shown as latitude and x as longitude, matching how
                            // GPS_Device maps the robot position.
                            GUILayout.Label("(Lat: " + System.Math.Round(mousePosZ, 3) + ",Long: " + System.Math.Round(mousePosX,2) + ")" ,textGPS);
                            GUILayout.EndArea();
                        }
					}
                    
			}
	}
}
