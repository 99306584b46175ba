// CRI file install, as a Download state runs it: the game's installer fetches a version DB's files from
// a temp folder served by the test's own HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class CriTests : EngineTest
	{
		/// <summary>
		/// xUnit makes a new instance per test, so each test gets its own folder, listener and
		/// installer.
		/// </summary>
		private readonly string m_Dir = Directory.CreateTempSubdirectory().FullName;
		private readonly HttpListener m_Listener = new HttpListener();
		private readonly List<string> m_Got = new List<string>();
		private readonly CRIFileInstaller m_Inst = new CRIFileInstaller();
		private readonly CRIFileVersionDB m_DB = ScriptableObject.CreateInstance<CRIFileVersionDB>();

		public CriTests()
		{
			PlayerPrefs.DeleteAll();
			foreach (string f in new[] { "bgm.acb", "bgm.awb", "se.acb", "voice.acb", "Star.acf" }) File.WriteAllText(Path.Combine(m_Dir, f), f);
			// Each extension is one file. Rows with m_FirstDL 1 are fetched by a first-download
			// Install, except the acf, which only InstallAcf fetches.
			m_DB.m_Params = new[] { Row("bgm", 1, "acb", "awb"), Row("se", 1, "acb"), Row("voice", 0, "acb"), Row("Star", 1, "acf") };
			string url = "http://127.0.0.1:" + GameServer.GameServer.FreePort() + "/";
			m_Listener.Prefixes.Add(url);
			m_Listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
			m_Inst.Setup(url);
		}

		public override void Dispose()
		{
			m_Inst.CleanCache();
			m_Listener.Close();
			Directory.Delete(m_Dir, true);
			base.Dispose();
		}

		private static CRIFileVersionDB_Param Row(string name, int firstDL, params string[] exts)
		{
			return new CRIFileVersionDB_Param { m_FileName = name, m_Version = 1, m_FirstDL = firstDL, m_Exts = exts };
		}

		private void Serve()
		{
			while (true) {
				HttpListenerContext ctx;
				// GetContext throws once Dispose closes the listener, and that ends this thread.
				try { ctx = m_Listener.GetContext(); } catch (Exception) { return; }
				string path = Path.Combine(m_Dir, ctx.Request.Url.AbsolutePath.TrimStart('/'));
				// Every request is recorded, including ones answered with 404.
				lock (m_Got) m_Got.Add(Path.GetFileName(path));
				if (File.Exists(path)) ctx.Response.OutputStream.Write(File.ReadAllBytes(path));
				else ctx.Response.StatusCode = 404;
				ctx.Response.Close();
			}
		}

		// Runs the install to its end, as the Download state does, and gives the files fetched.
		private string[] Run(Action start)
		{
			lock (m_Got) m_Got.Clear();
			start();
			// IsInstalling also goes false when a file fails, so a failed install ends the loop
			// too.
			while (m_Inst.IsInstalling) { m_Inst.Update(); Player.RunFrame(); }
			lock (m_Got) return m_Got.ToArray();
		}

		[Fact]
		public void InstallsFirstDownloadThenOnlyWhatChanged()
		{
			Assert.Equal(new[] { "bgm.acb", "bgm.awb", "se.acb" }, Run(() => m_Inst.Install(m_DB, true)));
			Assert.Equal("bgm.awb", File.ReadAllText(Path.Combine(CRIFileInstaller.InstallPath, "bgm.awb")));
			Assert.Equal("1", PlayerPrefs.GetString("cri_se.acb"));
			Assert.Equal(1f, m_Inst.Ratio);
			Assert.False(m_Inst.IsError);

			// The stored versions match the DB, so nothing is fetched.
			Assert.Empty(Run(() => m_Inst.Install(m_DB, true)));
			m_DB.m_Params[1].m_Version = 2;
			Assert.True(m_Inst.CheckVersionUpdate(m_DB, "se.acb"));
			Assert.False(m_Inst.CheckVersionUpdate(m_DB, "bgm.acb"));
			Assert.Equal(new[] { "se.acb" }, Run(() => m_Inst.Install(m_DB, true)));
			Assert.Equal("2", PlayerPrefs.GetString("cri_se.acb"));
			Assert.False(m_Inst.CheckVersionUpdate(m_DB, "se.acb"));
			// voice has m_FirstDL 0 and was never installed, so it still reports an update.
			Assert.True(m_Inst.CheckVersionUpdate(m_DB, "voice.acb"));

			Assert.Equal(new[] { "Star.acf" }, Run(() => m_Inst.InstallAcf(m_DB)));
			Assert.True(m_Inst.IsExist("Star.acf"));

			Assert.True(m_Inst.CleanCache());
			Assert.Empty(Directory.GetFiles(CRIFileInstaller.InstallPath));
			Assert.Equal("", PlayerPrefs.GetString("cri_se.acb"));
			Assert.True(m_Inst.CheckVersionUpdate(m_DB, "bgm.acb"));
		}

		[Fact]
		public void MissingFileStopsTheInstallUntilRetried()
		{
			File.Delete(Path.Combine(m_Dir, "bgm.awb"));
			// The install stops at the missing file. se.acb, listed after it, is never requested.
			Assert.Equal(new[] { "bgm.acb", "bgm.awb" }, Run(() => m_Inst.Install(m_DB, true)));
			Assert.True(m_Inst.IsError);
			Assert.False(m_Inst.IsExist("bgm.awb"));
			Assert.True(m_Inst.Ratio < 1f);

			File.WriteAllText(Path.Combine(m_Dir, "bgm.awb"), "bgm.awb");
			// A retry fetches the files not yet tried first, then the one that failed.
			Assert.Equal(new[] { "se.acb", "bgm.awb" }, Run(m_Inst.RetryInstall));
			Assert.False(m_Inst.IsError);
			Assert.Equal(1f, m_Inst.Ratio);
			Assert.Equal("1", PlayerPrefs.GetString("cri_bgm.awb"));
		}
	}
}
