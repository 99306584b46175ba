// Stand-in for the CRI ADX2 sound middleware (CriAtom, CriAtomExAcb, CriAtomExPlayer): cue sheets are
// registered by name and a player keeps what it is playing. No sound is made.
using System.Collections.Generic;

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
	/// <summary>
	/// Never true in this stub; in CRI's plugin a cue sheet reports loading while its ACB/AWB data
	/// is still being read.
	/// </summary>
	public bool IsLoading { get { return false; } }
}

public class CriAtomExAcb
{
	internal CriAtomExAcb(string name) { this.name = name; }
	public string name { get; }
}

public static class CriAtom
{
	private static readonly Dictionary<string, CriAtomCueSheet> s_Sheets = new Dictionary<string, CriAtomCueSheet>();

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile)
	{
		if (!s_Sheets.TryGetValue(name, out CriAtomCueSheet sheet)) {
			sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
			s_Sheets.Add(name, sheet);
		}
		return sheet;
	}

	public static void RemoveCueSheet(string name) { s_Sheets.Remove(name); }

	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		return s_Sheets.ContainsKey(cueSheetName) ? new CriAtomExAcb(cueSheetName) : null;
	}
}

public struct CriAtomExPlayback
{
	public uint id;
}

public class CriAtomExPlayer
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	private static uint s_NextID = 1;
	private CriAtomExAcb m_Acb;
	private string m_CueName;
	private Status m_Status = Status.Stop;
	private float m_Volume = 1f;

	public void SetCue(CriAtomExAcb acb, string name)
	{
		m_Acb = acb;
		m_CueName = name;
	}

	// The cue plays until Stop (BGM cues loop).
	public CriAtomExPlayback Start()
	{
		m_Status = m_Acb == null || string.IsNullOrEmpty(m_CueName) ? Status.Error : Status.Playing;
		return new CriAtomExPlayback { id = s_NextID++ };
	}

	public void SetVolume(float volume) { m_Volume = volume; }

	public void Stop() { m_Status = Status.Stop; }

	public Status GetStatus() { return m_Status; }

	public void Dispose() { m_Status = Status.Stop; }
}
