/*
 * Describes chunks of an MFF layout. MFFChunk is a 16-byte header holding a hash key, body size,
 * offset to body, a type byte, a pad byte and an element count, and eMFFChunkType numbers chunk
 * kinds from Object 0 to ActData 19.
 */
using UnityEngine;

namespace Galvitia
{
	public struct MFFChunk
	{
		public uint m_HashKey;
		public uint m_BodySize;
		public uint m_OffsetToBody;
		public byte m_Type;
		public byte m_cPad;
		public ushort m_ElementNum;
	}

	public enum eMFFChunkType
	{
		eMFFChunk_Object = 0,
		eMFFChunk_Texture,
		eMFFChunk_Animation,
		eMFFChunk_Material,
		eMFFChunk_Hierarchies,
		eMFFChunk_ParticleEmitters,
		eMFFChunk_Collisions,
		eMFFChunk_SoundConfig,
		eMFFChunk_SoundBank,
		eMFFChunk_CatFileElement,
		eMFFChunk_ShaderKey,
		eMFFChunk_ShaderBinary,
		eMFFChunk_SpectrumCtrls,
		eMFFChunk_ADNode,
		eMFFChunk_Cameras,
		eMFFChunk_SignalCtrls,
		eMFFChunk_FontParam,
		eMFFChunk_RenderEnvironment,
		eMFFChunk_LevelData,
		eMFFChunk_ActData,
	}
}
