using UnityEngine;

public static class GalvitiaShaderUtility
{
	//メッシュカラーをマテリアルに設定
	public static void SetMeshColor( Material mat, Color color )
	{
		if( mat != null ){
			mat.SetColor( "_MeshColor", color );
		}
	}
}
