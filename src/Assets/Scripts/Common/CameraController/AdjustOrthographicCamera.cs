/*
 * Fits an orthographic camera to a fixed base resolution. Start runs AdjustOrthographic once if
 * the object has a Camera, and removes the component when there is no Camera or when
 * m_IsDestroyOnStart is set. AdjustOrthographic keeps the whole base height visible on wider
 * screens and the whole base width visible on narrower ones.
 */
using UnityEngine;using System.Collections;namespace Star{/// <summary>
/// 画面の比率にあわせて正射影カメラのサイズを自動調整するコンポーネント
/// </summary>
public class AdjustOrthographicCamera:MonoBehaviour{private Camera m_Camera=null;
[UnityEngine.SerializeField]private float m_BaseWidth=1920.0f;[UnityEngine.SerializeField]private float m_BaseHeight=1080.0f;
/// <summary>
/// Example with the defaults on a 1080x1920 screen: the size starts at 1920/2/100 = 9.6. The ratio
/// 1.78 exceeds 0.5625, so the size is scaled by 1920/1080 to about 17.07, which keeps all 1920
/// base units across.
/// </summary>
[UnityEngine.SerializeField]private float m_BasePixelPerUnit=100.0f;
[UnityEngine.SerializeField]private bool m_IsDestroyOnStart=true;
/// <summary>
/// Start.
/// </summary>

void Start(){m_Camera=gameObject.GetComponent<Camera>();if(m_Camera!=null){AdjustOrthographic();}else{GameObject.Destroy(gameObject.GetComponent<AdjustOrthographicCamera>());}
//-- 一度実行したら、もう実行する必要はないので、スクリプト自身を削除
if(m_IsDestroyOnStart){GameObject.Destroy(gameObject.GetComponent<AdjustOrthographicCamera>());}}
/// <summary>
/// Update.
/// </summary>

void Update(){}public void AdjustOrthographic(){m_Camera.orthographic=true;m_Camera.orthographicSize=(Screen.height/2.0f)/m_BasePixelPerUnit;float baseRatio=m_BaseHeight/m_BaseWidth;float ratio=(float)Screen.height/(float)Screen.width;if(baseRatio>ratio){float adjust=m_BaseHeight/Screen.height;m_Camera.orthographicSize*=adjust;}else{float adjust=m_BaseWidth/Screen.width;m_Camera.orthographicSize*=adjust;}}}}
