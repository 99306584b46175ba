/*
 * Loads folder-based resources and counts their users. LoadAsync creates or reuses one Handler per
 * resource name in a shared dictionary and adds one reference. The Handler lists the folder and
 * starts an async Resources load for each JSON or image file. UnloadHandler drops one reference
 * and, at zero, removes the handler and can destroy the loaded assets. A handler whose folder was
 * missing stays cached as an error until ClearError removes it, so every LoadAsync meanwhile gets
 * the same failed handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Galvitia
{
	public class GalvitiaResource
	{
		/// <summary>
		/// リソース(Resources/<resourceName>/ のフォルダ)の読み込みハンドラ. フォルダ内のファイルがアセット.
		/// </summary>
		public class Handler
		{
			public string resourceName { get; private set; }
			public bool IsError { get; private set; }
			/// <summary>
			/// An error counts as done. An existing folder with no usable files leaves the request
			/// list empty, so TrueForAll is true at once.
			/// </summary>
			public bool IsDone { get { return IsError || m_Requests.TrueForAll( r => r.isDone ); } }
			/// <summary>
			/// Null until done. On an error the request list is empty, so this returns an empty
			/// array.
			/// </summary>
			public UnityEngine.Object[] assets { get { return IsDone ? m_Requests.ConvertAll( r => r.asset ).ToArray() : null; } }
			public int RefCount;

			private List<ResourceRequest> m_Requests = new List<ResourceRequest>();

			public Handler( string resourceName, string dir )
			{
				this.resourceName = resourceName;
				// The folder is checked on disk; if it is missing, no load is started.
				IsError = !Directory.Exists( dir );
				if( IsError ){
					return;
				}
				foreach( string file in Directory.GetFiles( dir ) ){
					string ext = Path.GetExtension( file ).ToLower();
					// .json files load as GameObject, and .png, .jpg and .tga load as Sprite. The
					// match ignores case, and any other extension is skipped.
					Type type = ( ext == ".json" ) ? typeof( GameObject ) : ( ext == ".png" || ext == ".jpg" || ext == ".tga" ) ? typeof( Sprite ) : null;
					if( type != null ){
						// The Resources path is the resource name plus the file name without its
						// extension. For example, file "icon.png" under "Chara" loads
						// "Chara/icon".
						m_Requests.Add( Resources.LoadAsync( resourceName + "/" + Path.GetFileNameWithoutExtension( file ), type ) );
					}
				}
			}
		}
	}

	/// <summary>
	/// リソースの読み込みと参照カウントを管理する. 読み込みは次のフレームで完了する.
	/// エラーになったリソースは ClearError() されるまでエラーのまま.
	/// </summary>
	public static class GalvitiaResourceManager
	{
		private static Dictionary<string, GalvitiaResource.Handler> s_Handlers = new Dictionary<string, GalvitiaResource.Handler>();

		public static GalvitiaResource.Handler LoadAsync( string resourceName )
		{
			GalvitiaResource.Handler hndl;
			// Same name, same handler: a second LoadAsync returns the cached handler and only
			// raises RefCount.
			if( !s_Handlers.TryGetValue( resourceName, out hndl ) ){
				hndl = new GalvitiaResource.Handler( resourceName, Path.Combine( AppContext.BaseDirectory, "Resources", resourceName ) );
				s_Handlers.Add( resourceName, hndl );
			}
			hndl.RefCount++;
			return hndl;
		}

		public static void UnloadHandler( GalvitiaResource.Handler hndl, bool isUnloadAllLoadedObjects )
		{
			// The count is lowered first. The handler stays cached while others still hold it, and
			// error handlers are never removed here.
			if( hndl == null || --hndl.RefCount > 0 || hndl.IsError ){
				return;
			}
			s_Handlers.Remove( hndl.resourceName );
			// Assets are destroyed only if asked and only when loading has finished; otherwise
			// assets is null and nothing is destroyed.
			if( isUnloadAllLoadedObjects && hndl.assets != null ){
				foreach( UnityEngine.Object obj in hndl.assets ){
					UnityEngine.Object.Destroy( obj );
				}
			}
		}

		public static void ClearError( string resourceName )
		{
			GalvitiaResource.Handler hndl;
			// Only an error handler is removed, so the next LoadAsync for that name checks the
			// folder again.
			if( s_Handlers.TryGetValue( resourceName, out hndl ) && hndl.IsError ){
				s_Handlers.Remove( resourceName );
			}
		}
	}
}
