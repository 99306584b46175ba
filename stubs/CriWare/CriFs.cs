// Stand-in for the CRI File System web installer (CriWare.installTargetPath, CriFsWebInstaller,
// CriFsUtility.WebInstall): the file is fetched over HttpClient into the data folder when the install is
// asked for, so its request is done at the first look and runs repeat exactly.
using System.IO;
using System.Net.Http;

public static class CriWare
{
	public static string installTargetPath { get { return UnityEngine.Application.persistentDataPath; } }
}

public static class CriFsWebInstaller
{
	public struct ModuleConfig
	{
		public uint numInstallers;
		public uint inactiveTimeoutSec;
	}

	public static bool isInitialized { get; private set; }
	public static ModuleConfig defaultModuleConfig { get { return new ModuleConfig { numInstallers = 2, inactiveTimeoutSec = 300 }; } }

	public static void InitializeModule(ModuleConfig config) { isInitialized = true; }

	public static void FinalizeModule() { isInitialized = false; }
}

public class CriFsInstallRequest
{
	public float progress { get; internal set; }
	public bool isDone { get; internal set; }
	public string error { get; internal set; }

	public void Dispose() { }
}

public static class CriFsUtility
{
	private static readonly HttpClient s_Client = new HttpClient();

	// GETs srcPath and writes its body to dstPath. A non-2xx status or a refused connection gives error and no file.
	public static CriFsInstallRequest WebInstall(string srcPath, string dstPath, object doneDelegate)
	{
		var req = new CriFsInstallRequest { isDone = true };
		try {
			using (HttpResponseMessage res = s_Client.Send(new HttpRequestMessage(HttpMethod.Get, srcPath))) {
				if (!res.IsSuccessStatusCode) {
					req.error = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
					return req;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(dstPath));
				using (FileStream file = File.Create(dstPath)) res.Content.ReadAsStream().CopyTo(file);
				req.progress = 1f;
			}
		} catch (HttpRequestException e) {
			req.error = "Cannot connect to destination host: " + e.Message;
		}
		return req;
	}
}
