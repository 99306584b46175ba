/*
 * Loads the weapon-upgrade effect from an asset bundle, builds one hidden instance under this
 * object, and plays it on request until its clip ends. The expected call order is Prepare, polling
 * IsCompletePrepare or IsPrepareError, then Play, then polling IsCompletePlay. Update ticks the
 * loader every frame and advances eStep. During Prepare_Wait it instantiates the model, registers
 * its clips with m_GalvitiaAnimCtrl, sets the UI layer and sorting order, and releases the loader.
 * During Play_Wait it stops and hides the instance once normalized play time reaches 1.
 * m_IsDonePrepare is the shared gate for Prepare and Play.
 */
using UnityEngine;
using Galvitia;

namespace Star {
	public class MixWpnUpgradeEffectScene : MonoBehaviour {    
        /// <summary>
        /// Resolved with LayerMask.NameToLayer and applied to the instance tree and to every
        /// particle emitter.
        /// </summary>
        static private readonly string 	LAYER_MASK = "UI";
        /// <summary>
        /// Key passed to m_GalvitiaAnimCtrl.Play; it matches the suffix of OBJ_ANIM_PATH.
        /// </summary>
        static private readonly string 	PLAY_KEY = "Take 001";

        /// <summary>
        /// Bundle path loaded in Prepare.
        /// </summary>
        static private readonly string 	RESOURCE_PATH = "mix/mix_wpnupgrade.muast";
        static private readonly string	OBJ_MODEL_PATH = "Mix_WpnUpgrade";
        static private readonly string	OBJ_ANIM_PATH = "GalvitiaAC_Mix_WpnUpgrade@Take 001";


        /// <summary>
        /// None is the starting step and also the step after playback ends, so IsCompletePlay
        /// returns true before any Play.
        /// </summary>
        private enum eStep {
            None = -1,
            Prepare_Wait,
            /// <summary>
            /// No case in Update handles this step, so it persists until Prepare is called again,
            /// which is possible because m_IsDonePrepare stays false.
            /// </summary>
            Prepare_Error,
            Wait,
            Play_Wait,
        };

        /// <summary>
        /// Set in the inspector. It holds the registered clips, plays them, and supplies the
        /// normalized time that IsPlaying reads.
        /// </summary>
        [SerializeField]
        GalvitiaAnimCtrl m_GalvitiaAnimCtrl;
        /// <summary>
        /// True from the end of Prepare_Wait until Destroy.
        /// </summary>
        private bool m_IsDonePrepare;

        private eStep m_Step = eStep.None;

        /// <summary>
        /// Updated each frame in Update and emptied with UnloadAll(false) right after the instance
        /// is built.
        /// </summary>
        private ABResourceLoader m_Loader = new ABResourceLoader(-1);
        private ABResourceObjectHandler m_LoadingHndl = null;

        private Transform m_BaseTransform;
        private MsbHandler m_MsbHndl;
        private GameObject m_BodyObj;
        /// <summary>
        /// Stored by Prepare and applied only while building the instance. After success, Prepare
        /// returns early and ignores new values.
        /// </summary>
        private int m_SortingOrder;

        /// <summary>
        /// Ticking the loader first lets Prepare_Wait read an up-to-date error and done state in
        /// the same frame.
        /// </summary>
        private void Update() {
            if ( m_Loader != null ){
                m_Loader.Update();
            }

            switch ( m_Step ) {
                case eStep.Prepare_Wait:
                    if ( m_LoadingHndl != null ) {
                        // A failed load moves to Prepare_Error. A pending one breaks out and is
                        // checked again next frame.
                        if ( m_LoadingHndl.IsError() ) {
                            SetStep( eStep.Prepare_Error );
                            break;
                        } else if ( !m_LoadingHndl.IsDone() ) {
                            break;
                        }
                    }

                    // A missing asset, or one that is not a GameObject, yields null and skips the
                    // setup block.
                    GameObject pfbModel = m_LoadingHndl.FindObj( OBJ_MODEL_PATH, true)as GameObject;
                    GameObject pfbAnim = m_LoadingHndl.FindObj( OBJ_ANIM_PATH, true)as GameObject;
                    if ( pfbModel!=null && pfbAnim!=null ) {
                        // Created as a child of this object, turned 180 degrees about Y. Play
                        // later resets its local position to zero.
                        m_BodyObj = GameObject.Instantiate( pfbModel, Vector3.zero, Quaternion.Euler( 0, 180, 0 ), transform );

                        string path_model = CharacterUtility.ConvertGalvitiaFbx2PrefabObjPath( pfbModel.name ); // UI用はベイクされたアニメーションの再生停止ができないのでシーンとして読み込んでしまう

                        m_BaseTransform = m_BodyObj.transform.Find( path_model );
                        Animation anim = m_BaseTransform.gameObject.GetComponent<Animation>();
                        // AlwaysAnimate keeps the animation updating while it is off screen.
                        anim.cullingType = AnimationCullingType.AlwaysAnimate;

                        m_MsbHndl = m_BaseTransform.gameObject.GetComponent< MsbHandler >();

                        GalvitiaAnimClipHolder clipHolder = pfbAnim.GetComponentInChildren<GalvitiaAnimClipHolder>();
                        // Clip registration happens between Open and Close and links the clip
                        // holder to the model's MsbHandler.
                        m_GalvitiaAnimCtrl.Open();
                        m_GalvitiaAnimCtrl.AddClip( m_MsbHndl, clipHolder );
                        m_GalvitiaAnimCtrl.Close();

                        // レイヤー設定(裏で描画しない対策)
                        int layer = LayerMask.NameToLayer ( LAYER_MASK );
                        SetLayerRecursively( m_BodyObj, layer );

                        // 短径描画のSortingOrder設定
                        int count = m_MsbHndl.GetParticleEmitterNum();
                        // Null emitters are skipped. The others receive the layer and the caller's
                        // sorting order.
                        for ( int i = 0; i < count; i++ ) {
                            Galvitia.GalvitiaParticleEmitter emitter = m_MsbHndl.GetParticleEmitter( i );
                            if ( emitter != null ) {
                                emitter.SetLayer( layer );
                                emitter.SetSortingOrder( m_SortingOrder );
                            }
                        }

                        Renderer[] renderer = m_MsbHndl.GetRendererCache();
                        // When the cache is null, only the emitters get the sorting order.
                        if ( renderer != null ) {
                            for ( int i = 0; i < renderer.Length; i++ ) {
                                renderer[ i ].sortingOrder = m_SortingOrder;
                            }
                        }

                        // Kept inactive until Play activates it.
                        m_BodyObj.SetActive( false );
                    }

                    if ( m_LoadingHndl != null ) {
                        m_Loader.UnloadAll( false );
                        // Clearing the handle ensures the unload happens once per load.
                        m_LoadingHndl = null;
                    }

                    // Set before switching to Wait so that IsCompletePrepare reports true from
                    // this frame.
                    m_IsDonePrepare = true;
                    SetStep( eStep.Wait );
                    break;

                case eStep.Wait:
                    break;

                case eStep.Play_Wait:
                    if ( IsPlaying() == false ) {
                        // The controller is rewound and paused before the instance is deactivated.
                        // Then the step returns to None, which IsCompletePlay reports.
                        m_GalvitiaAnimCtrl.UpdateAnimation( 0 );
                        m_GalvitiaAnimCtrl.Pause();
                        m_BodyObj.SetActive( false );
                        SetStep( eStep.None );
                    }
                    break;
            }
        }

        /// <summary>
        /// Before completion, each call stores a new sorting order and starts a new load that
        /// replaces m_LoadingHndl. For example, calling Prepare(5) and then Prepare(8) prepares
        /// with 8.
        /// </summary>
        public void Prepare( int sortingOrder ) 
        {
            if ( m_IsDonePrepare == true ) {
                return;
            }

            m_SortingOrder = sortingOrder;

            m_LoadingHndl = m_Loader.Load( RESOURCE_PATH );
            SetStep( eStep.Prepare_Wait );
        }

        public bool IsCompletePrepare() {
            return m_IsDonePrepare;
        }

        public bool IsPrepareError() {
            return m_Step == eStep.Prepare_Error;
        }

        public void Play()
        {
            // Ignored until preparation completes.
            if ( m_IsDonePrepare == false ) {
                return;
            }

            m_BodyObj.transform.localPosZ( 0f ); 
            m_BodyObj.SetActive( true );
            m_BodyObj.transform.localPosition = Vector3.zero;
            // The scale is reset to 100 on each axis every time the effect plays.
            m_BodyObj.transform.localScale = Vector3.one * 100f;

            // Default visibility is restored and every emitter is killed before the clip starts.
            m_MsbHndl.SetDefaultVisibility();
            int count = m_MsbHndl.GetParticleEmitterNum();
            for ( int i = 0; i < count; i++ ) {
                m_MsbHndl.GetParticleEmitter( i ).Kill();
            }

            // The clip starts at 0 with ClampForever, so it holds the last frame and its
            // normalized time reaches 1 for Play_Wait.
            m_GalvitiaAnimCtrl.Play( PLAY_KEY, 0, WrapMode.ClampForever );
            SetStep( eStep.Play_Wait );
        }

        public bool IsCompletePlay()
        {
            return m_Step == eStep.None;
        }

        /// <summary>
        /// This resets the prepared flag, so Play becomes a no-op, and drops references to the
        /// instance, handler and controller. m_Step is left as it was.
        /// </summary>
        public void Destroy() {
            m_IsDonePrepare = false;
            m_BaseTransform = null;
            m_GalvitiaAnimCtrl = null;
            m_MsbHndl = null;
            m_BodyObj = null;
        }

        private void SetStep( eStep step )
        {
            m_Step = step;
        }

        /// <summary>
        /// Recursively applies the layer to the object and all of its descendants.
        /// </summary>
        private void SetLayerRecursively( GameObject self, int layer ) {
            self.layer = layer;
            foreach ( Transform t in self.transform ) {
                SetLayerRecursively( t.gameObject, layer );
            }
        }

        /// <summary>
        /// For example, a normalized time of 0.99 counts as playing, and 1.0 counts as done.
        /// </summary>
        private bool IsPlaying() 
        {
            if ( m_GalvitiaAnimCtrl.m_NormalizedPlayTime < 1f ) {
                return true;
            }
            return false;
        }
    }

}
