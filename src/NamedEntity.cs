using System.Collections.Generic;
using System.Linq;

public interface NamedEntity
{
	string name { get; }
}

public static class NamedEntityExtensions
{
	// The entry of that name, else null.
	public static T Lookup<T>(this IEnumerable<T> entities, string name) where T : NamedEntity
	{
		return entities.FirstOrDefault(e => e.name == name);
	}
}
