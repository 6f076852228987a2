/*
 * Checks the game's small helpers one by one: JSON text handling, route files, a timed object
 * pool, a quad mesh, disposal on quit, a position clamp and an animation message. Host supplies
 * the clock (Skip), frames (Step) and started objects, and GameStart the shared data folder. Tests
 * that change process-wide state (the current culture, the working directory, CNet.dispose_ist)
 * put it back afterwards, since every test shares the same statics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MTProtocol;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataTests
	{
		/// <summary>
		/// Records its Dispose call so the quit test can see that it was reached.
		/// </summary>
		class Disposable : IDisposable { public bool done; public void Dispose() { done = true; } }
		/// <summary>
		/// Catches OnHandleAnimFinish; got stays null on any window the message did not reach.
		/// </summary>
		class Receiver : MonoBehaviour { public GameObject got; void OnHandleAnimFinish(GameObject obj) { got = obj; } }

		/// <summary>
		/// Builds a started object through Host with the given components; a null parent leaves it
		/// at the scene root.
		/// </summary>
		static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			GameObject go = Host.CreateStartObject(name, components);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		// A built JSONObject prints to text that parses back to the same keys, lists and values.
		[Fact]
		public void JsonBuildPrintParseRoundTrip()
		{
			JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
			list.Add(new JSONObject(1));
			list.AddField(2.5);
			list.AddField("x");
			JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
			obj.AddField("name", "bob");
			obj.AddField("n", 3);
			obj.AddField("ok", true);
			obj.AddField("list", list);
			// Adding "n" again keeps one "n" key in its first place with the later value 4, as the
			// key-order and value checks below expect.
			obj.AddField("n", 4);

			// Parsing the printed text and printing it again must give identical text, so escaping
			// and number format survive the round trip.
			JSONObject back = new JSONObject(obj.print());

			Assert.Equal(obj.print(), back.print());
			Assert.Equal(new[] { "name", "n", "ok", "list" }, Enumerable.Range(0, back.keys.Count).Select(i => back.keys[i]));
			Assert.Equal("bob", back["name"].str);
			Assert.Equal(4, back["n"].n);
			Assert.True(back.GetField("ok").b);
			Assert.Equal(3, back["list"].list.Count);
			Assert.Equal(2.5, back["list"][1].n);
			Assert.Equal("x", back["list"][2].str);
			Assert.True(back.HasField("list"));
		}

		// Bad input and wrong-type reads give defaults, never an exception.
		[Fact]
		public void JsonBadInputGivesDefaults()
		{
			// Unparsable text is kept as a STRING value holding the input instead of throwing.
			JSONObject text = new JSONObject("{not json");
			Assert.Equal(JSONObject.Type.STRING, text.type);
			Assert.Equal("{not json", text.str);
			Assert.Null(text["apps"]);
			Assert.Null(text[0]);
			Assert.Equal(0, text.n);
			Assert.Equal(0, text.list.Count);

			// Only a null string gives NULL; an empty string still gives STRING.
			Assert.Equal(JSONObject.Type.STRING, new JSONObject("").type);
			Assert.Equal(JSONObject.Type.NULL, new JSONObject((string)null).type);

			JSONObject obj = new JSONObject("{\"a\":1.5,\"s\":\"t\"}");
			Assert.Null(obj["missing"]);
			Assert.False(obj.HasField("missing"));
			Assert.Null(obj[0]);
			// A read of the wrong kind gives an empty string, 0 or false.
			Assert.Equal(string.Empty, obj["a"].str);
			Assert.Equal(0, obj["a"].l);
			Assert.Equal(0, obj["s"].n);
			Assert.False(obj["s"].b);
			// Add on an object and AddField on a string change nothing, so the printed text stays
			// the same.
			obj.Add(new JSONObject(1));
			obj["s"].AddField("k", 1);
			Assert.Equal("{\"a\":1.5,\"s\":\"t\"}", obj.print());
		}

		// LogPath loads config/path, also where the locale's decimal mark is a comma, and gives the route
		// starting at a point, or ending there reversed.
		[Fact]
		public void LogPathPicksRouteStartingOrEndingAtPoint()
		{
			LogPath paths = new LogPath();
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes decimals with a comma, so this checks that ReadPath's number parsing
			// does not follow the current culture; finally restores the culture for later tests.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try { Assert.True(paths.ReadPath("path")); }
			finally { CultureInfo.CurrentCulture = culture; }
			Assert.False(paths.ReadPath("no_such_path"));
			Transform ship = new GameObject("ship").transform;
			Vector3 first = new Vector3(-1, 0.5625f, 0), last = new Vector3(-1, -0.5625f, 0);

			// The query point is 0.05 off in x and 7 off in z from the first node and still
			// matches that route's start.
			Vector3[] forward = paths.GetNextPath(ship, first + new Vector3(0.05f, 0, 7));
			Vector3[] back = paths.GetNextPath(ship, last);

			// Entries 0 and 100 are the route's two ends.
			Assert.Equal(101, forward.Length);
			Assert.Equal(first, forward[0]);
			Assert.Equal(last, forward[100]);
			Assert.Equal(last, back[0]);
			Assert.Equal(first, back[100]);
			// A point near neither end of any route gives null.
			Assert.Null(paths.GetNextPath(ship, new Vector3(5, 5, 0)));
		}

		// A route saved by LogAllPath, with zero coordinates, loads back the same through ReadPath.
		[Fact]
		public void SavedRouteLoadsBack()
		{
			iTweenPath route = new GameObject("route").AddComponent<iTweenPath>();
			route.nodes.AddRange(new[] { new Vector3(0, 1.5f, 2), new Vector3(-0.25f, 0, 0) });
			// LogAllPath writes to a relative Assets/Resources/config path, so the working
			// directory is moved to the data folder; the file is then copied beside the program as
			// Resources/config/saved_path.txt for ReadPath.
			string cwd = Directory.GetCurrentDirectory(), saved = Path.Combine(AppContext.BaseDirectory, "Resources/config/saved_path.txt");
			Directory.CreateDirectory(GameStart.DataPath);
			Directory.SetCurrentDirectory(GameStart.DataPath);
			try
			{
				LogPath.LogAllPath(new Dictionary<string, iTweenPath> { { "Saved", route } });
				File.Copy("Assets/Resources/config/path.txt", saved, true);
			}
			finally { Directory.SetCurrentDirectory(cwd); }
			LogPath paths = new LogPath();
			Assert.True(paths.ReadPath("saved_path"));
			File.Delete(saved);
			// The route saved as "Saved" loads back under "saved".
			Assert.Equal(route.nodes, paths.m_paths["saved"]);
		}

		// A full pool evicts the least recently used entry (a GetObject refreshes it) and calls HandleRemove.
		[Fact]
		public void ObjectPoolEvictsLeastRecentlyUsed()
		{
			List<string> removed = new List<string>();
			// Capacity 2.
			MTObjectPool<int, string> pool = new MTObjectPool<int, string>(2);
			pool.HandleRemove = removed.Add;
			string got = null;
			pool.AddObject(1, "a");
			// Each skip gives the next add or get a later time, so the last-use order is clear.
			Host.Skip(1);
			pool.AddObject(2, "b");
			Host.Skip(1);
			Assert.True(pool.GetObject(1, ref got));
			Assert.Equal("a", got);
			Host.Skip(1);

			// Trace: key 1 added at t0, key 2 at t1, key 1 read at t2; adding key 3 at t3
			// overfills the pool, and key 2, last used at t1, is the oldest, so "b" goes to
			// HandleRemove.
			pool.AddObject(3, "c");

			Assert.Equal(new[] { "b" }, removed);
			Assert.False(pool.GetObject(2, ref got));
			Assert.True(pool.GetObject(1, ref got));
			Assert.True(pool.GetObject(3, ref got));
			Assert.Equal("c", got);
		}

		// An object replaced under its key is evicted in its turn, and every other key stays.
		[Fact]
		public void ObjectPoolEvictsReplacedObjectOnly()
		{
			List<string> removed = new List<string>();
			MTObjectPool<int, string> pool = new MTObjectPool<int, string>(3);
			pool.HandleRemove = removed.Add;
			string got = null;
			pool.AddObject(1, "a");
			Host.Skip(1);
			// Trace: with capacity 3, keys 1, 0 and 2 are only three keys, yet adding key 2 evicts
			// "a", so the replaced object still held a slot until it was evicted.
			pool.AddObject(1, "b");
			pool.AddObject(0, "z");

			pool.AddObject(2, "c");

			Assert.Equal(new[] { "a" }, removed);
			Assert.True(pool.GetObject(0, ref got));
			Assert.Equal("z", got);
			Assert.True(pool.GetObject(1, ref got));
			Assert.Equal("b", got);
		}

		// MTMeshMaker's quad takes a width and height set after the component is added.
		[Fact]
		public void MeshMakerTakesSizeSetLater()
		{
			MTMeshMaker maker = new GameObject("quad").AddComponent<MTMeshMaker>();
			// Vertex 2 is expected at half the size set here, (1.5, 1, 0), and uv 2 at the full
			// size, (3, 2).
			maker.width = 3;
			maker.height = 2;

			Mesh mesh = maker.GetComponent<MeshFilter>().mesh;
			Assert.Equal(new Vector3(1.5f, 1, 0), mesh.vertices[2]);
			Assert.Equal(new Vector2(3, 2), mesh.uv[2]);
		}

		// GopDispose disposes every entry of CNet.dispose_ist when the application quits.
		[Fact]
		public void QuitDisposesEveryListedObject()
		{
			GameStart.Run();
			Disposable one = new Disposable(), two = new Disposable();
			SymeNex.CNet.dispose_ist.Add(one);
			SymeNex.CNet.dispose_ist.Add(two);

			Host.Quit();
			// The list is static and shared, so later quits must not see these objects.
			SymeNex.CNet.dispose_ist.Remove(one);
			SymeNex.CNet.dispose_ist.Remove(two);

			Assert.True(one.done && two.done);
		}

		// MTGUding keeps local y within minY..maxY, each frame and in SetPos; x and z stay.
		[Fact]
		public void GudingClampsLocalY()
		{
			Host.Reset(GameStart.DataPath);
			GameObject go = Host.CreateStartObject("guding", typeof(MTGUding));
			MTGUding guding = go.GetComponent<MTGUding>();
			go.transform.localPosition = new Vector3(3, 700, 4);
			// After one frame, 700 becomes 500 and -900 becomes -500, so the bounds here are ±500.
			Host.Step();
			Assert.Equal(new Vector3(3, 500, 4), go.transform.localPosition);
			go.transform.localPosition = new Vector3(3, -900, 4);
			Host.Step();
			Assert.Equal(-500, go.transform.localPosition.y);

			// SetPos keeps the current x 3 and z 4 and takes only y, clamped: 600 gives 500.
			guding.SetPos(new Vector3(9, 600, 9));
			Assert.Equal(new Vector3(3, 500, 4), go.transform.localPosition);
			guding.SetPos(new Vector3(9, 20, 9));
			Assert.Equal(20, go.transform.localPosition.y);
		}

		// MTAnimationFinishHandle sends OnHandleAnimFinish with its object to the nearest _uiwindow ancestor.
		[Fact]
		public void AnimationFinishGoesToNearestWindow()
		{
			Host.Reset(GameStart.DataPath);
			// Tree: UIPanel > outer_uiwindow > inner_uiwindow > group > part; the message passes
			// group, stops at inner, and outer's got stays null.
			GameObject outer = Child(Child(null, "UIPanel"), "outer_uiwindow", typeof(Receiver));
			GameObject inner = Child(outer, "inner_uiwindow", typeof(Receiver));
			GameObject part = Child(Child(inner, "group"), "part", typeof(MTAnimationFinishHandle));

			part.SendMessage("HandleAnimFinish");

			Assert.Same(part, inner.GetComponent<Receiver>().got);
			Assert.Null(outer.GetComponent<Receiver>().got);
		}
	}
}
