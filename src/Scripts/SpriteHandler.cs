/*
 * Tracks one sprite loaded through a resource handler, with a reference count that starts at 1.
 * ApplyObj is polled until the handler is done, then takes the first Sprite asset, or builds a
 * blank placeholder of DummyWidth by DummyHeight if loading failed or yielded no sprite, and
 * releases the handler. IsAvailable becomes true only after that. DestroyObj frees whichever kind
 * of sprite is held.
 */
using UnityEngine;
using Galvitia;


namespace Star {
	public class SpriteHandler {
		public bool IsDummySprite { get; set; } = false;
		public Sprite Obj { get; set; } = null;
		public int DummyWidth { get; set; }
		public int DummyHeight { get; set; }
		public Galvitia.GalvitiaResource.Handler Hndl { get; set; } = null;
		public string Path { get; private set; } = null;
		public int RefCount { get; private set; } = 0;
		public SpriteHandler( Galvitia.GalvitiaResource.Handler hndl, string path ) {
			this.Hndl = hndl;
			this.Path = path;
			this.RefCount = 1;
		}
		public int AddRef() {
			return ++this.RefCount;
		}
		public int RemoveRef() {
			return --this.RefCount;
		}
		public void ResetRef() {
			this.RefCount = 0;
		}
		public bool IsAvailable() {
			// True only once ApplyObj has released the handler and a sprite is held.
			return this.Hndl == null && this.Obj != null;
		}
		public bool ApplyObj() {
			// Returns false while loading is unfinished, so callers poll again.
			if( this.Hndl != null && this.Hndl.IsDone ) {
				if( !this.Hndl.IsError ) {
					this.Obj = null;
					if( this.Hndl.assets != null ) {
						for( int i = 0; i < this.Hndl.assets.Length; i++ ) {
							if( this.Hndl.assets[i] is Sprite ) {
								this.Obj = this.Hndl.assets[i] as Sprite;
								break;
							}
						}
					}
				}
				this.IsDummySprite = false;
				if( this.Hndl.IsError || this.Obj == null ) {
					this.IsDummySprite = true;
					// DummyWidth and DummyHeight must be set before loading completes, because
					// they size the placeholder.
					this.Obj = Sprite.Create( new Texture2D( this.DummyWidth, this.DummyHeight ), new Rect( 0, 0, DummyWidth, DummyHeight ), new Vector2( 0.5f, 0.5f ) );
					if( this.Hndl.IsError ) {
						// Clears the recorded error for this resource name.
						Galvitia.GalvitiaResourceManager.ClearError( this.Hndl.resourceName );
					}
				}
				// The handler is released on success too; the sprite stays in Obj.
				Galvitia.GalvitiaResourceManager.UnloadHandler( this.Hndl, false );
				this.Hndl = null;
				return true;
			}
			return false;
		}
		public void DestroyObj() {
			// Loaded sprites go back through Resources, while placeholders and their textures were
			// created here, so both are destroyed.
			if( !this.IsDummySprite ) {
				Resources.UnloadAsset( this.Obj );
			} else if( this.Obj != null ) {
				Object.Destroy( this.Obj.texture );
				Object.Destroy( this.Obj );
			}
			this.Obj = null;
			// A handler that is still pending is released as well.
			if( this.Hndl != null ) {
				Galvitia.GalvitiaResourceManager.UnloadHandler( this.Hndl, false );
				this.Hndl = null;
			}
		}
	}
}
