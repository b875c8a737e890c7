using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Starts the example, the game's start, as its own process in a folder of its own, types the
/// commands, reads one screen a command and then ends it, so that the prefs file holds only what
/// the game saved itself.
/// </summary>
public sealed class Player : IDisposable {
	readonly string sFolder = Directory.CreateTempSubdirectory("game").FullName;

	string PrefsFile { get { return Path.Combine(sFolder, "PlayerPrefs.txt"); } }

	public void Dispose () { Directory.Delete(sFolder, true); }

	public void Write (params string[] asPrefs) { File.WriteAllLines(PrefsFile, asPrefs); }

	public int Pref (string sKey) {
		string sLine = File.ReadAllLines(PrefsFile).FirstOrDefault(s => s.StartsWith(sKey + "="));
		return sLine == null ? -1 : int.Parse(sLine.Substring(sKey.Length + 1));
	}

	/// <summary>What each command printed, in order; fewer where the game ended first.</summary>
	public List<string> Play (params string[] asCommands) {
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) {
			WorkingDirectory = sFolder, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		using Process p = Process.Start(info);
		p.BeginErrorReadLine();
		foreach(string s in asCommands)
			p.StandardInput.WriteLine(s);
		p.StandardInput.Flush();
		List<string> lsScreens = new List<string>();
		StringBuilder sb = new StringBuilder();
		for(string sLine; lsScreens.Count < asCommands.Length && (sLine = p.StandardOutput.ReadLine()) != null; )
		{
			if(sLine != "")
				sb.AppendLine(sLine);
			else
			{
				lsScreens.Add(sb.ToString());
				sb.Clear();
			}
		}
		p.Kill();
		p.WaitForExit();
		return lsScreens;
	}

	public static int Score (string sScreen) { return int.Parse(Regex.Match(sScreen, @"ScoreText: (\d+)m").Groups[1].Value); }

	public static double OffsetY (string sScreen, string sName) {
		return double.Parse(Regex.Match(sScreen, sName + @" shows \S+ offset \([-\d.]+, ([-\d.]+)\)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
