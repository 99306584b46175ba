using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class CommonTests : EngineTest
	{
		[Fact]
		public void Base64Compress_RoundTripsThroughZlibAndBase64()
		{
			string text = "スター ★ " + new string('a', 200);
			string packed = Base64Compress.Base64CompressFromString(text);
			byte[] raw = Convert.FromBase64String(packed);
			Assert.Equal(0x78, raw[0]);	// a zlib header
			// The 200 repeated 'a's compress, so the packed bytes stay under 100.
			Assert.True(raw.Length < 100);
			Assert.Equal(text, Base64Compress.StringFromBase64Compress(packed));
		}

		[Fact]
		public void Base64Compress_GivesNullForDataThatIsNotZlib()
		{
			// Bytes without a zlib header give null rather than an exception.
			Assert.Null(Base64Compress.StringFromBase64Compress(Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5 })));
		}

		[Serializable]
		private class Node { public string m_Name; public List<Node> m_Children = new List<Node>(); public Node m_Parent; }

		[Fact]
		public void DeepCopy_CopiesTheGraphIndependently()
		{
			var root = new Node { m_Name = "root" };
			root.m_Children.Add(new Node { m_Name = "child", m_Parent = root });
			Node copy = Copy.DeepCopy(root);
			Assert.NotSame(root, copy);
			// The child's back-reference points into the copy, so the cycle is rebuilt rather than
			// shared.
			Assert.Same(copy, copy.m_Children[0].m_Parent);
			copy.m_Children[0].m_Name = "changed";
			Assert.Equal("child", root.m_Children[0].m_Name);
			// The same copy through the extension-method form.
			Assert.Equal("root", ((Node)root.DeepCopy()).m_Name);
		}

		[Fact]
		public void StableSort_KeepsTheOrderOfEqualKeys()
		{
			var list = new List<KeyValuePair<int, string>> { new(2, "a"), new(1, "b"), new(2, "c"), new(1, "d"), new(0, "e") };
			Sort.StableSort(list, (x, y) => x.Key.CompareTo(y.Key));
			// Keys 2,1,2,1,0 sort to 0:e, 1:b,d and 2:a,c, giving "ebdac"; equal keys keep their
			// input order.
			Assert.Equal("ebdac", string.Concat(list.Select(p => p.Value)));
		}

		[Fact]
		public void SimpleTimer_CountsDownWhilePlayingAndStopsAtZero()
		{
			var timer = new SimpleTimer(0.1f);
			timer.Update(Time.deltaTime);
			Assert.Equal(0.1f, timer.Sec);	// not started
			timer.Start();
			timer.Update(Time.deltaTime);
			// Compared to 5 decimal places, since float subtraction is inexact.
			Assert.Equal(0.1f - Time.deltaTime, timer.Sec, 5);
			timer.Stop();
			timer.Update(Time.deltaTime);
			Assert.Equal(0.1f - Time.deltaTime, timer.Sec, 5);
			timer.SetTimeAndPlay(0.05f);
			for (int i = 0; i < 3; i++) timer.Update(Time.deltaTime);
			// Three frames of 1/30 s take 0.1 s, more than the 0.05 set, and the timer stops at 0
			// rather than going negative.
			Assert.Equal(0f, timer.Sec);
		}

		[Fact]
		public void TransformShaker_ShakesAroundTheOriginThenStopsAfterItsDecay()
		{
			var target = new GameObject("target").transform;
			target.localPosition = new Vector3(1, 2, 3);
			var shaker = new GameObject("shaker").AddComponent<TransformShaker>();
			shaker.Play(1.5f, 0.5f, target);	// 0.5 / 1.5 = 1/3 s = 10 frames
			Player.RunFrame();
			Assert.NotEqual(new Vector3(1, 2, 3), target.localPosition);
			Assert.True((target.localPosition - new Vector3(1, 2, 3)).magnitude <= 0.5f);
			Player.RunFrames(6);
			for (int i = 0; i < 2; i++) {
				Player.RunFrame();	// the 8th and 9th frames: 0.15 and 0.1 left
				Assert.True((target.localPosition - new Vector3(1, 2, 3)).magnitude <= 0.15f + 1e-4f);
			}
			// These frames run past the decay's end. The target is put back exactly, not left near
			// the origin.
			Player.RunFrames(3);
			Assert.Equal(new Vector3(1, 2, 3), target.localPosition);	// back at the origin

			shaker.Play(1.5f, 0.5f, target);
			Player.RunFrame();
			// Stopping mid-shake restores the origin at once.
			shaker.Stop();
			Assert.Equal(new Vector3(1, 2, 3), target.localPosition);
		}

		[Fact]
		public void CacheObjectData_HandsOutAnInactiveCopyThenTheNext()
		{
			var prefab = new GameObject("Bullet");
			var parent = new GameObject("Pool").transform;
			var cache = new CacheObjectData();
			var made = new List<GameObject>();
			cache.OnInstantiateObject += made.Add;
			cache.Initialize(prefab, 2, parent);
			// Each copy is named with its index, starts inactive and is passed to
			// OnInstantiateObject.
			Assert.Equal(new[] { "Bullet(Clone)0", "Bullet(Clone)1" }, cache.CacheObjects.Select(o => o.name));
			Assert.All(cache.CacheObjects, o => Assert.False(o.activeSelf));
			Assert.Equal(2, made.Count);
			GameObject first = cache.GetNextObjectInCache();
			// An active copy counts as in use, so the next call must hand out the other one.
			first.SetActive(true);
			GameObject second = cache.GetNextObjectInCache();
			Assert.NotSame(first, second);
			second.SetActive(true);
			GameObject busy = null;
			cache.OnFindActiveObject += o => busy = o;
			// With every copy active, OnFindActiveObject is raised with one of them.
			cache.GetNextObjectInCache();
			Assert.NotNull(busy);	// all in use: the caller is told
			cache.Destroy();
			Player.RunFrame();
			// Destroy takes effect at the frame's end. Unity's == then reports the destroyed
			// object as null, which Assert.Null would not see.
			Assert.True(first == null);
		}

		[Fact]
		public void ResourcesLoader_LoadsAsyncCountsReferencesAndUnloadsAtZero()
		{
			// Built with 1, so only one load is in flight at a time, as the first Update shows.
			var loader = new ResourcesLoader(1);
			ResourceObjectHandler a = loader.LoadAsyncFromResources("Prefab/A");
			ResourceObjectHandler b = loader.LoadAsyncFromResources("Prefab/B");
			// The same path gives the same handler and adds a reference rather than a second load.
			Assert.Same(a, loader.LoadAsyncFromResources("Prefab/A"));
			Assert.Equal(2, a.RefCount);
			loader.Update();	// one at a time: A is requested, B waits
			Assert.NotNull(a.Request);
			Assert.Null(b.Request);
			Player.RunFrame();
			loader.Update();
			Assert.True(a.IsDone());
			Assert.Equal("A", a.Obj.name);
			// Unloading by handler and by path each drop one reference. The object is freed only
			// at zero, after a frame.
			loader.UnloadFromResources(a);
			loader.Update();
			Assert.True(a.IsDone());	// one reference left
			loader.UnloadFromResources("Prefab/A");
			Player.RunFrame();
			loader.Update();
			Assert.Null(a.Obj);
			Assert.True(b.IsDone());
			loader.UnloadAllResources();
			loader.Update();
			Assert.True(loader.IsCompleteUnloadAllResources());
			Assert.False(loader.IsLoadedResources());
			Assert.Null(b.Obj);
		}
	}
}
