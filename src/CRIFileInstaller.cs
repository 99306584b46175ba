/*
 * Downloads CRI files from a base URL into a local directory and tracks which version of each file
 * is present. A caller runs Setup once, starts a batch with one of the Install overloads, then
 * calls Update repeatedly until IsInstalling turns false. Update takes names from the pending
 * list, starts at most two web installs at a time, and moves each finished request into either the
 * done count or the error list. Installed versions are stored per file in PreviewLabs.PlayerPrefs
 * under a key built from the relative file name, and IsExist, CleanCache and CheckVersionUpdate
 * read or clear those same keys. After an error, RetryInstall puts the failed names back in the
 * queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

namespace Star
{
	/// <summary>
	/// CRIファイルのインストーラ。
	/// </summary>
	public class CRIFileInstaller
	{
		/// <summary>
		/// Pairs one running web install request with its file name and the version to record once
		/// the request succeeds.
		/// </summary>
		public class InstallData
		{
			public string				m_FileName;							//!< ファイル名
			public uint					m_IdealVer;							//!< 最新バージョン
			public CriFsInstallRequest	m_Request;							//!< インストールリクエスト
			
			public InstallData()
			{
			}
			
			//! 進行度取得
			public float GetProgress()
			{
				// A missing request, or one reporting negative progress, counts as zero, so it
				// adds nothing to FinishedFileCount.
				if(m_Request != null && m_Request.progress >= 0.0f){
					return m_Request.progress;
				}

				return 0.0f;
			}
		}
		
		/// <summary>インストール先ディレクトリのパス</summary>
		public static string InstallPath = null;

		/// <summary>
		/// Each version key is this prefix plus the path relative to InstallPath, e.g. "sub/x.acb"
		/// gives "cri_sub/x.acb".
		/// </summary>
		private const string PREFS_FORMAT = "cri_{0}";
		private const string SAVE_DIR_NAME = "c.r";

		private string								m_URL 				= null;				//!< URL
		private bool									m_IsInstalling		= false;			//!< インストール中？
		private bool									m_IsError			= false;			//!< インストールエラー

		private int									m_FileCount			= 0;				//!< ファイル数.
		private int									m_FileCountMax		= 0;				//!< ファイル数の最大値
		/// <summary>
		/// Also passed to the web installer module in Setup as its installer count, so the module's
		/// count matches the cap Update applies.
		/// </summary>
		private uint								m_SimultaneouslyNum	= 2;				//!< 同時ダウンロード数
		
		/// <summary>
		/// Maps file names without extension to the version to install; InstallProcess skips any
		/// queued file whose name is not a key.
		/// </summary>
		private Dictionary<string,uint>				m_VersionDict		= null;				//!< バージョン辞書
		/// <summary>
		/// Holds the same list object handed to Install, so Update removes entries from the
		/// caller's list as it starts them.
		/// </summary>
		private List<string>						m_InstallFileNames	= null;				//!< 処理待ちファイル名リスト
		private List<string>						m_ErrorFileNames	= new List<string>();	//!< エラーが起きたファイル名リスト
		private List<InstallData>					m_InstallingList	= null;				//!< 処理中データリスト
		
		/// <summary>
		/// Indices into m_InstallFileNames handled in the current Update pass, kept as a field so
		/// the list is reused on each call.
		/// </summary>
		private List<int>							m_RemoveKeys		= new List<int>();
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CRIFileInstaller()
		{

		}
		
        /// <summary>
        /// インストール中か.
        /// </summary>
		public bool	IsInstalling 	{ get { return m_IsInstalling; } }

        /// <summary>
        /// インストール中にエラーが起きたか.
        /// </summary>
		public bool	IsError 		{ get { return m_IsError; } }

		/// <summary>
		/// 終了したファイル数
		/// </summary>
		public float FinishedFileCount
		{
			get
			{
				// Adds the fractional progress of running requests to the whole-file count: 3 done
				// plus requests at 0.5 and 0.25 gives 3.75.
				float ret = (float)m_FileCount;
				if(m_InstallingList != null){
					for( int i = 0; i < m_InstallingList.Count; i++ ){
						ret += m_InstallingList[i].GetProgress();
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// ファイル数の最大値
		/// </summary>
		public float FileCountMax
		{
			get
			{
				return (float)m_FileCountMax;
			}
		}

		/// <summary>
		/// プロセス率
		/// </summary>
		public float Ratio
		{
			get
			{
				// An empty batch reports complete; otherwise 3.75 of 10 files gives 0.375.
				if( FileCountMax <= 0.0f ){return 1.0f;}
				return FinishedFileCount / FileCountMax;
			}
		}
		
		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update()
		{
			if( m_IsInstalling == true ){
				if( m_IsError == false ){
					if( 0 < m_InstallFileNames.Count ){
						m_RemoveKeys.Clear();
						{
							// 上から処理対象を見る
							for( int i = 0; i < m_InstallFileNames.Count; i++ ){
								// 同時処理できる数超えてたら後回し
								if( m_InstallingList.Count >= m_SimultaneouslyNum ){
									// Entries before the break are exactly indices 0 to k-1, so
									// each call only handles the front of the queue.
									break;
								}
								
								uint ideal_ver = 0;
								// A null request means the file is either not in the version
								// dictionary or already present at its ideal version, so it counts
								// as finished without a download.
								CriFsInstallRequest request = InstallProcess(m_InstallFileNames[i], out ideal_ver);
								if(request != null){
									// 登録
									InstallData data = new InstallData();
									data.m_FileName = m_InstallFileNames[i];
									data.m_IdealVer = ideal_ver;
									data.m_Request = request;
									m_InstallingList.Add(data);
								} else {
									// インストール済み
									m_FileCount++ ;
								}

								// 削除キー登録
								m_RemoveKeys.Add(i);
							}
						}
						
						// 処理待ちリストから削除
						for( int i = m_RemoveKeys.Count - 1 ; i >= 0 ; --i ){
							// Removing from the highest index down keeps the lower indices in
							// m_RemoveKeys valid.
							m_InstallFileNames.RemoveAt(m_RemoveKeys[i]);
						}
					}
				}

				// 処理中のリスト確認
				for( int i = m_InstallingList.Count - 1; i >= 0; i-- ){
					// Walks backwards because finished entries are removed inside the loop.
					if(m_InstallingList[i].m_Request.isDone == true){
						// 処理終了している
						if(string.IsNullOrEmpty(m_InstallingList[i].m_Request.error) == false){
							// エラー
							m_IsError = true;
							// The failed name is kept for RetryInstall; no version is saved, so
							// IsExist still treats the file as missing.
							m_ErrorFileNames.Add(m_InstallingList[i].m_FileName);
						} else {
							// 正常終了
							// バージョン情報保存
							this.SetVersion( m_InstallingList[i].m_FileName, m_InstallingList[i].m_IdealVer.ToString() );
							m_FileCount++ ;

						}

						// リクエスト破棄
						m_InstallingList[i].m_Request.Dispose();
						// リストから削除
						m_InstallingList.RemoveAt(i);
					}
				}

				// 終了判定
				if( m_IsError == true ){
					// エラー時は、処理待ちリストは全部無視して
					// 完了を待つ
					if( m_InstallingList.Count == 0 ){
						// On error no new requests start, so the batch ends once in-flight
						// requests drain, leaving unstarted names queued for RetryInstall.
						m_IsInstalling = false;
					}
				} else {
					if( m_InstallFileNames.Count <= 0 && m_InstallingList.Count <= 0 ){
						m_IsInstalling = false;
					}
				}
			}
		}
		
		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="url">配布URL</param>
		public void Setup( string url )
		{
			// ダウンロードするURLを指定
			m_URL = url;
			// インストール先ディレクトリを作成
			InstallPath = Path.Combine(CriWare.installTargetPath, SAVE_DIR_NAME).Replace("\\", "/");
			// モジュールの初期化
			if( CriFsWebInstaller.isInitialized == false ){
				// The module is initialized only when it is not already running; if it is, a later
				// Setup keeps the earlier config.
				var config = CriFsWebInstaller.defaultModuleConfig;
				config.numInstallers = m_SimultaneouslyNum;	// 同時ダウンロード数
				config.inactiveTimeoutSec = 20;					// 非アクティブ状態で指定時間経過した場合、強制的にInstaller開放

				CriFsWebInstaller.InitializeModule(config);
			}

			if (!Directory.Exists(InstallPath))
			{
				Directory.CreateDirectory(InstallPath);
			}

			// Resets status flags but not the queues; with m_FileCountMax at zero, Ratio reports 1
			// until Install starts a batch.
			m_IsInstalling = false;
			m_IsError = false;
			m_FileCountMax = 0;
			
			Debug.LogFormat( "CRIFileInstaller.Setup()  >>> URL:{0}, InstallPath:{1}", m_URL, InstallPath );
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Destroy()
		{
			if (CriFsWebInstaller.isInitialized == true)
			{
				// モジュールの終了
				CriFsWebInstaller.FinalizeModule();
			}
		}
		
		/// <summary>
		/// データベースを解析
		/// </summary>
		/// <param name="criFileVersionDB">CRIファイルバージョンDB</param>
		/// <param name="isFirstDL">初回DLのみ</param>
		/// <param name="specificFileNameWithoutExt">特定ファイル名を指定(拡張子無し)</param>
		/// <param name="out_versionDict"></param>
		/// <param name="out_installFileNames"></param>
		/// <returns></returns>
		public static int ParseCRIFileVersionDB(CRIFileVersionDB criFileVersionDB,
		                                        bool isFirstDL, 
		                                        out Dictionary<string,uint> out_versionDict,
		                                        out List<string> out_installFileNames,
		                                        string specificFileNameWithoutExt=null )
		{
			out_versionDict = new Dictionary<string, uint>();
			out_installFileNames = new List<string>();

			// Entries are filtered by the first-download flag and, when a specific name is given,
			// by exact name match.
			for(int i = 0; i < criFileVersionDB.m_Params.Length; ++i){
				// 初回DLかどうか
				if(isFirstDL == true && criFileVersionDB.m_Params[i].m_FirstDL != 1){
					continue;
				}
				
				// 特定のファイル名を指定されている場合
				if(string.IsNullOrEmpty(specificFileNameWithoutExt)==false 
				   && criFileVersionDB.m_Params[i].m_FileName != specificFileNameWithoutExt){
					continue;
				}

				string fileName = null;
				uint version = 0;
				// GetPaths supplies the entry's name, its version and the file paths to install
				// for it.
				List<string> filePaths = CRIFileVersionDB_Ext.GetPaths(criFileVersionDB, i, out fileName, out version);
				// Entries whose paths include the ACF file are left out here; InstallAcf installs
				// it on its own.
				if(filePaths.Contains("Star.acf")){
					continue;
				}

				// バージョンリストに登録
				if(out_versionDict.ContainsKey(fileName) == false){
					out_versionDict.Add(fileName, version);
				}

				// インストールファイル名リストに登録
				out_installFileNames.AddRange(filePaths);
			}

			// The count is the number of queued paths, not the number of entries.
			return out_installFileNames.Count;
		}

		/// <summary>
		/// インストールを開始する
		/// </summary>
		/// <param name="criFileVersionDB">CRIファイルバージョンDB</param>
		/// <param name="isFirstDL">初回DLのみ</param>
		/// <param name="specificFileNameWithoutExt">特定ファイル名を指定(拡張子無し)</param>
		public void Install(CRIFileVersionDB criFileVersionDB, bool isFirstDL, string specificFileNameWithoutExt )
		{
			Dictionary<string,uint> versionDict = new Dictionary<string, uint>();
			List<string> installFileNames = new List<string>();

			// The returned count is not needed; an empty list makes the batch end on the next
			// Update.
			ParseCRIFileVersionDB(
				criFileVersionDB,
				isFirstDL,
				out versionDict,
				out installFileNames,
				specificFileNameWithoutExt
			);

			this.Install( versionDict, installFileNames );
		}

		/// <summary>
		/// インストールを開始する
		/// </summary>
		/// <param name="criFileVersionDB">CRIファイルバージョンDB</param>
		/// <param name="isFirstDL">初回DLのみ</param>
		public void Install(CRIFileVersionDB criFileVersionDB, bool isFirstDL )
		{
			Dictionary<string,uint> versionDict = new Dictionary<string, uint>();
			List<string> installFileNames = new List<string>();

			ParseCRIFileVersionDB(
				criFileVersionDB,
				isFirstDL,
				out versionDict,
				out installFileNames,
				null
			);

			this.Install( versionDict, installFileNames );
		}

		/// <summary>
		/// インストール開始
		/// </summary>
		/// <param name="versionDict">バージョン辞書</param>
		/// <param name="installFileNames">インストールファイル名リスト</param>
		public void Install( Dictionary<string,uint> versionDict, List<string> installFileNames )
		{
			// 処理中なら、開始しない
			if(m_IsInstalling == true){
				// A call during an active batch is dropped, so callers wait for IsInstalling to be
				// false.
				return;
			}
			
			// インストール開始
			m_IsInstalling = true;
			m_IsError = false;
			
			// With a null argument the flags are still set, but the previous queues stay in place.
			if( versionDict != null && installFileNames != null ){
				m_VersionDict = versionDict;
				m_InstallFileNames = installFileNames;
				
				m_FileCount = 0;
				// The total is fixed here; files requeued by RetryInstall are already part of it.
				m_FileCountMax = m_InstallFileNames.Count;
				m_InstallingList = new List<InstallData>();
			}
		}

		/// <summary>
		/// リトライ
		/// </summary>
		public void RetryInstall()
		{
			// Only acts after an error; failed names go to the back of the pending queue, and
			// Update restarts them along with any names left unstarted.
			if(m_IsError == true){
				for( int i = 0; i < m_ErrorFileNames.Count; i++ ){
					Debug.LogFormat( "CRIFileInstaller.RetryInstall() >>> [{0}]{1}", i, m_ErrorFileNames[i] );
					m_InstallFileNames.Add(m_ErrorFileNames[i]);
				}
				m_ErrorFileNames.Clear();
				
				// インストール再開
				m_IsInstalling = true;
				m_IsError = false;
			}
		}

		/// <summary>
		/// バージョン更新が必要か確認する
		/// </summary>
		/// <param name="criFileVersionDB">CRIファイルバージョンDB</param>
		/// <param name="fileName">ファイル名</param>
		/// <returns>更新が必要ならtrue</returns>
		public bool CheckVersionUpdate( CRIFileVersionDB criFileVersionDB, string fileName )
		{
			string fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);

			Dictionary<string,uint> versionDict = new Dictionary<string, uint>();
			List<string> installFileNames = new List<string>();

			ParseCRIFileVersionDB(
				criFileVersionDB,
				false,
				out versionDict,
				out installFileNames,
				fileNameWithoutExt
			);

			// An update is needed only when the DB lists the file and either the stored version or
			// the file on disk does not match.
			if( versionDict.Count > 0 && installFileNames.Count > 0 ){
				uint idealVer = 0;
				// The dictionary is keyed without extension, while IsExist takes the full name so
				// its key and path match those written by Update.
				if(versionDict.TryGetValue(fileNameWithoutExt, out idealVer) == false){
					return false;
				}

				bool isExist = this.IsExist(fileName, idealVer);
				if(isExist == false){
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// ACFファイルをインストールする
		/// </summary>
		/// <param name="criFileVersionDB">CRIファイルバージョンDB</param>
		public void InstallAcf( CRIFileVersionDB criFileVersionDB )
		{
			string acfNameWithoutExt = null;
			uint version = 0;
			// An empty path means the DB has no ACF entry, and nothing is started.
			string acfPath = CRIFileVersionDB_Ext.GetAcf(criFileVersionDB, out acfNameWithoutExt, out version);
			if( string.IsNullOrEmpty(acfPath) == true ){
				return ;
			}
			
			Dictionary<string,uint> versionDict = new Dictionary<string, uint>();
			versionDict.Add(acfNameWithoutExt, version);

			List<string> installFileNames = new List<string>();
			installFileNames.Add(acfPath);

			// Goes through the same Install gate, so it is ignored while another batch runs.
			this.Install ( versionDict, installFileNames );
		}
		
		/// <summary>
		/// 古いキャッシュを削除する
		/// </summary>
		/// <returns></returns>
		public bool CleanCache()
		{
			try {
				DirectoryInfo dir_info = new DirectoryInfo(InstallPath);
				
				this.CleanCacheProcess(dir_info);
			} catch(Exception) {
				// Any exception, such as a missing install directory, becomes false; files deleted
				// before it stay deleted.
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// キャッシュクリア処理
		/// </summary>
		/// <param name="dirInfo"></param>
		/// <param name="path"></param>
		private void CleanCacheProcess(DirectoryInfo dirInfo, string path = "")
		{
			foreach (FileInfo file in dirInfo.GetFiles())
			{
				// 一つ一つチェックして消すのは時間がかかる
				// ダウンロードする時に上書きするので、チェックしない
				string filepath = Path.Combine(path, file.Name).Replace("\\","/");

				// バージョン情報削除
				this.DeleteVersion(filepath);

				// ファイル削除
				file.Delete();
			}
			// The relative path grows by one level per recursion, so the deleted keys match those
			// written for files in subdirectories.
			foreach (DirectoryInfo subdir in dirInfo.GetDirectories())
			{
				CleanCacheProcess(subdir, Path.Combine(path, subdir.Name).Replace("\\","/"));
			}
		}

		/// <summary>
		/// 取得先のURLを取得する
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		private string GetSrcPath(string fileName)
		{
			// Plain concatenation, so m_URL must already end with a separator.
			return m_URL + fileName;
		}

		/// <summary>
		/// 保存先のパスを取得する
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		private string GetDestPath(string fileName)
		{
			// Backslashes become slashes, so the path uses forward slashes throughout.
			return Path.Combine(InstallPath, fileName).Replace("\\","/");
		}

		/// <summary>
		/// バージョンを保存する
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="version"></param>
		private void SetVersion(string fileName, string version)
		{
			string key = this.GetFileVersionKey(fileName);
			PreviewLabs.PlayerPrefs.SetString(key, version);
			// Each change is flushed immediately rather than batched.
			PreviewLabs.PlayerPrefs.Flush();
		}

		/// <summary>
		/// バージョンを削除する
		/// </summary>
		/// <param name="fileName"></param>
		private void DeleteVersion(string fileName)
		{
			string key = this.GetFileVersionKey(fileName);
			PreviewLabs.PlayerPrefs.DeleteKey(key);
			PreviewLabs.PlayerPrefs.Flush();
		}
		
		/// <summary>
		/// ファイルを存在確認する
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public bool IsExist(string fileName)
		{
			string destpath = this.GetDestPath(fileName);
			return File.Exists(destpath);
		}
		
		
		/// <summary>
		/// ファイルが存在するか
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="version">バージョン</param>
		/// <returns>指定バージョンのファイルが存在すればtrue</returns>
		private bool IsExist( string fileName, uint version )
		{
			string key = this.GetFileVersionKey( fileName );
			// A missing key reads as "0", so a wanted version of 0 matches without a stored entry,
			// and only the file check below decides.
			string ver = PreviewLabs.PlayerPrefs.GetString( key, "0" );
			
			if( ver != version.ToString() ){
				return false;
			}
			
			// バージョンは更新したけど、実体が無い場合は、再度取りに来てもらうようにする
			string destpath = this.GetDestPath(fileName);
			if( File.Exists(destpath) == false ){
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// インストール処理
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns>CriFsInstallRequest、nullの場合はインストール対象ではない</returns>
		private CriFsInstallRequest InstallProcess(string fileName, out uint out_idealVer )
		{
			out_idealVer = 0;
			
			string fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
			
			uint idealVer = 0;
			// The lookup uses the name without extension, so "bgm.acb" and "bgm.awb" both take the
			// version stored under "bgm".
			if(m_VersionDict.TryGetValue(fileNameWithoutExt, out idealVer) == false){
				return null;
			}
			
			out_idealVer = idealVer;
			
			bool isExist = this.IsExist(fileName, idealVer);
			if(isExist == true){
				return null;
			}

			// インストール
			string srcpath = this.GetSrcPath(fileName);
			string destpath = this.GetDestPath(fileName);
			// The request runs in the background; Update polls its isDone and error fields and
			// disposes it.
			CriFsInstallRequest request = CriFsUtility.WebInstall( srcpath, destpath, null );

			return request;
		}

		/// <summary>
		/// ファイルバージョンキーを取得する
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		private string GetFileVersionKey(string fileName)
		{
			string key = string.Format(PREFS_FORMAT, fileName);
			return key;
		}
	}
}
