using System.IO;
using System.Reflection;
using Galvitia;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class GalvitiaTests : EngineTest
	{
		private static string MixFolder(string name) { return Path.Combine(System.AppContext.BaseDirectory, "Resources", "mix", name); }

		[Theory]
		[InlineData("MixWpnCreateEffectScene", "Mix_WpnCreate", "mix_wpncreate.muast")]
		[InlineData("MixWpnUpgradeEffectScene", "Mix_WpnUpgrade", "mix_wpnupgrade.muast")]
		public void WeaponEffect_PreparesHiddenOnTheUILayerPlaysTwoSecondsThenHides(string scene, string model, string folder)
		{
			GameObject root = LoadScene(scene);
			// The effect component is reached through dynamic, so Prepare, Play and the state
			// queries are bound by name at run time.
			dynamic fx = root.GetComponent<MonoBehaviour>();
			fx.Play();	// before Prepare: nothing
			// Prepare takes the sorting order. Two frames later the loaded model sits hidden under
			// the root, with every transform on layer 5 and order 10 on each renderer and in the
			// emitter's private field.
			fx.Prepare(10);
			Player.RunFrames(2);
			Assert.True(fx.IsCompletePrepare());
			GameObject body = root.transform.Find(model + "(Clone)").gameObject;
			Assert.False(body.activeSelf);
			Assert.All(body.GetComponentsInChildren<Transform>(true), t => Assert.Equal(5, t.gameObject.layer));
			Assert.All(body.GetComponentsInChildren<Renderer>(true), r => Assert.Equal(10, r.sortingOrder));
			GalvitiaParticleEmitter emitter = body.GetComponentInChildren<GalvitiaParticleEmitter>(true);
			Assert.Equal(10, typeof(GalvitiaParticleEmitter).GetField("m_SortingOrder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(emitter));

			// Play shows the model at a scale of 100. At 30 frames a second, 58 frames fall short
			// of the 2 seconds.
			fx.Play();
			Assert.True(body.activeSelf);
			Assert.Equal(Vector3.one * 100f, body.transform.localScale);
			Player.RunFrames(58);
			Assert.False(fx.IsCompletePlay());
			Player.RunFrames(4);	// 2 s (and the frame that sees it)
			Assert.True(fx.IsCompletePlay());
			Assert.False(body.activeSelf);

			// The bundle's folder is moved aside, so Prepare fails and reports an error instead of
			// completing.
			string hidden = MixFolder(folder) + ".hidden";	// a bundle that is not there
			Directory.Move(MixFolder(folder), hidden);
			try {
				dynamic missing = LoadScene(scene).GetComponent<MonoBehaviour>();
				missing.Prepare(10);
				Player.RunFrames(2);
				Assert.True(missing.IsPrepareError());
			} finally {
				// The folder is put back and the bundle's recorded error is cleared, so later
				// loads of it in the same run do not get the failure.
				Directory.Move(hidden, MixFolder(folder));
				GalvitiaResourceManager.ClearError("mix/" + folder);
			}
		}

		[Fact]
		public void SceneViewer_InstantiatesTheSlotsAttachesTheCameraLoopsTheClipAndRebuildsOnTick()
		{
			LoadScene("SceneViewerInst");
			Player.RunFrame();
			SceneViewer viewer = Object.FindObjectOfType<SceneViewer>();
			// The scene comes with ten empty slots. Slot 0 is filled here with the create-effect
			// model and its clip, with camera animation on.
			Assert.Equal(10, viewer.m_ScenePrefabArray.Length);
			Assert.All(viewer.m_ScenePrefabArray, Assert.Null);
			// A camera tagged MainCamera is placed away from the origin to show the clip taking it
			// over: after instancing it sits at zero.
			var cam = new GameObject("Main Camera").AddComponent<Camera>();
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(5, 5, 5);
			viewer.m_ScenePrefabArray[0] = new SceneViewer.ScenePrefab {
				m_TargetPrefab = Resources.Load<GameObject>("mix/mix_wpncreate.muast/Mix_WpnCreate"),
				m_AnimClipPrefab = Resources.Load<GameObject>("mix/mix_wpncreate.muast/GalvitiaAC_Mix_WpnCreate@Take 001"),
				m_bCameraAnim = true,
			};
			// Setting m_bInstantiate builds the slots on the following frames.
			viewer.m_bInstantiate = true;
			Player.RunFrames(3);
			GameObject model = GameObject.Find("Mix_WpnCreate(Clone)");
			Assert.NotNull(GameObject.Find("GalvitiaAC_Mix_WpnCreate@Take 001(Clone)"));
			Assert.Equal(Vector3.zero, cam.transform.position);	// follows the model's camera
			GalvitiaAnimCtrl ctrl = viewer.GetComponent<GalvitiaAnimCtrl>();
			Assert.Equal(2f, ctrl.GetReferenceAnimHandler("Take 001").m_AnimationTime);
			// The clip is 2 seconds long. 75 frames are 2.5 s, which wraps to 0.5 s, a normalized
			// time of 0.25.
			Player.RunFrames(75);
			Assert.InRange(ctrl.m_NormalizedPlayTime, 0.2f, 0.3f);	// 2.5 s of a 2 s loop

			// Setting the flag again destroys the earlier model, which Unity's bool conversion
			// then reads as false, and makes a new one.
			viewer.m_bInstantiate = true;
			Player.RunFrames(3);
			Assert.False(model);
			Assert.NotNull(GameObject.Find("Mix_WpnCreate(Clone)"));

			viewer.m_ScenePrefabArray[0].m_AnimClipPrefab = null;	// no clip: nothing plays
			viewer.m_bInstantiate = true;
			Player.RunFrames(5);
			Assert.Null(ctrl.GetReferenceAnimHandler("Take 001"));
			Assert.Equal(0f, ctrl.m_NormalizedPlayTime);
		}

		[Fact]
		public void SceneViewer_KeepsTheSlotsItsSceneSetsAndInstantiatesOnceWithoutANotifierOrAClipPartInTheName()
		{
			// A viewer built in code, with no scene behind it, keeps the slot array it is given;
			// after five frames each prefab has been instanced exactly once.
			var clip = new GameObject("Clip");	// no "@" part
			clip.AddComponent<GalvitiaAnimClipHolder>();
			SceneViewer viewer = new GameObject("Viewer").AddComponent<SceneViewer>();
			viewer.m_ScenePrefabArray = new[] { new SceneViewer.ScenePrefab { m_TargetPrefab = new GameObject("Plain"), m_AnimClipPrefab = clip } };	// as the scene sets them
			viewer.m_bInstantiate = true;
			Player.RunFrames(5);
			Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Plain(Clone)");
			Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Clip(Clone)");
		}

		[Fact]
		public void SpriteHandler_GivesTheLoadedSpriteOrABlankOneAndClearsTheError()
		{
			var good = new SpriteHandler(GalvitiaResourceManager.LoadAsync("Test/illust.muast"), "Test/illust.muast") { DummyWidth = 4, DummyHeight = 4 };
			// The load finishes on the next frame. So the first ApplyObj reports not ready, and
			// the second succeeds with the loaded sprite.
			Assert.False(good.ApplyObj());	// done at the next frame
			Player.RunFrame();
			Assert.True(good.ApplyObj());
			Assert.True(good.IsAvailable());
			Assert.False(good.IsDummySprite);
			Assert.Equal("illust", good.Obj.name);

			GalvitiaResource.Handler error = GalvitiaResourceManager.LoadAsync("Test/none.muast");
			var missing = new SpriteHandler(error, "Test/none.muast") { DummyWidth = 4, DummyHeight = 4 };
			// A failed load is applied at once with a blank sprite of the dummy size, 4 pixels
			// wide.
			Assert.True(missing.ApplyObj());
			Assert.True(missing.IsDummySprite);
			Assert.Equal(4, missing.Obj.texture.width);
			Assert.NotSame(error, GalvitiaResourceManager.LoadAsync("Test/none.muast"));	// the error was cleared
		}

		[Fact]
		public void InstantiatedModel_DrivesItsOwnRendererAndParticleTint()
		{
			LoadScene("ModelView");
			GameObject prefab = Resources.Load<GameObject>("mix/mix_wpncreate.muast/Mix_WpnCreate");
			MsbHandler src = prefab.GetComponentInChildren<MsbHandler>(true);
			Renderer srcRenderer = src.m_MsbObjectHandlerArray[0].m_Renderer;
			// Before instancing, the prefab's source handler gets a Body material tinted red and
			// one emitter tied to its renderer.
			srcRenderer.sharedMaterial = new Material(Shader.Find("Body"));
			src.m_MsbMaterialHandlerArray = new[] { new MsbMaterialHandler { m_Name = "Body", m_Src = new MsbMaterialHandler.MsbMaterialParam { m_Diffuse = new Color(1, 0, 0, 1), m_Texture = new MsbMaterialHandler.MsbTextureParam[0] } } };
			src.m_MsbParticleEmitterArray = new[] { new MsbHandler.MsbParticleEmitter { m_ParticleEmitter = src.GetParticleEmitter(0), m_ParentRenderer = srcRenderer } };

			MsbHandler msb = Object.Instantiate(prefab).GetComponentInChildren<MsbHandler>();
			// Hiding the instance's object disables only its own renderer; the prefab's renderer
			// stays enabled.
			msb.GetMsbObjectHandler(0).GetWork().m_bVisibility = false;
			Player.RunFrame();
			Renderer own = msb.GetMsbObjectHandler(0).m_Renderer;
			Assert.NotSame(srcRenderer, own);
			Assert.False(own.enabled);
			Assert.True(srcRenderer.enabled);
			GalvitiaParticleEmitter emitter = msb.m_MsbParticleEmitterArray[0].m_ParticleEmitter;
			Assert.NotSame(src.GetParticleEmitter(0), emitter);
			// The instance gets its own emitter, whose material takes the red diffuse as
			// _MeshColor, while the prefab's emitter is left without a material.
			Assert.Equal(new Color(1, 0, 0, 1), emitter.m_Material.GetColor("_MeshColor"));
			Assert.Null(src.GetParticleEmitter(0).m_Material);
		}
	}
}
