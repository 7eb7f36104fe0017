// Stand-in for the robot-programming emulator's binder: the sensor values a robot program reads, kept in one shared table.
using System.Collections.Generic;

public static class BinderData
{
	static Dictionary<string, VariableValue> table = new Dictionary<string, VariableValue>();

	static VariableValue Get(string name)
	{
		VariableValue value;
		if (!table.TryGetValue(name, out value))
			table[name] = value = new VariableValue();
		return value;
	}

	public class VariableValue
	{
		public int Value;
	}

	public class GPS
	{
		public VariableValue Latitude { get { return Get("GPS.Latitude"); } }
		public VariableValue Longitude { get { return Get("GPS.Longitude"); } }
		public VariableValue Elevation { get { return Get("GPS.Elevation"); } }
		public VariableValue Heading { get { return Get("GPS.Heading"); } }
		public VariableValue HasStrength { get { return Get("GPS.HasStrength"); } }
		public VariableValue Strength { get { return Get("GPS.Strength"); } }
		public VariableValue Time { get { return Get("GPS.Time"); } }
		public VariableValue Magnitude { get { return Get("GPS.Magnitude"); } }
	}
}
