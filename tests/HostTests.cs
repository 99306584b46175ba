/*
 * Runs the host's command loop on one scene with scripted input, checking that it reports the
 * load, prints the scene's object tree and answers an unknown target.
 */
using System.IO;
using Xunit;

namespace Star.Tests
{
	public class HostTests : EngineTest
	{
		[Fact]
		public void Host_PrintsTheSceneItLoadedAndTheScreen()
		{
			var output = new StringWriter();
			Host.Program.Run("SelectedCharaInfoLevelNewLine", new StringReader("screen\nnoSuch.Method\n"), output);
			string text = output.ToString();
			Assert.Contains("[scene] loaded SelectedCharaInfoLevelNewLine", text);
			Assert.Contains("SelectedCharaInfoLevelNewLine\n  m_Source\n", text.Replace("\r", ""));
			Assert.Contains("? no active noSuch", text);
		}
	}
}
