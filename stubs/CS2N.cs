// Stand-in for the CS2N sign-in and badge service: any non-empty name and password sign in as a local user, and the version list comes from a plain downloads file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class CS2N : LocalSession
{
	public static bool showBadges = true;

	// Lines "version url", newest first.
	public static string downloadsList = Environment.GetEnvironmentVariable("CS2N_DOWNLOADS") ?? Path.Combine(AppContext.BaseDirectory, "cs2n-downloads.txt");

	public class Download
	{
		public string version;
		public string url;
	}

	CS2N(string user) : base(user)
	{
	}

	// Null with the reason in error when refused.
	public static CS2N SignIn(string user, string password, out string error)
	{
		error = string.IsNullOrWhiteSpace(user) ? "Please enter your user name."
			: string.IsNullOrEmpty(password) ? "Please enter your password." : null;
		return error == null ? new CS2N(user.Trim()) : null;
	}

	public void ListVersions(Action<List<Download>> done)
	{
		done(File.ReadAllLines(downloadsList).Where(line => line.Trim() != "")
			.Select(line => line.Split(' ')).Select(p => new Download { version = p[0], url = p[1] }).ToList());
	}

	public void GetDownloadUrl(Download download, Action<string> done)
	{
		done(download.url);
	}
}
