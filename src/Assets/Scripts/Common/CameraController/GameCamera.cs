/*
 * Pans and zooms an orthographic camera from touch input. Each Update runs a drag state machine
 * over InputTouch: a single touch that begins off the UI arms it, and moving past a pixel
 * threshold starts a drag that moves m_Transform opposite to the finger. Pinch events, registered
 * in Awake, go through SetZoom, which clamps the size and recomputes the move rectangle. After a
 * drag the last step keeps sliding and decays. Every frame the position is clamped into
 * m_MoveRange, centred on the local origin.
 */
using UnityEngine;using System.Collections;namespace Star{public class GameCamera:MonoBehaviour{[SerializeField]private Camera m_Camera=null;[SerializeField]private Transform m_Transform=null;[SerializeField]private PinchEventListener m_PinchEventListener=null;private float m_ThresholdMovePixel=0.0f;
/// <summary>
/// Awake sets the drag threshold to this ratio of the shorter screen side, e.g. 0.005 of 1080
/// pixels is 5.4. m_MoveRange starts as an all-zero rect, so until SetMoveRange or a zoom sets it,
/// the clamp holds the camera at local x=0, y=0.
/// </summary>
[UnityEngine.SerializeField]private float m_ThresholdMoveRatio=0.005f;private bool m_IsPinching=false;private bool m_IsControllable=true;private UnityEngine.Rect m_MoveRange;
/// <summary>
/// SetZoom clamps every requested size into m_SizeMin..m_SizeMax.
/// </summary>
[UnityEngine.SerializeField]private float m_SizeMin=3.0f;
/// <summary>
/// OnPinch stores the size when a pinch begins and divides it by PinchRatio, so a ratio of 2 from
/// size 5 asks for 2.5, which the clamp raises to 3.
/// </summary>
[UnityEngine.SerializeField]private float m_SizeMax=5.5f;private float m_SizeOnStartPinch=1.0f;
/// <summary>
/// Without a drag or pinch, the leftover move is multiplied by 1 - m_Inertia each frame, so 0.04
/// keeps 96% per frame, not per second.
/// </summary>
[UnityEngine.SerializeField]private float m_Inertia=0.04f;private float m_RangeW=10000.0f;private float m_RangeH=10000.0f;private Vector2 m_vMove=Vector2.zero;private eDragState m_DragState=eDragState.None;private void Awake(){
// イベントリスナーを登録
if(m_PinchEventListener!=null){m_PinchEventListener.OnPinch+=this.OnPinch;}
// しきい値の計算
m_ThresholdMovePixel=((Screen.width>Screen.height)?Screen.height:Screen.width)*m_ThresholdMoveRatio;}private void Update(){UpdateMove();}public void SetIsControllable(bool flg){m_IsControllable=flg;if(!m_IsControllable){IsDragging=false;m_IsPinching=false;}}private void SetZoom(float size){if(float.IsInfinity(size)||float.IsNaN(size)){return;}float targetSize=Mathf.Clamp(size,m_SizeMin,m_SizeMax);
// 移動可能範囲の計算
m_MoveRange=CalcMoveRange(targetSize);m_Camera.orthographicSize=targetSize;
// 範囲調整
if(m_Transform.localPosition.x>m_MoveRange.xMax){m_Transform.localPosition=new Vector3(m_MoveRange.xMax,m_Transform.localPosition.y,m_Transform.localPosition.z);}else if(m_Transform.localPosition.x<m_MoveRange.xMin){m_Transform.localPosition=new Vector3(m_MoveRange.xMin,m_Transform.localPosition.y,m_Transform.localPosition.z);}
// SetZoom skips NaN and infinite sizes and recomputes the range before applying the size, because
// a larger size shrinks it. CalcMoveRange takes the visible 2*size*aspect by 2*size off the total
// range, floored at zero. For example, width 20, size 5 and aspect 16/9 leave about 2.22, so x
// stays within ±1.11.
if(m_Transform.localPosition.y>m_MoveRange.yMax){m_Transform.localPosition=new Vector3(m_Transform.localPosition.x,m_MoveRange.yMax,m_Transform.localPosition.z);}else if(m_Transform.localPosition.y<m_MoveRange.yMin){m_Transform.localPosition=new Vector3(m_Transform.localPosition.x,m_MoveRange.yMin,m_Transform.localPosition.z);}}private void OnPinch(PinchEventListener listener){if(!m_IsControllable){return;}if(listener.IsPinching){if(!m_IsPinching){m_IsPinching=true;m_SizeOnStartPinch=m_Camera.orthographicSize;}SetZoom(m_SizeOnStartPinch/listener.PinchRatio);}else{m_IsPinching=false;}}
/// <summary>
/// カメラ制御中かどうか
/// </summary>
/// <value><c>true</c> if dragging; otherwise, <c>false</c>.</value>

public bool IsDragging{get{return(m_DragState==eDragState.Dragging);}set{if(value){m_DragState=eDragState.Dragging;}else{m_DragState=eDragState.None;}}}
/// <summary>
/// 移動可能な範囲をセットする
/// </summary>
/// <param name="rangeW">Range w.</param>
/// <param name="rangeH">Range h.</param>

public void SetMoveRange(float rangeW,float rangeH){m_RangeW=rangeW;m_RangeH=rangeH;UpdateMoveRange();}private void UpdateMoveRange(){m_MoveRange=CalcMoveRange(m_Camera.orthographicSize);}
/// <summary>
/// カメラのサイズから移動可能な範囲を計算
/// </summary>
/// <returns>The move range.</returns>
/// <param name="orthographicSize">Orthographic size.</param>

private Rect CalcMoveRange(float orthographicSize){float focusW=orthographicSize*m_Camera.aspect;float focusH=orthographicSize;float useW=focusW+focusW;float useH=focusH+focusH;float resultW=m_RangeW-useW;if(resultW<0.0f){resultW=0.0f;}float resultH=m_RangeH-useH;if(resultH<0.0f){resultH=0.0f;}return new Rect(-resultW/2.0f,-resultH/2.0f,resultW,resultH);}private void UpdateMove(){if(m_IsControllable){int availableTouchCnt=InputTouch.Inst.GetAvailableTouchCnt();switch(m_DragState){case eDragState.None:if(availableTouchCnt==1&&!m_IsPinching){InputTouch.TOUCH_INFO touchOne=InputTouch.Inst.GetInfo(0);if(touchOne.m_bAvailable&&touchOne.m_TouchPhase==TouchPhase.Began&&!UIUtility.CheckPointOverUI(touchOne.m_StartPos)){m_DragState=eDragState.Ready;}}break;case eDragState.Ready:{bool bChangeNone=true;if(availableTouchCnt==1&&!m_IsPinching){InputTouch.TOUCH_INFO touchOne=InputTouch.Inst.GetInfo(0);if(touchOne.m_bAvailable&&(touchOne.m_TouchPhase==TouchPhase.Moved||touchOne.m_TouchPhase==TouchPhase.Stationary)){bChangeNone=false;if(touchOne.m_DiffFromStart.z>=m_ThresholdMovePixel){m_DragState=eDragState.Dragging;}}}if(bChangeNone){m_DragState=eDragState.None;}}break;case eDragState.Dragging:{bool bChangeNone=true;if(availableTouchCnt==1&&!m_IsPinching){InputTouch.TOUCH_INFO touchOne=InputTouch.Inst.GetInfo(0);if(touchOne.m_bAvailable&&(touchOne.m_TouchPhase==TouchPhase.Moved||touchOne.m_TouchPhase==TouchPhase.Stationary)){bChangeNone=false;m_vMove=((Vector2)touchOne.m_DiffFromPrev)*touchOne.m_DiffFromPrev.z;m_vMove.x*=((m_Camera.orthographicSize*2)/Screen.width)*m_Camera.aspect;m_vMove.y*=(m_Camera.orthographicSize*2)/(float)Screen.height;m_Transform.localPosition+=new Vector3(-m_vMove.x,-m_vMove.y,0.0f);}}if(bChangeNone){m_DragState=eDragState.None;}}break;}}//-- ドラッグ中でなければ、慣性移動
// A drag step is the xy of m_DiffFromPrev scaled by its z, times world units per pixel:
// 2*size*aspect/Screen.width across and 2*size/Screen.height up, e.g. size 5 at 1080 pixels high
// gives about 0.0093. Losing the single moving or stationary touch, or a pinch starting, resets
// the state to None. After that the last move continues as inertia, though a pinch zeroes it.
if((IsDragging==false)&&(m_IsPinching==false)){m_vMove*=1.0f-m_Inertia;if(m_vMove.sqrMagnitude>0.0f){m_Transform.localPosition+=new Vector3(-m_vMove.x,-m_vMove.y,0.0f);}}if(m_IsPinching){m_vMove=Vector2.zero;}
// 範囲調整
if(m_Transform.localPosition.x>m_MoveRange.xMax){m_Transform.localPosition=new Vector3(m_MoveRange.xMax,m_Transform.localPosition.y,m_Transform.localPosition.z);}else if(m_Transform.localPosition.x<m_MoveRange.xMin){m_Transform.localPosition=new Vector3(m_MoveRange.xMin,m_Transform.localPosition.y,m_Transform.localPosition.z);}
// Each axis is clamped on its own. IsDragging is true only in Dragging, so Ready still lets
// inertia run.
if(m_Transform.localPosition.y>m_MoveRange.yMax){m_Transform.localPosition=new Vector3(m_Transform.localPosition.x,m_MoveRange.yMax,m_Transform.localPosition.z);}else if(m_Transform.localPosition.y<m_MoveRange.yMin){m_Transform.localPosition=new Vector3(m_Transform.localPosition.x,m_MoveRange.yMin,m_Transform.localPosition.z);}}private enum eDragState{None=-1,Ready=0,Dragging,}}}
