/*
 * Queues named asset loads and starts them in list order, with a cap on how many run at once; each
 * request returns a handler that the caller polls. Load only records the name, so the loader's
 * Update must be called repeatedly before any load actually begins. The handler then reports
 * completion and error and can find a loaded asset by name. Unload and UnloadAll release the
 * underlying handles and drop them from the queue.
 */
using System.Collections.Generic;
using Galvitia;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// リソースの読み込みハンドラ
	/// </summary>
	public class ABResourceObjectHandler
	{
		public string ResourceName { get; private set; }
		public GalvitiaResource.Handler Hndl { get; set; }

		public ABResourceObjectHandler( string resourceName )
		{
			ResourceName = resourceName;
		}

		public bool IsDone()
		{
			// Hndl stays null until the loader's Update starts this load, so a handler that is
			// only queued reports neither done nor error.
			return Hndl != null && Hndl.IsDone && !Hndl.IsError;
		}

		public bool IsError()
		{
			return Hndl != null && Hndl.IsError;
		}

		/// <summary>
		/// 読み込んだアセットを名前で探す. 無ければnull.
		/// </summary>
		public Object FindObj( string objName, bool isOutputErrorLog = false )
		{
			if( IsDone() ){
				// This is a linear scan, so when two assets share a name the first one in the
				// handle's asset order is returned.
				foreach( Object obj in Hndl.assets ){
					if( obj != null && obj.name == objName ){
						return obj;
					}
				}
			}
			if( isOutputErrorLog ){
				Debug.LogError( "ABResourceObjectHandler.FindObj() >>> not found " + objName + " in " + ResourceName );
			}
			return null;
		}
	}

	/// <summary>
	/// リソースの読み込みを管理する. 同時読み込み数(負なら無制限)まで順に読み込む.
	/// </summary>
	public class ABResourceLoader
	{
		private int m_SimultaneouslyNum;
		private List<ABResourceObjectHandler> m_Hndls = new List<ABResourceObjectHandler>();

		public ABResourceLoader( int simultaneouslyNum )
		{
			m_SimultaneouslyNum = simultaneouslyNum;
		}

		public ABResourceObjectHandler Load( string resourceName )
		{
			ABResourceObjectHandler hndl = new ABResourceObjectHandler( resourceName );
			m_Hndls.Add( hndl );
			return hndl;
		}

		public void Update()
		{
			// Counts loads that were started but have not finished, so the cap includes work begun
			// in earlier frames.
			int loading = m_Hndls.FindAll( h => h.Hndl != null && !h.Hndl.IsDone ).Count;
			foreach( ABResourceObjectHandler hndl in m_Hndls ){
				// A negative cap never breaks. With a cap of 2 and one load in flight, only the
				// first handler in the list that has not started is started in this call.
				if( m_SimultaneouslyNum >= 0 && loading >= m_SimultaneouslyNum ){
					break;
				}
				if( hndl.Hndl == null ){
					hndl.Hndl = GalvitiaResourceManager.LoadAsync( hndl.ResourceName );
					loading++;
				}
			}
		}

		public void Unload( ABResourceObjectHandler hndl )
		{
			GalvitiaResourceManager.UnloadHandler( hndl.Hndl, false );
			m_Hndls.Remove( hndl );
		}

		public void UnloadAll( bool isUnloadAllLoadedObjects )
		{
			foreach( ABResourceObjectHandler hndl in m_Hndls ){
				GalvitiaResourceManager.UnloadHandler( hndl.Hndl, isUnloadAllLoadedObjects );
			}
			m_Hndls.Clear();
		}
	}
}
