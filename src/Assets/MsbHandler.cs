/*
 * Drives the assets exported from MSB files at run time: Init, called from Awake, gathers the
 * child hierarchy nodes and renderers, initializes the serialized material, object, camera,
 * particle-emitter and articulated-dynamics handlers, and builds name lookups for them. Each
 * LateUpdate then refreshes materials, objects and cameras in that order, and copies each linked
 * material's working diffuse color onto its particle emitter's material. FixedUpdate steps each
 * dynamics handler. The accessors expose counts and handlers by index or by name, and the by-name
 * lookups only work after Init has built the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MSBの情報を管理するハンドラ
/// このクラスをMSBファイルで出力したアセットにアタッチすることで
/// SRTアニメーションやカメラが実行されるようになる
/// </summary>
public class MsbHandler : MonoBehaviour
{
    /// <summary>
    /// Filled by Init with the renderers on this object and its active children, and null until
    /// then.
    /// </summary>
    protected Renderer[] m_rdArray;
    /// <summary>
    /// Keyed by each handler's m_Name. Dictionary.Add throws on a repeated key, so two object
    /// handlers with the same name stop Init.
    /// </summary>
    private Dictionary<string, MsbObjectHandler> m_DicMsbObj;
    private Dictionary<string, MsbMaterialHandler> m_DicMsbMat;
    /// <summary>
    /// Keyed by GameObject name, so two child nodes with the same name make Init throw.
    /// </summary>
    private Dictionary<string, Galvitia.MsbHierarchyNode> m_DicMsbHie;

    [System.Serializable]
    public class MsbParticleEmitter
    {
        /// <summary>
        /// The emitter whose material receives the diffuse color each LateUpdate.
        /// </summary>
        public Galvitia.GalvitiaParticleEmitter m_ParticleEmitter;
        /// <summary>
        /// Resolved in Init by matching the parent renderer's material name against the material
        /// handlers' names.
        /// </summary>
        public MsbMaterialHandler m_MsbMaterialHandler;
        /// <summary>
        /// The renderer whose instanced material the emitter is given during Init.
        /// </summary>
        public Renderer m_ParentRenderer;
    };

    //Unity上で編集するためのデータ。
    public MsbObjectHandler[] m_MsbObjectHandlerArray;
    public MsbMaterialHandler[] m_MsbMaterialHandlerArray;
    public Galvitia.GalvitiaParticleEmitter[] m_GalvitiaParticleEmitterArray;
    public MsbParticleEmitter[] m_MsbParticleEmitterArray;
    public MsbCameraHandler[] m_MsbCameraHandlerArray;
    public Galvitia.MsbArticulatedDynamicsHandler[] m_MsbADHandlerArray;
    public Animation m_AnimationTarget;

    public GalvitiaAnimEventNotifier m_AnimEvNotifier;

    //キャッシュ用
    private Transform m_Transform;

    /// <summary>
    /// TransformをMsbHandlerから取りたい場合こちらを使用してください
    /// </summary>
    public Transform GetTransform()
    {
        return m_Transform;
    }

    /// <summary>
    /// Rendererのリストを返します
    /// </summary>
    public Renderer[] GetRendererCache()
    {
        return m_rdArray;
    }

    /// <summary>
    /// MsbHandlerが持つMSBObjectHandlerの数を返します
    /// </summary>
    public int GetMsbObjectHandlerNum()
    {
        // A null array counts as zero handlers.
        return ( m_MsbObjectHandlerArray == null )? 0 : m_MsbObjectHandlerArray.Length;
    }

    /// <summary>
    /// MsbHandlerが持つMsbMaterialHandlerの数を返します
    /// </summary>
    public int GetMsbMaterialHandlerNum()
    {
        return ( m_MsbMaterialHandlerArray == null )? 0 : m_MsbMaterialHandlerArray.Length;
    }
    
    /// <summary>
    /// MsbHandlerが持つParticleEmitterの数を返します
    /// </summary>
    public int GetParticleEmitterNum()
    {
        // The plain emitter array takes priority whenever it is non-empty. GetParticleEmitter uses
        // the same priority, so an index below this count addresses the same array.
        if ( m_GalvitiaParticleEmitterArray != null && 0 < m_GalvitiaParticleEmitterArray.Length )
            return m_GalvitiaParticleEmitterArray.Length;
        if ( m_MsbParticleEmitterArray != null && 0 < m_MsbParticleEmitterArray.Length )
            return m_MsbParticleEmitterArray.Length;
        return 0;
    }
    
    /// <summary>
    /// MsbHandlerが持つCameraの数を返します
    /// </summary>
    public int GetMsbCameraHandlerNum()
    {
        return ( m_MsbCameraHandlerArray == null )? 0 : m_MsbCameraHandlerArray.Length;
    }
    
    /// <summary>
    /// MsbHandlerが持つMSBObjectHandlerを返します
    /// </summary>
    public MsbObjectHandler GetMsbObjectHandler( int i )
    {
        // Only the lower bound is checked here. An index at or past Length throws
        // IndexOutOfRangeException from the array access.
        Helper.Break(i >= 0, "Index("+i+") is invalidate.");
        return m_MsbObjectHandlerArray[i];
    }

    /// <summary>
    /// MsbHandlerが持つMsbMaterialHandlerを返します
    /// </summary>
    public MsbMaterialHandler GetMsbMaterialHandler( int i )
    {
        Helper.Break(i >= 0, "Index("+i+") is invalidate.");
        return m_MsbMaterialHandlerArray[i];   
    }
    
    /// <summary>
    /// MsbHandlerが持つParticleEmitterを返します
    /// </summary>
    public  Galvitia.GalvitiaParticleEmitter GetParticleEmitter( int i )
    {
        Helper.Break(i >= 0, "Index("+i+") is invalidate.");
        if ( m_GalvitiaParticleEmitterArray != null && 0 < m_GalvitiaParticleEmitterArray.Length )
            return m_GalvitiaParticleEmitterArray[i];
        if ( m_MsbParticleEmitterArray != null && 0 < m_MsbParticleEmitterArray.Length )
            return m_MsbParticleEmitterArray[i].m_ParticleEmitter;
        return null;   
    }
    
    /// <summary>
    /// MsbHandlerが持つCameraを返します
    /// </summary>
    public MsbCameraHandler GetMsbCameraHandler( int i )
    {
        Helper.Break(i >= 0, "Index("+i+") is invalidate.");
        return m_MsbCameraHandlerArray[i]; 
    }

    public Animation GetAnimationTarget()
    {
        return m_AnimationTarget;
    }

    public GalvitiaAnimEventNotifier GetAnimEventNotifier()
    {
        return m_AnimEvNotifier;
    }

    public MsbObjectHandler GetMsbObjectHandlerByName(string name)
    {
        MsbObjectHandler handler;

        // An unknown name yields null rather than an exception. Calling this before Init throws,
        // because the dictionary does not exist yet.
        if( !m_DicMsbObj.TryGetValue( name, out handler) )
            return null;

        return handler;
    }

    public MsbMaterialHandler GetMsbMaterialHandlerByName(string name)
    {
        MsbMaterialHandler handler;

        if( !m_DicMsbMat.TryGetValue( name, out handler) )
            return null;

        return handler;
    }

    public Galvitia.MsbHierarchyNode GetMsbHierarchyNodeByName(string name)
    {
        Galvitia.MsbHierarchyNode node;

        if( !m_DicMsbHie.TryGetValue( name, out node ) )
            return null;

        return node;
    }

    ////////////////////////////
    // カメラ設定

    /// <summary>
    /// カメラをMsbハンドラの持つMsbCameraHandlerにアタッチします
    /// </summary>
    /// <param name="idx">アタッチするカメラハンドラ配列の添え字</param>
    /// <param name="cam">アタッチするカメラ</param>
    public void AttachCamera(int idx, Camera cam)
    {
        // An index at or past the array length is silently ignored, while a negative index throws.
        if (m_MsbCameraHandlerArray.Length > idx)
        {
            m_MsbCameraHandlerArray[idx].SetCamera(cam);
        }
    }
    
    /// <summary>
    /// このハンドラが持つカメラをすべてカメラハンドラからデタッチします
    /// </summary>
    public void DetachCamera()
    {
        for (int i = 0; i < m_MsbCameraHandlerArray.Length; ++i)
        {
            // Each handler is detached by passing null to its SetCamera.
            DetachCamera(i);
        }
    }

    /// <summary>
    /// このハンドラが持つカメラを一つカメラハンドラからデタッチます
    /// </summary>
    /// <param name="idx">デタッチするカメラハンドラ配列の添え字</param>
    public void DetachCamera( int idx )
    {
        m_MsbCameraHandlerArray[idx].SetCamera(null);
    }

    ////////////////////////////

    public void SetDefaultVisibility()
    {
        foreach (var i in m_MsbObjectHandlerArray)
        {
            // Resets each object's working visibility to the value stored in its source data.
            var work = i.GetWork();
            work.m_bVisibility = i.m_Src.m_bVisibility;
        }
    }

    void OnDisable()
    {
        // Null-checked here, so disabling an uninitialized object does not throw.
        if (m_MsbCameraHandlerArray != null)
        {
            foreach (var i in m_MsbCameraHandlerArray)
            {
                // Each camera handler's post-process parameters are updated with false whenever
                // this component is disabled.
                i.UpdatePostProcessParameter(false);
            }
        }
    }

    void Awake()
    {
        // Init is public and can run again, but it rebuilds the dictionaries from scratch and
        // re-creates every material's working data.
        this.Init();
    }

    public void Init()
    {
        m_Transform = this.transform;

        m_DicMsbHie = new Dictionary<string, Galvitia.MsbHierarchyNode>();
        var msbHieArray = this.gameObject.GetComponentsInChildren<Galvitia.MsbHierarchyNode>();
        foreach (var i in msbHieArray)
        {
            m_DicMsbHie.Add(i.name, i);
            // Caches the node's Transform so that its GetTransform and Revert work.
            i.Init();
        }

        m_rdArray = this.gameObject.GetComponentsInChildren<Renderer>();

        m_DicMsbMat = new Dictionary<string, MsbMaterialHandler>();
        //全部初期化
        foreach (var i in m_MsbMaterialHandlerArray)
        {
            i.Init(this);
            m_DicMsbMat.Add(i.m_Name, i);
        }
        m_DicMsbObj = new Dictionary<string, MsbObjectHandler>();
        //全部初期化
        foreach (var i in m_MsbObjectHandlerArray)
        {
            i.Init(this);
            m_DicMsbObj.Add(i.m_Name, i);

        }
        //全部初期化
        foreach (var i in m_MsbCameraHandlerArray)
        {
            i.Init(this);
        }
        if (m_MsbParticleEmitterArray != null)
        {
            foreach (var i in m_MsbParticleEmitterArray)
            {
                if (i.m_ParticleEmitter != null && i.m_ParentRenderer != null)
                {
                    // Unity appends " (Instance)" to instanced material names, so "Body
                    // (Instance)" becomes "Body" and can equal a handler's m_Name. The first match
                    // wins. With no match the field keeps its serialized value.
                    string matName = i.m_ParentRenderer.sharedMaterial.name.Replace(" (Instance)", string.Empty);

                    foreach (var j in m_MsbMaterialHandlerArray)
                    {
                        if (j.m_Name.Equals(matName))
                        {
                            i.m_MsbMaterialHandler = j;
                            break;
                        }
                    }
                    // Reading Renderer.material gives this renderer its own material instance, so
                    // color writes in LateUpdate affect only it.
                    i.m_ParticleEmitter.m_Material = i.m_ParentRenderer.material;
                }
            }
        }
        if (m_MsbADHandlerArray != null)
        {
            foreach (var i in m_MsbADHandlerArray)
            {
                i.Init(this);
            }
        }
    }

    void OnDestroy()
    {
        foreach (var i in m_MsbObjectHandlerArray)
        {
            i.Destroy();
        }
    }

    void LateUpdate()
    {
        // Materials run first, so texture matrices and diffuse colors are current before objects,
        // cameras and emitters use them this frame.
        foreach (var i in m_MsbMaterialHandlerArray)
        {
            i.UpdateParam();
        }

        foreach (var i in m_MsbObjectHandlerArray)
        {
            i.UpdateParam();
        }

        foreach (var i in m_MsbCameraHandlerArray)
        {
            i.UpdateParam();
        }
        if (m_MsbParticleEmitterArray != null)
        {
            foreach (var i in m_MsbParticleEmitterArray)
            {
                // Emitters without a resolved material handler, or whose handler has no working
                // data yet, are skipped.
                if (i.m_ParticleEmitter != null && i.m_MsbMaterialHandler != null && i.m_MsbMaterialHandler.GetWork() != null)
                {
                    GalvitiaShaderUtility.SetMeshColor(i.m_ParticleEmitter.m_Material, i.m_MsbMaterialHandler.GetWork().m_Diffuse);
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (m_MsbADHandlerArray != null)
        {
            foreach (var i in m_MsbADHandlerArray)
            {
                // Each handler finishes all three steps, in this order, before the next handler
                // starts.
                i.CalculateHierarchyMatrix();
                i.DoWork();
                i.Flush();
            }
        }
    }
}
