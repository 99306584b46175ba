/*
 * Sets shader properties on a material and ignores a null material; SetTexture names the property
 * from the enum value, so eTextureType_Foo becomes _FooTex.
 */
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

	//テクスチャをマテリアルに設定
	public static void SetTexture( Material mat, Texture tex, Galvitia.eTextureType texType )
	{
		if( mat != null ){
			mat.SetTexture( "_" + texType.ToString().Replace( "eTextureType_", string.Empty ) + "Tex", tex );
		}
	}
}
