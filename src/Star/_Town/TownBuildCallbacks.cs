/*
 * Delegate signatures for building feedback, build-up notices and character actions on buildings,
 * each carrying manage IDs or a handle.
 */
namespace Star
{
	// 建築物へのコールバック機能.
	public delegate void FeedBackResultCallback( eCallBackType ftype, FieldObjHandleBuild pthis, bool fup );
	public delegate void BuildUpCallback( int buildpoint, int objID, long fmanageid );

	/**	キャラが自発的に建築物に対して作用することができるインターフェース.	*/
	public delegate void CharaBuildState( eCharaBuildUp ftype, long fmanageid, int froomid );
}
