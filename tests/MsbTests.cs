/*
 * Exercises the model-side types directly, without loading a scene. An `MsbMaterialHandler` keeps
 * a source parameter set and, after `Init`, a separate work copy that editing changes, and each
 * texture layer builds its UV matrix from that copy. `MsbHandler.Init` collects the hierarchy
 * nodes under its object and initializes its materials, so name lookups work only after it runs.
 */
using Galvitia;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class MsbTests : EngineTest
	{
		/// <summary>
		/// Two albedo layers: layer 0 has a 2×4 coverage and the given rotation, and layer 1 has
		/// unit coverage with a (0.25, 0.5) translation.
		/// </summary>
		private static MsbMaterialHandler Material(string name, float rotate)
		{
			return new MsbMaterialHandler {
				m_Name = name,
				m_Src = new MsbMaterialHandler.MsbMaterialParam {
					m_Diffuse = Color.white,
					m_OutlineBlendMode = eBlendMode.eBlendMode_Add,
					m_AlphaTestRefValue = 0.5f,
					m_Texture = new[] {
						new MsbMaterialHandler.MsbTextureParam { m_eType = eTextureType.eTextureType_Albedo, m_Layer = 0, m_CoverageUV = new Vector2(2, 4), m_RotateUV = rotate },
						new MsbMaterialHandler.MsbTextureParam { m_eType = eTextureType.eTextureType_Albedo, m_Layer = 1, m_CoverageUV = Vector2.one, m_TranslationUV = new Vector2(0.25f, 0.5f) },
					},
				},
			};
		}

		[Fact]
		public void MsbMaterialHandler_BuildsItsRuntimeCopyAndTheUVMatrixOfALayer()
		{
			MsbMaterialHandler mat = Material("Body", 0);
			mat.Init(null);
			MsbMaterialHandler.MsbMaterialParam work = mat.GetWork();
			// The work copy and its texture entries are separate objects from the source.
			Assert.NotSame(mat.m_Src, work);
			Assert.NotSame(mat.m_Src.m_Texture[0], work.m_Texture[0]);
			Assert.Equal((eBlendMode.eBlendMode_Add, 0.5f), (work.m_OutlineBlendMode, work.m_AlphaTestRefValue));	// the edited values, not the defaults
			// The lookup matches both type and layer, returning index 1 for layer 1 and -1 when no
			// layer has that type.
			Assert.Equal(1, work.SearchTexIndex(eTextureType.eTextureType_Albedo, 1));
			Assert.Equal(-1, work.SearchTexIndex(eTextureType.eTextureType_Normal, 0));

			work.m_Texture[0].m_RotateUV = 90;	// the work copy changes, not the source
			mat.UpdateParam();
			Assert.Equal(0f, mat.m_Src.m_Texture[0].m_RotateUV);
			Matrix4x4 cover = work.m_Texture[0].GetMatrix();
			// about the pivot (0.25, -0.125): (1,0) -> (1.25,-0.125) -> turned (0.125,1.25) -> (-0.125,1.375) -> scaled by 1/2, 1/4
			Vector3 p = cover.MultiplyPoint3x4(new Vector3(1, 0, 0));
			Assert.Equal(-0.0625f, p.x, 4);
			Assert.Equal(0.34375f, p.y, 3);
			Matrix4x4 move = work.m_Texture[1].GetMatrix();
			Vector3 q = move.MultiplyPoint3x4(Vector3.zero);
			// A UV translation of (0.25, 0.5) sends the origin to (-0.25, -0.5).
			Assert.Equal(-0.25f, q.x, 4);	// translation moves UV the other way
			Assert.Equal(-0.5f, q.y, 4);
		}

		[Fact]
		public void MsbHierarchyNode_ComposesItsMatrixAndIsFoundByName()
		{
			Vector3 pos = new Vector3(1, 0, 0), scale = Vector3.one;
			Quaternion rot = Quaternion.Euler(0, 0, 90);
			// The expected (2,1,5) fits this reading: the position (1,0,0) scaled by 2 gives
			// (2,0,0), the point (1,0,0) turned 90° gives (0,1,0), and the parent matrix adds z =
			// 5.
			MsbHierarchyNode.EzMatrixCalcFunction(out Matrix4x4 m, ref pos, ref rot, ref scale, 2f, Matrix4x4.Translate(new Vector3(0, 0, 5)));
			Vector3 r = m.MultiplyPoint3x4(new Vector3(1, 0, 0));
			Assert.Equal(2f, r.x, 4);	// stretched to 2, then (1,0) turned to (0,1)
			Assert.Equal(1f, r.y, 4);
			Assert.Equal(5f, r.z, 4);

			var root = new GameObject("Model");
			var joint = new GameObject("Joint_Arm");
			joint.transform.SetParent(root.transform, false);
			MsbHierarchyNode node = joint.AddComponent<MsbHierarchyNode>();
			node.m_Distance = new Vector3(3, 1, 0);
			var handler = root.AddComponent<MsbHandler>();
			handler.m_MsbMaterialHandlerArray = new[] { Material("Body", 0) };
			// `Init` must run before the lookups; an unknown name then returns null.
			handler.Init();	// finds the joints, inits the materials
			Assert.Same(node, handler.GetMsbHierarchyNodeByName("Joint_Arm"));
			Assert.Null(handler.GetMsbHierarchyNodeByName("Joint_Leg"));
			Assert.Same(handler.m_MsbMaterialHandlerArray[0], handler.GetMsbMaterialHandlerByName("Body"));
			node.Revert();
			// `Revert` sets the local position from `m_Distance` with x negated: (3,1,0) becomes
			// (-3,1,0).
			Assert.Equal(new Vector3(-3, 1, 0), joint.transform.localPosition);
		}
	}
}
