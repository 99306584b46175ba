/*
 * Plays a mix effect for upgrade, limit break or evolution, chosen by m_MixType, with a character
 * illustration on its own camera. Prepare requests the effect asset bundle and the character
 * sprite. Update polls them and, the first time both are ready, instantiates the model, registers
 * its effect and loop clips, moves it onto one render layer and applies the illustration texture.
 * Callers poll IsCompletePrepare and IsPrepareError, call Play, poll IsCompletePlay, and may
 * Suspend or Destroy. m_Step is the progress marker that all these queries read.
 */
using System;

using UnityEngine;

using Galvitia;

namespace Star
{
    public class MixEffectScene : MonoBehaviour
    {
        private const string LAYER_MASK = "Graphic2D";

        /// <summary>
        /// Each table below is indexed by (int)m_MixType, so its order must match eMixType;
        /// ANIM_OBJECT_PATHS is also indexed by (int)eAnimType.
        /// </summary>
        private static readonly string[] OBJ_CHARA_ILLUSTS = new[]{
            "Mix_card",    // Upgrade
            "Mix_card",	   // LimitBreak
            "Mix_card",    // Evolution
        };

        /// <summary>
        /// Indexed by (int)eAnimType; these are the clip keys passed to m_GalvitiaAnimCtrl.
        /// </summary>
        private static readonly string[] ANIM_KEYS = new[]{
            "effect",	// Effect
            "loop",		// Loop
        };

        private static readonly string[] RESOURCE_PATHS = new[]{
            "mix/mix_upgrade.muast",       // Upgrade
            "mix/mix_limitbreak.muast",    // LimitBreak
            "mix/mix_evolution.muast", 	// Evolution
        };

        private static readonly string[] MODEL_OBJECT_PATHS = new[]{
            "Mix_Upgrade",    // Upgrade
            "Mix_LimitBreak", // LimitBreak
            "Mix_Evolution", // Evolution
        };

        private static readonly string[,] ANIM_OBJECT_PATHS = new string[,] {
            {
                "GalvitiaAC_Mix_Upgrade@effect",      // Upgrade    - Effect
                "GalvitiaAC_Mix_Upgrade@loop",        // Upgrade    - Loop
            },

            {
                "GalvitiaAC_Mix_LimitBreak@effect",   // LimitBreak - Effect
                "GalvitiaAC_Mix_LimitBreak@loop",     // LimitBreak - Loop
            },

            {
                "GalvitiaAC_Mix_Evolution@effect",    // Evolution  - Effect
                "GalvitiaAC_Mix_Evolution@loop",      // Evolution  - Loop
            }
        };

        private static readonly eSoundSeListDB[] CUE_IDS = new[]{
            eSoundSeListDB.MIX_UPGRADE,
            eSoundSeListDB.MIX_LIMITBREAK,
            eSoundSeListDB.MIX_EVOLUTION,
        };

        public enum eMixType
        {
            Upgrade = 0,
            LimitBreak,
            Evolution,

            /// <summary>
            /// Num is a count marker; using it as a type would index past the three-entry tables.
            /// </summary>
            Num,
        }

        public enum eAnimType
        {
            Effect = 0,
            Loop,

            Num,
        }

        /// <summary>
        /// The query methods compare ranges of these values, so order matters:
        /// Prepare..Prepare_Wait means preparing, and PlayEffect..PlayEffect_Wait and
        /// PlayLoop..PlayLoop_Wait mean playing.
        /// </summary>
        private enum eStep
        {
            None = -1,

            Prepare = 0,
            Prepare_Wait,
            Prepare_Error,

            PlayEffect,
            PlayEffect_Wait,

            PlayLoop,
            PlayLoop_Wait,
        }

        [SerializeField] private eMixType m_MixType = eMixType.Upgrade;

        [SerializeField] private Camera m_Camera;

        [SerializeField] private GalvitiaAnimCtrl m_GalvitiaAnimCtrl;

        private eStep m_Step = eStep.None;

        /// <summary>
        /// Guards the one-time model build, so later Prepare calls only refresh the illustration
        /// texture; Destroy clears it.
        /// </summary>
        private bool m_IsDonePrepareFirst = false;

        private ABResourceLoader m_Loader = new ABResourceLoader(-1);
        private ABResourceObjectHandler m_LoadingHndl = null;

        private SpriteHandler m_SpriteHndl = null;
        private Transform m_BaseTransform = null;
        private MsbHandler m_MsbHndl = null;
        private GameObject m_BodyObj = null;

        private Texture m_Texture = null;

        /// <summary>
        /// Starts at -1, so a first Prepare with any other ID loads an illustration.
        /// </summary>
        private int m_CharaID = -1;

        private SoundHandler m_SoundHndl = null;

        #region MonoBehaviour Functions

        private void Start()
        {
            // The effect camera stays off until Play.
            m_Camera.enabled = false;
        }

        private void OnDestroy()
        {
            Destroy();
        }

        private void Update()
        {
            // The loader is ticked every frame, whatever the step, so pending loads keep
            // progressing.
            m_Loader.Update();

            switch (m_Step) {
                case eStep.Prepare_Wait: {
                        // Waits on both the bundle and the sprite. A bundle error ends in
                        // Prepare_Error, which IsCompletePrepare also reports as complete.
                        if (m_LoadingHndl != null) {
                            if (m_LoadingHndl.IsError()) {
                                SetStep(eStep.Prepare_Error);
                                break;
                            } else if (!m_LoadingHndl.IsDone()) {
                                break;
                            }
                        }

                        if (m_SpriteHndl != null) {
                            if (!m_SpriteHndl.IsAvailable()) {
                                break;
                            }
                        }

                        if (!m_IsDonePrepareFirst) {
                            // Body
                            UnityEngine.Object modelObj = m_LoadingHndl.FindObj(MODEL_OBJECT_PATHS[(int)m_MixType]);
                            GameObject body = modelObj as GameObject;
                            if (body != null) {
                                // The model is placed at the origin as a child of this object.
                                m_BodyObj = GameObject.Instantiate(body, Vector3.zero, Quaternion.Euler(0.0f, 0.0f, 0.0f), this.transform);
                            }

                            // Anims
                            GalvitiaAnimClipHolder[] clipHolders = new GalvitiaAnimClipHolder[] { null, null };
                            // Two slots, matching the Effect and Loop columns of
                            // ANIM_OBJECT_PATHS; a slot stays null when its asset or holder is not
                            // found.
                            for (int i = 0; i < clipHolders.Length; i++) {
                                UnityEngine.Object animObj = m_LoadingHndl.FindObj(ANIM_OBJECT_PATHS[(int)m_MixType, i]);
                                GameObject animObjGo = animObj as GameObject;
                                if (animObjGo != null) {
                                    clipHolders[i] = animObjGo.GetComponentInChildren<GalvitiaAnimClipHolder>();
                                }
                            }

                            // Setup
                            string bodyName = CharacterUtility.ConvertGalvitiaFbx2PrefabObjPath(modelObj.name, false);
                            // The animated root is found by a name derived from the model asset's
                            // name, and its Animation is set to AlwaysAnimate so it keeps
                            // animating even when off screen.
                            m_BaseTransform = m_BodyObj.transform.Find(bodyName);
                            Animation anim = m_BaseTransform.gameObject.GetComponent<Animation>();
                            anim.cullingType = AnimationCullingType.AlwaysAnimate;

                            m_MsbHndl = m_BaseTransform.gameObject.GetComponent<MsbHandler>();

                            m_GalvitiaAnimCtrl.Open();
                            for (int i = 0; i < clipHolders.Length; i++) {
                                m_GalvitiaAnimCtrl.AddClip(m_MsbHndl, clipHolders[i]);
                            }
                            m_GalvitiaAnimCtrl.Close();

                            int layer = LayerMask.NameToLayer(LAYER_MASK);

                            // カリングの都合上ルートTransformを含めて下に張り付いてる描画物全て同一Layerに変える必要があります.
                            SetLayerRecursively(m_BodyObj, layer);

                            // Particle emitters are given the same layer separately from the
                            // GameObject hierarchy walk.
                            int partNum = m_MsbHndl.GetParticleEmitterNum();
                            for (int i = 0; i < partNum; i++) {
                                GalvitiaParticleEmitter emitter = m_MsbHndl.GetParticleEmitter(i);
                                if (emitter != null) {
                                    emitter.SetLayer(layer);
                                }
                            }

                            if (m_LoadingHndl != null) {
                                // Once the model and clips are instantiated, the bundle handle is
                                // released and cleared.
                                m_Loader.Unload(m_LoadingHndl);
                                m_LoadingHndl = null;
                            }
                        }

                        // Set even when the model was built earlier, so a repeated Prepare goes
                        // straight to the texture update.
                        m_IsDonePrepareFirst = true;

                        // テクスチャが読み込めてれば差し替える
                        if (m_SpriteHndl != null && m_SpriteHndl.Obj != null) {
                            m_Texture = m_SpriteHndl.Obj.texture;
                        }

                        // テクスチャがあれば更新する
                        ApplyCharaIllustTexture();

                        // 準備期間終了
                        SetStep(eStep.None);
                    }
                    break;

                case eStep.PlayEffect_Wait: {
                        if (!IsPlaying()) {
                            SetStep(eStep.None);
                        }
                    }
                    break;
                case eStep.PlayLoop_Wait: {

                    }
                    break;
            }
        }
        #endregion

        #region Prepare
        public void Prepare(int charaID)
        {
            int last_charaID = m_CharaID;
            // The previous ID is kept to detect a change of character.
            m_CharaID = charaID;

            m_Camera.enabled = false;

            // The bundle is requested only when no load handle is currently held.
            if (m_LoadingHndl == null) {
                // リソースの読込リクエスト.
                m_LoadingHndl = m_Loader.Load(RESOURCE_PATHS[(int)m_MixType]);
            }


            // キャラが変わっていればイラスト読み込み
            if (m_CharaID != last_charaID) {
                // The previous sprite is released before the new illustration load starts.
                GameSystem.Inst.SpriteMng.Unload(m_SpriteHndl);
                m_SpriteHndl = GameSystem.Inst.SpriteMng.LoadAsyncCharaIllustChara(m_CharaID);
            }

            SetStep(eStep.Prepare_Wait);
        }
        #endregion

        #region Prepare Result
        public bool IsCompletePrepare()
        {
            // Prepare_Error and None both count as complete, so a failed load is told apart only
            // by IsPrepareError.
            return !(m_Step >= eStep.Prepare && m_Step <= eStep.Prepare_Wait);
        }

        public bool IsPrepareError()
        {
            return m_Step == eStep.Prepare_Error;
        }
        #endregion

        #region Play
        public void Play(eAnimType animType)
        {
            // Uses the model, camera and MsbHndl set up by a completed preparation.
            m_Camera.enabled = true;
            m_BodyObj.SetActive(true);
            m_MsbHndl.AttachCamera(0, m_Camera);

            int partNum = m_MsbHndl.GetParticleEmitterNum();
            for (int i = 0; i < partNum; i++) {
                // Existing particles are killed so the effect restarts from empty.
                GalvitiaParticleEmitter emitter = m_MsbHndl.GetParticleEmitter(i);
                emitter.Kill();
            }

            // PlayTBL
            m_GalvitiaAnimCtrl.Play(ANIM_KEYS[(int)animType],
                                 0.0f,
                                 (animType == eAnimType.Loop) ? WrapMode.Loop : WrapMode.ClampForever
                                );

            // Loop wraps forever while Effect clamps on its last frame, and only Effect plays the
            // mix type's sound cue. Both enter PlayEffect_Wait, which Update ends once the
            // normalized play time reaches 1.
            if (animType == eAnimType.Effect) {
                m_SoundHndl = new SoundHandler();
                GameSystem.Inst.SoundMng.PlaySE(
                        CUE_IDS[(int)m_MixType],
                        m_SoundHndl);
            }

            // 演出再生中へ.
            SetStep(eStep.PlayEffect_Wait);
        }
        #endregion

        #region Play Result
        public bool IsCompletePlay()
        {
            // Returns true whenever the step is outside both play ranges, including after Suspend
            // sets None.
            if (m_Step >= eStep.PlayEffect && m_Step <= eStep.PlayEffect_Wait) {
                return false;
            }

            if (m_Step >= eStep.PlayLoop && m_Step <= eStep.PlayLoop_Wait) {
                return false;
            }

            return true;
        }
        #endregion

        #region OnSkip
        public void OnSkip()
        {
            // Only the sound is stopped; the animation and m_Step are left unchanged.
            if (m_SoundHndl != null) {
                m_SoundHndl.Stop();
            }
        }
        #endregion

        #region GetPlayingTime
        public float GetPlayingSec(eAnimType animType)
        {
            GalvitiaAnimCtrl.ReferenceAnimHandler anim = m_GalvitiaAnimCtrl.GetReferenceAnimHandler(ANIM_KEYS[(int)animType]);
            if (anim != null) {
                // Elapsed seconds are the clip length times the normalized progress: a 3.0 s clip
                // at 0.5 gives 1.5 s. Returns 0 when the key has no clip.
                return anim.m_AnimationTime * m_GalvitiaAnimCtrl.m_NormalizedPlayTime;
            }
            return 0.0f;
        }

        public float GetMaxSec(eAnimType animType)
        {
            GalvitiaAnimCtrl.ReferenceAnimHandler anim = m_GalvitiaAnimCtrl.GetReferenceAnimHandler(ANIM_KEYS[(int)animType]);
            if (anim != null) {
                return anim.m_AnimationTime;
            }
            return 0.0f;
        }
        #endregion

        #region Destroy
        public void Destroy()
        {
            // Also runs from OnDestroy; clearing the flag makes the next preparation run the model
            // build path again.
            m_IsDonePrepareFirst = false;

            if (m_MsbHndl != null) {
                m_MsbHndl.DetachCamera();
            }

            // リソース解除.
            if (m_LoadingHndl != null) {
                m_Loader.Unload(m_LoadingHndl);
                m_LoadingHndl = null;
            }

            // GameSystem may already be gone during teardown, so the managers are released only if
            // it still exists; the handles are cleared either way.
            if (GameSystem.Inst != null) {
                GameSystem.Inst.SpriteMng.Unload(m_SpriteHndl);
                GameSystem.Inst.SoundMng.RemoveHndl(m_SoundHndl, true);
            }
            m_SpriteHndl = null;
            m_SoundHndl = null;

            m_BaseTransform = null;
            m_GalvitiaAnimCtrl = null;
            m_MsbHndl = null;
            m_BodyObj = null;
            m_Texture = null;
        }
        #endregion

        #region Suspend
        public void Suspend()
        {
            m_Camera.enabled = false;
            // Hides the effect without releasing resources; setting the step to None makes
            // IsCompletePlay report true.
            m_BodyObj.SetActive(false);

            m_MsbHndl.DetachCamera();
            SetStep(eStep.None);
        }
        #endregion

        #region Step
        private void SetStep(eStep step)
        {
            m_Step = step;
        }
        #endregion

        #region 配下のLayer変更
        /// <summary>
        /// Recurses depth first through every child Transform.
        /// </summary>
        private void SetLayerRecursively(GameObject self, int layer)
        {
            // 自分自身の Layer 変更
            self.layer = layer;

            // 配下の Layer 変更
            foreach (Transform child in self.transform) {
                SetLayerRecursively(child.gameObject, layer);
            }
        }
        #endregion

        #region Texture
        private void ApplyCharaIllustTexture()
        {
            // 有効なテクスチャ
            if (m_Texture != null) {
                // 絵のオブジェクトを探す
                MsbObjectHandler msbObjHndl = m_MsbHndl.GetMsbObjectHandlerByName(OBJ_CHARA_ILLUSTS[(int)m_MixType]);
                if (msbObjHndl != null) {
                    // レンダラー
                    Renderer renderer = msbObjHndl.GetRenderer();
                    // Reading renderer.material gives this renderer its own material instance, so
                    // the texture change does not alter the shared material asset.
                    if (renderer != null && renderer.material != null) {
                        // テクスチャを設定する
                        GalvitiaShaderUtility.SetTexture(renderer.material, m_Texture, Galvitia.eTextureType.eTextureType_Albedo);
                    }
                }
            }
        }
        #endregion

        bool IsPlaying()
        {
            // Progress is normalized, so below 1.0 the current clip is still running.
            if (m_GalvitiaAnimCtrl.m_NormalizedPlayTime < 1.0f) {
                return true;
            }

            return false;
        }
    }
}
