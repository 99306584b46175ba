/*
 * Builds a viewable scene from prefabs configured in the inspector, using a phase machine that
 * Update advances one step per frame. Start adds a GalvitiaAnimCtrl and waits in Main, so nothing
 * is spawned until m_bInstantiate is set. A set flag destroys earlier instances and enters
 * Instantiate. The following frames then run Instantiate, Setup and Play in turn before settling
 * in Main. m_SceneInstanceArray, m_ClipName and m_Phase carry the state between those frames.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Galvitia;

using Newtonsoft.Json;

public class SceneViewer : MonoBehaviour
{
    /// <summary>
    /// One inspector slot: a target prefab, an optional animation-clip prefab, and whether the main
    /// camera should be attached to the target's MsbHandler.
    /// </summary>
    [Serializable]
    public class ScenePrefab
    {
        public UnityEngine.Object m_TargetPrefab;
        public UnityEngine.Object m_AnimClipPrefab;
        public bool m_bCameraAnim;

        public ScenePrefab()
        {
            m_TargetPrefab = null;
            m_AnimClipPrefab = null;
            m_bCameraAnim = false;
        }
    }

    /// <summary>
    /// Setting this true requests a full rebuild on the next Update, which clears it once the
    /// rebuild has started.
    /// </summary>
    public bool m_bInstantiate = false;
    public ScenePrefab[] m_ScenePrefabArray;

    //シーン上にインスタンス化したオブジェクトが保存される
    public class SceneInstance
    {
        public GameObject m_TargetGO;
        public MsbHandler m_MsbHndl;
        public GalvitiaAnimClipHolder m_ClipHolder;
        public GameObject m_AnimClipGO;

        public SceneInstance()
        {
            m_TargetGO = null;
            m_MsbHndl = null;
            m_ClipHolder = null;
            m_AnimClipGO = null;
        }
    }
    /// <summary>
    /// The Instantiate phase fills this from the front, one entry per usable slot; the remaining
    /// entries stay null, which is why every loop over it skips nulls.
    /// </summary>
    private SceneInstance[] m_SceneInstanceArray;

    /// <summary>
    /// This handler is registered on each target's event notifier, but its empty body means events
    /// are received and ignored.
    /// </summary>
    private void OnGalvitiaAnimEvent(MabHandler.MabAnimEvent ev)
    {
    }

    // MEIGE用
    private string m_ClipName;
    private ePhase m_Phase;
    private GalvitiaAnimCtrl m_AnimCtrl;
    private enum ePhase
    {
        ePhase_None     = 0,
        ePhase_Instantiate,
        ePhase_Setup,
        ePhase_Play,
        ePhase_Main
    };

    // ====================================
    void Start ()
    {

        // With no configured slots, ten null slots are made; Instantiate skips them all, so
        // nothing is spawned.
        if (m_ScenePrefabArray == null || m_ScenePrefabArray.Length == 0) m_ScenePrefabArray = new ScenePrefab[10];
        m_SceneInstanceArray = null;

        // MEIGE用
        m_AnimCtrl = gameObject.AddComponent<GalvitiaAnimCtrl>();
        m_Phase = ePhase.ePhase_Main;
    }

    private void Update()
    {
        if (m_bInstantiate) {
            if (m_SceneInstanceArray != null) {
                // 再インスタンスするためのデストロイ処理
                // シーン上に生成したオブジェクトのDestroy
                for (int i = 0; i < m_SceneInstanceArray.Length; ++i) {
                    if(m_SceneInstanceArray[i]==null) continue;
                    // Both objects created for each entry are handed to Helper.DestroyAll before
                    // the array is dropped and rebuilt.
                    Helper.DestroyAll(m_SceneInstanceArray[i].m_AnimClipGO);
                    Helper.DestroyAll(m_SceneInstanceArray[i].m_TargetGO);
                }

                m_SceneInstanceArray = null;
            }

            m_AnimCtrl.Init();
            // This is cleared so that Instantiate picks a name from the new prefabs, because it
            // only assigns one while the name is still null.
            m_ClipName = null;
            m_Phase = ePhase.ePhase_Instantiate;
            m_bInstantiate = false;
        }

        switch (m_Phase) {
            // シーンにInstantiate
            case ePhase.ePhase_Instantiate:
                {
                    m_SceneInstanceArray = new SceneInstance[m_ScenePrefabArray.Length];

                    // This counts only the slots that produced an instance, so entries are packed
                    // at the front: with slots [null, A, B], A lands at index 0 and B at index 1.
                    int sceneIdx = 0;

                    for (int i = 0; i < m_ScenePrefabArray.Length; ++i) {
                        ScenePrefab scene = m_ScenePrefabArray[i];

                        if (scene == null || scene.m_TargetPrefab == null) continue;

                        m_SceneInstanceArray[sceneIdx] = new SceneInstance();

                        // msbのInstantiate処理ここから
                        GameObject goTarget = (GameObject)Instantiate(scene.m_TargetPrefab);
                        // The null-conditional call skips registration when the target has no
                        // GalvitiaAnimEventNotifier in its hierarchy.
                        goTarget.GetComponentInChildren<GalvitiaAnimEventNotifier>()?.AddNotify(OnGalvitiaAnimEvent);

                        m_SceneInstanceArray[sceneIdx].m_TargetGO = goTarget;

                        m_SceneInstanceArray[sceneIdx].m_MsbHndl = goTarget.GetComponentInChildren<MsbHandler>();

                        // The camera is attached only when the slot asks for it and the target
                        // actually has an MsbHandler.
                        if (scene.m_bCameraAnim && m_SceneInstanceArray[sceneIdx].m_MsbHndl != null) {
                            m_SceneInstanceArray[sceneIdx].m_MsbHndl.AttachCamera(0, Camera.main);
                        }
                        // msbのInstantiate処理ここまで

                        // animのInstantiate処理ここから
                        if (scene.m_AnimClipPrefab != null) {
                            // clipのInstantiate
                            GameObject goClip = (GameObject)Instantiate(scene.m_AnimClipPrefab);
                            m_SceneInstanceArray[sceneIdx].m_AnimClipGO = goClip;
                            m_SceneInstanceArray[sceneIdx].m_ClipHolder = goClip.GetComponentInChildren<GalvitiaAnimClipHolder>();

                            // Only the first clip prefab with a GalvitiaAnimClipHolder sets the
                            // name, which is the text after the first '@'. For example, "Hero@Run"
                            // gives "Run" and "A@B@C" gives "B". A name with no '@' leaves the
                            // value null for a later slot.
                            if (m_ClipName == null && m_SceneInstanceArray[sceneIdx].m_ClipHolder != null) {
                                var names = scene.m_AnimClipPrefab.name.Split("@".ToCharArray());
                                if (names.Length >= 2) m_ClipName = names[1];
                            }
                        }
                        // animのInstantiate処理ここまで

                        sceneIdx++;
                    }

                    m_Phase = ePhase.ePhase_Setup;
                }
                break;

            // 表示設定
            case ePhase.ePhase_Setup:
                {
                    // This becomes true if any entry has a clip holder, even one without an
                    // MsbHandler that was never passed to AddClip, and it decides whether Play
                    // runs.
                    bool bResult = false;

                    m_AnimCtrl.Open();

                    // シーンに生成したオブジェクトのアニメ再生処理
                    for (int i = 0; i < m_SceneInstanceArray.Length; ++i) {
                        if(m_SceneInstanceArray[i] == null) continue;
                        if(m_SceneInstanceArray[i].m_ClipHolder==null) continue;

                        if (m_SceneInstanceArray[i].m_MsbHndl != null && m_SceneInstanceArray[i].m_ClipHolder != null)
                        {
                            m_AnimCtrl.AddClip(m_SceneInstanceArray[i].m_MsbHndl, m_SceneInstanceArray[i].m_ClipHolder);
                        }

                        bResult = true;
                    }

                    m_AnimCtrl.Close();

                    //　モーションがあるなら次のフェイズへ
                    if (bResult)
                    {
                        m_Phase = ePhase.ePhase_Play;
                    }
                    else
                    {
                        m_Phase = ePhase.ePhase_Main;
                    }
                }
                break;

            // 再生
            case ePhase.ePhase_Play:
                {
                    // Plays the chosen clip once from time 0 in loop mode, then moves to Main.
                    m_AnimCtrl.Play(m_ClipName, 0.0f, WrapMode.Loop);
                    m_Phase = ePhase.ePhase_Main;
                }
                break;

            // mainループ
            case ePhase.ePhase_Main:
                // Main is the idle state and returns without doing any work until m_bInstantiate
                // starts another build.
                return;
        }

    }
}
