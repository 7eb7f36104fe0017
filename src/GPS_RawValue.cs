/// <summary>
/// One GPS reading as raw floats, one field per reported quantity.
/// </summary>
public class GPS_RawValue
{
	public float fLat, fLong, fEleva, fHead, fHasStrength, fStrength, fTime, fMag;
}
