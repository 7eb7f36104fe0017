/*
 * Each frame, this component turns the loaded robot's transform and Rigidbody into simulated GPS
 * readings and publishes them as scaled integers in BinderData variables. Start finds the
 * ChallengeManager and subscribes to RobotLoaded so the robot transform gets set. It also fetches
 * one binder handle per reading and zeroes them. Update calls RunDevice to fill gps_RawData, then
 * rounds each reading into its binder. World z becomes latitude, x becomes longitude and y becomes
 * elevation. Pressing M logs the current binder values.
 */
using System;
using UnityEngine;

public class GPS_Device : MonoBehaviour
{
	private Transform robot;
	/// <summary>
	/// Found in Start; its RobotLoaded event supplies the transform that RunDevice samples.
	/// </summary>
	private ChallengeManager _CM;

    /// <summary>
    /// These scale factors apply before rounding to integers: a latitude of 2.3456 world units
    /// becomes round(2345.6) = 2346 in the binder.
    /// </summary>
    private const Int32 longLatMultiplier = 1000;
	private const Int32 headingMultiplier = 1000;
	private const Int32 magMultipliter    = 1000;
	
	[Header("WORLD SCALE MULTIPLIER")]
	[Tooltip("increase this number by 10s for smaller worlds")]
    public static int worldScaleMultipler = 1;
	
	[Header("TBD Strength Vars")]
	public int setHasStrengthStatic;
	public int setStrengthStatic;

    private BinderData.VariableValue _Latitude;
    private BinderData.VariableValue _Longitude;
    private BinderData.VariableValue _Elevation;
    private BinderData.VariableValue _Heading;
    private BinderData.VariableValue _HasStrength;
    private BinderData.VariableValue _Strength;
    private BinderData.VariableValue _Time;
    private BinderData.VariableValue _Magnitude;

    public GPS_RawValue GPSRawData { get { return gps_RawData; } }

	/// <summary>
	/// Refreshed by RunDevice every Update; GPS_GridOverlay reads it through GPSRawData for its
	/// on-screen readout.
	/// </summary>
	GPS_RawValue gps_RawData = new GPS_RawValue();
	
    private void Start()
    {
	    try
        {
	        _CM = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
	        if (_CM != null) {
	            _CM.RobotLoaded += OnRobotLoaded;
	            // Handles a robot that loaded before this subscription, whose event would
	            // otherwise never reach OnRobotLoaded.
	            if (_CM.currentRobot) {
	                OnRobotLoaded(_CM.currentRobot.transform);
	            }
	        }
	        // Each handle comes from its own BinderData.GPS instance, and ClearGPSValues then
	        // zeroes them before the first Update.
	        _Latitude = new BinderData.GPS().Latitude;
            _Longitude = new BinderData.GPS().Longitude;
            _Elevation = new BinderData.GPS().Elevation;
            _Heading = new BinderData.GPS().Heading;
            _HasStrength = new BinderData.GPS().HasStrength;
            _Strength = new BinderData.GPS().Strength;
            _Time = new BinderData.GPS().Time;
            _Magnitude = new BinderData.GPS().Magnitude;
            ClearGPSValues();
        }
        catch (UnityException ex)
        {
            Debug.Log("GPS------ FAILED TO AWAKE ---- " + ex.Message);
        }
    }

    private void OnRobotLoaded(Transform robot)
    {
        this.robot = robot;
    }

    private void Update()
    {
        // Raw values are sampled first so the binders below carry this frame's readings.
        RunDevice();
        UpdateBinder(_Latitude, gps_RawData.fLat * worldScaleMultipler, longLatMultiplier);
        UpdateBinder(_Longitude, gps_RawData.fLong * worldScaleMultipler, longLatMultiplier);
        UpdateBinder(_Elevation, gps_RawData.fEleva * worldScaleMultipler, longLatMultiplier);
        UpdateBinder(_Heading, gps_RawData.fHead, headingMultiplier);
        UpdateBinder(_HasStrength, gps_RawData.fHasStrength, 1);
        UpdateBinder(_Strength, gps_RawData.fStrength, 1);
        UpdateBinder(_Time, gps_RawData.fTime, 1);
        UpdateBinder(_Magnitude, gps_RawData.fMag * worldScaleMultipler, magMultipliter);

        if (Input.GetKeyDown (KeyCode.M)) {
            Debug.Log("_____________________");
            Debug.Log(_Latitude.Value);
            Debug.Log(_Longitude.Value);
            Debug.Log(_Elevation.Value);
            Debug.Log(_Heading.Value);
            Debug.Log(_HasStrength.Value);
            Debug.Log(_Strength.Value);
            Debug.Log(_Time.Value);
            Debug.Log(_Magnitude.Value);
            Debug.Log("_____________________");
        }
    }

    private void RunDevice()
	{
		gps_RawData.fLat = robot.position.z;
		gps_RawData.fLong = robot.position.x;
		gps_RawData.fEleva = robot.position.y;
		// Heading is the robot's yaw in degrees as Unity reports it, 0 up to 360, later scaled by
		// 1000.
		gps_RawData.fHead = robot.eulerAngles.y;
		gps_RawData.fHasStrength = setHasStrengthStatic;
		gps_RawData.fStrength = setStrengthStatic;
        gps_RawData.fTime = GetSystemTime();
        // Magnitude is the speed of the robot's Rigidbody, with no direction.
        gps_RawData.fMag          = robot.GetComponent<Rigidbody>().velocity.magnitude;
	}

    private void UpdateBinder(BinderData.VariableValue binder, float rawValue, int factor)
    {
        binder.Value = ConvertFloatToInt(rawValue, factor);
    }

    private void ClearGPSValues()
    {
        _Latitude.Value = 0;
        _Longitude.Value = 0;
        _Elevation.Value = 0;
        _Heading.Value = 0;
        _HasStrength.Value = 0;
        _Strength.Value = 0;
        _Time.Value = 0;
    }

	private Int32 ConvertFloatToInt(float fValue, int multiplier)
	{
		// these values will be converted to Int32 
		// then multipled by some factor to keep the 
		// value from losing too much resolution.
		return (Int32)Mathf.Round(fValue * multiplier);
	}

    /// <summary>
    /// Returns whole seconds since local midnight, so 13:05:30 gives 47130.
    /// </summary>
    private int GetSystemTime()
    { 
		DateTime timeNow = DateTime.Now;
		return Mathf.RoundToInt((float)timeNow.TimeOfDay.TotalSeconds);
    }
}
