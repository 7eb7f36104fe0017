using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// A signed-in user's session, kept in Users/&lt;user&gt;.txt under the persistent data path as
/// lines of name, tab, value. With no user it is offline and kept in memory only.
/// </summary>
public class LocalSession : Session, ILocalSession
{
	readonly string file;

	static string UsersFolder { get { return Path.Combine(Application.persistentDataPath, "Users"); } }

	public LocalSession(string user)
	{
		if (user == null)
			return;
		file = Path.Combine(UsersFolder, user + ".txt");
		if (File.Exists(file))
		{
			foreach (string line in File.ReadAllLines(file))
			{
				string[] pair = line.Split(new[] { '\t' }, 2);
				data[pair[0]] = pair[1];
			}
		}
	}

	public static void ClearUsers()
	{
		if (Directory.Exists(UsersFolder))
			Directory.Delete(UsersFolder, true);
	}

	public override bool IsOnline()
	{
		return file != null;
	}

	protected override void Save()
	{
		if (file == null)
			return;
		Directory.CreateDirectory(UsersFolder);
		File.WriteAllLines(file, data.Select(p => p.Key + "\t" + p.Value));
	}

	public void RecheckMetaAchievements()
	{
		SendAchievements();
	}
}
