/*
 * Delegate signature for character feedback, passing a callback type and a character handle.
 */
namespace Star
{
	public delegate void FeedBackCharaCallBack( eCallBackType ftype, FieldObjHandleChara pbase );
}
