/*
 * Checks data helpers: matrix, point and rectangle math, the Graph text form, XmlNode and XmlInfo
 * saving and loading, DataHistory, compact stream numbers and the preloaders. Item and SpecialItem
 * implement IXmlSavable with a deferred link to the next item, so the XmlInfo tests can show that
 * types and references survive a save and load. HighLevelData and Unit give the high-level
 * preloader entries. The low-level preloader then counts and loads the meshes and sounds those
 * entries add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using Xunit;

public class UtilitiesDataTests
{
	#region Math
	[Theory]
	[InlineData(0.6f, -0.8f)]
	[InlineData(-0.6f, 0.8f)]
	public void RotationZInvertsAngleFromMinusY(float x, float y)
	{
		// The game's AngleFromDirection / DirectionFromAngle pair.
		float angle = 360 - Vector.AngleBetweenVectors(-Vector.UnitY, new Vector(x, y, 0));
		// For (0.6, -0.8) the angle from -Y is about 36.87 degrees (cosine 0.8), so angle is about
		// 323.13. Turning by -angle and negating Up must give the input back, and
		// CreateRotationZYX with only a z angle must match CreateRotationZ.
		Vector direction = -Matrix.CreateRotationZ(-angle).Up;
		Assert.Equal(x, direction.X, 4);
		Assert.Equal(y, direction.Y, 4);
		Assert.Equal(direction, -Matrix.CreateRotationZYX(0, 0, -angle).Up);
	}

	[Fact]
	public void MatrixTransformsPointsInDegrees()
	{
		// The rotation applies before the translation: UnitX turns 90 degrees to (0,1,0) and then
		// moves to (1,1,0), and Point.Transform gives the same for (1,0).
		Matrix turn = Matrix.CreateRotationZ(90) * Matrix.CreateTranslation(new Vector(1, 0, 0));
		Vector moved = turn * Vector.UnitX;
		Assert.Equal(1, moved.X, 5);
		Assert.Equal(1, moved.Y, 5);
		Point point = new Point(1, 0);
		Point.Transform(ref point, ref turn, out point);
		Assert.Equal(1, point.Y, 5);

		Matrix scaled = Matrix.CreateScale(new Vector(2, 3, 4));
		Assert.Equal(new Vector(2, 3, 4), scaled.Scaling);
		// Scaling reads back the diagonal (2,3,4), and the inverse of the combined matrix undoes
		// the whole transform, bringing (5,6,7) back.
		Vector back = (turn * scaled).Inverse * (turn * scaled * new Vector(5, 6, 7));
		Assert.Equal(7, back.Z, 4);
		Assert.Equal(5, back.X, 4);
	}

	[Fact]
	public void PointRotateFollowsGetRotation()
	{
		Point direction = new Point(-3, 4);
		Point offset = new Point(0, 2);
		// (-3,4) has length 5, so turning (0,2) by its rotation gives 2 × (-0.6, 0.8) = (-1.2,
		// 1.6): the offset now points along the direction and keeps its length.
		offset.Rotate(Point.GetRotation(direction));
		Assert.Equal(-1.2f, offset.X, 4);
		Assert.Equal(1.6f, offset.Y, 4);
		Assert.Equal(10f, new Point(6, 8).Resize(10).Length, 4);
	}

	[Theory]
	[InlineData(0.5f, 0.5f, 0.01f, true)]
	[InlineData(1.1f, 1.1f, 0.15f, true)]
	[InlineData(1.1f, 1.1f, 0.14f, false)]
	[InlineData(-0.5f, 0.5f, 0.4f, false)]
	public void RectangleIntersectsCircle(float x, float y, float radius, bool expected)
	{
		// Unit square 0 to 1: (1.1,1.1) is √0.02 ≈ 0.1414 from the corner, so radius 0.15 touches
		// and 0.14 misses; (-0.5,0.5) is 0.5 from the left edge, beyond radius 0.4.
		Assert.Equal(expected, new Rectangle(new Point(0, 0), Size.One).Intersects(new Point(x, y), radius));
	}
	#endregion

	#region Text forms
	[Fact]
	public void GraphKeepsPointsAndInvalidFlag()
	{
		Graph graph = new Graph(0, 1);
		graph.Add(0.5f, 2);
		graph.Add(1, 3);
		// The text form lists points as "x y" joined by ';', starting with the point 0 0 that the
		// constructed graph already holds.
		Assert.Equal("0 0;0.5 2;1 3", graph.ToString());
		Assert.Equal(graph.ToString(), Graph.FromString(graph.ToString()).ToString());
		Assert.False(Graph.FromString(graph.ToString()).InvalidLoad);

		Graph invalid = Graph.CreateInvalid();
		invalid.Add(0, 1);
		// The invalid flag survives the text form, and empty text also loads as invalid.
		Assert.True(Graph.FromString(invalid.ToString()).InvalidLoad);
		Assert.True(Graph.FromString("").InvalidLoad);
	}

	#endregion

	#region Xml
	[Fact]
	public void XmlNodeFileRoundTrip()
	{
		XmlNode root = new XmlNode("Root", true);
		// Quotes and angle brackets must survive escaping in the saved file.
		root.AddAttribute("Name", "a \"quoted\" <name>");
		XmlNode child = root.AddChild("Child");
		child.AddAttribute("Value", "1");
		// After adding Value twice, the loaded child reports the second value, "2".
		child.AddAttribute("Value", "2");
		root.AddChild(XmlNode.LoadSnippet("<Child>text</Child>"));

		// A fresh folder with a sub folder that does not exist yet; the load succeeds only if Save
		// created both.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "sub", "file.xml");
		root.Save(file);
		XmlNode loaded = XmlNode.LoadFile(file);

		Assert.Equal("a \"quoted\" <name>", loaded.GetAttribute("Name"));
		Assert.Equal(2, loaded.GetAllChildren("Child").Length);
		Assert.Equal("2", loaded.GetChild("Child").GetAttribute("Value"));
		Assert.Equal("text", loaded.Children[1].Value);
		// With false, a missing attribute reads as empty text, while the default call throws
		// KeyNotFoundException. A missing file or a broken snippet loads as null.
		Assert.Equal("", loaded.GetAttribute("Missing", false));
		Assert.Throws<KeyNotFoundException>(() => loaded.GetAttribute("Missing"));
		Assert.Null(loaded.GetChild("Missing"));
		Assert.Null(XmlNode.LoadFile(file + ".missing"));
		Assert.Null(XmlNode.LoadSnippet("<broken"));
		Assert.Equal("x", XmlNode.LoadSnippet("<a><b>x</b></a>").GetChild("b").Value);
	}

	/// <summary>
	/// Saves Text at once but writes its Next link only in a finished callback, and on load
	/// resolves Next the same way. This lets a link point at an item whose node is written or read
	/// later in the list.
	/// </summary>
	public class Item : IXmlSavable
	{
		public string Text = "";
		public int Identifier;
		public Item Next;

		public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml(parentNode, "Item", this);
			node.AddAttribute("Text", Text);
			info.AddFinishedCallback(info2 =>
			{
				if (Next != null)
				{
					info2.ReferenceToXml(node, "Next", Next);
				}
			});
			return node;
		}

		public virtual void LoadFromXml(XmlNode node, XmlInfo info)
		{
			Text = node.GetAttribute("Text", false);
			info.AddFinishedCallback(info2 =>
			{
				XmlNode next = node.GetChild("Next", false);
				if (next != null)
				{
					Next = info2.ReferenceFromXml<Item>(next);
				}
			});
		}

		public void SetIdentifier(int identifier)
		{
			Identifier = identifier;
		}

		/// <summary>
		/// With true it answers 1; otherwise it returns the value last set by SetIdentifier.
		/// </summary>
		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return tellIfIdentifierNeeded ? 1 : Identifier;
		}
	}

	public class SpecialItem : Item
	{
	}

	[Fact]
	public void XmlInfoRoundTripKeepsTypesReferencesVersionAndMode()
	{
		Item last = new Item { Text = "last" };
		List<Item> items = new List<Item> { new SpecialItem { Text = "first", Next = last }, last };
		XmlNode root = new XmlNode("File", true);
		// The version 163 and the LocalSave mode are written into the file and read back by the
		// loading XmlInfo.
		XmlInfo saveInfo = new XmlInfo(root, 163, LoadSaveMode.LocalSave);
		saveInfo.ListToXml(root, "Items", items);
		saveInfo.LoadSaveFinished();

		XmlNode loadedRoot = XmlNode.LoadSnippet(root.ToString());
		XmlInfo info = new XmlInfo(loadedRoot);
		IList<Item> loaded = info.ListFromXml<Item>(loadedRoot, "Items");
		// Next stays null until LoadSaveFinished runs the callbacks that resolve references.
		Assert.Null(loaded[0].Next);
		info.LoadSaveFinished();

		// The first item comes back as a SpecialItem, and its Next is the very same object as the
		// second item.
		Assert.IsType<SpecialItem>(loaded[0]);
		Assert.Equal("last", loaded[1].Text);
		Assert.Same(loaded[1], loaded[0].Next);
		Assert.Null(info.ListFromXml<Item>(loadedRoot, "Missing"));
		Assert.Equal(LoadSaveMode.LocalSave, info.Mode);
		// For a file of version 163, CheckVersion(163) passes and 164 fails. The two-argument form
		// passes for 1 to 163 but not for 1 to 162, so 163 must lie within the range given.
		Assert.True(info.CheckVersion(163));
		Assert.False(info.CheckVersion(164));
		Assert.True(info.CheckVersion(1, 163));
		Assert.False(info.CheckVersion(1, 162));
		// A file that stores no version is older than any versioned format.
		Assert.False(new XmlInfo(new XmlNode("Old")).CheckVersion(1));
	}

	[Fact]
	public void LoadFromXmlCreatesTheSavedType()
	{
		XmlNode root = new XmlNode("File", true);
		XmlInfo info = new XmlInfo(root, 163, LoadSaveMode.Save);
		XmlNode node = new SpecialItem { Text = "t" }.SaveToXml(root, info);
		// Loading as Item still builds a SpecialItem from the saved node, while a bare snippet
		// naming only Item yields a plain Item.
		Item loaded = new XmlInfo(root).LoadFromXml<Item>(node);
		Assert.IsType<SpecialItem>(loaded);
		Assert.Equal("t", loaded.Text);
		Assert.IsType<Item>(new XmlInfo(root).LoadFromXml<Item>(XmlNode.LoadSnippet("<Item Text=\"x\"/>")));
	}
	#endregion

	#region Collections
	private class FloatInterpolator : IInterpolator<float>
	{
		public float Interpolate(float from, float to, float amount)
		{
			// Linear blend: 3 to 5 at 0.5 gives 3 + 2 × 0.5 = 4.
			return from + (to - from) * amount;
		}
	}

	[Fact]
	public void DataHistoryBlendsTheLastTwoValues()
	{
		// Capacity 2: a single value interpolates to itself and reports no changes. After 3 and 5
		// are added, only those two remain, so 0.5 blends to 4; index 0 is the older 3, index 2
		// lies past the capacity and reads 0, and after Clear the result is 0.
		DataHistory<float> history = new DataHistory<float>(2, new FloatInterpolator());
		history.Add(1);
		Assert.Equal(1, history.Interpolate(0.5f));
		Assert.False(history.HasChanges);
		history.Add(3);
		history.Add(5);
		Assert.True(history.HasChanges);
		Assert.Equal(4, history.Interpolate(0.5f));
		Assert.Equal(3, history[0]);
		Assert.Equal(0, history[2]);
		history.Clear();
		Assert.Equal(0, history.Interpolate(0.5f));
	}
	#endregion

	#region Streams and files
	[Theory]
	[InlineData(254, 1, 2)]
	[InlineData(255, 5, 2)]
	[InlineData(65535, 5, 6)]
	[InlineData(-1, 5, 6)]
	public void StreamNumbersRoundTrip(int number, int bytes255, int bytes16Bit)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// 254 fits in 1 byte, while 255 and -1 take 5 in this form. The 16-bit form takes 2 bytes
		// for 254 and 255 but 6 for 65535 and for -1, so every case must still read back
		// unchanged.
		StreamHelper.WriteNumberMostlySmallerThan255(writer, number);
		Assert.Equal(bytes255, stream.Length);
		StreamHelper.WriteNumberMostlySmallerThan16Bit(writer, number);
		Assert.Equal(bytes255 + bytes16Bit, stream.Length);
		stream.Position = 0;
		BinaryReader reader = new BinaryReader(stream);
		Assert.Equal(number, StreamHelper.ReadNumberMostlySmallerThan255(reader));
		Assert.Equal(number, StreamHelper.ReadNumberMostlySmallerThan16Bit(reader));
	}

	public class JsonData
	{
		public string productId;
		public long purchaseTime;
	}

	#endregion

	#region Preloading
	public class HighLevelData : BasePreloadData
	{
		/// <summary>
		/// Sets, so each unit or scene type counts once.
		/// </summary>
		public HashSet<Unit> Units = new HashSet<Unit>();
		public HashSet<Type> Scenes = new HashSet<Type>();
	}

	public class Unit
	{
		public string Mesh;

		/// <summary>
		/// Each unit adds its own mesh plus the same "Shared" sound.
		/// </summary>
		public void GetPreloadData(LowLevelPreloadData data)
		{
			data.AddMesh(Mesh);
			data.AddSound("Shared");
		}
	}

	[Fact]
	public void PreloadersGoThroughEveryEntryOnce()
	{
		HighLevelData high = new HighLevelData();
		high.Units.Add(new Unit { Mesh = "A" });
		high.Units.Add(new Unit { Mesh = "B" });
		high.Scenes.Add(typeof(string));
		LowLevelPreloadData low = new LowLevelPreloadData();
		HighLevelPreloader highPreloader = new HighLevelPreloader(high, low);
		// Two units and one scene type make 3 entries.
		Assert.Equal(3, highPreloader.TotalCount);
		highPreloader.PreloadAll();

		// LowLevelPreloader remembers loaded entries across instances, and Clear forgets them.
		LowLevelPreloader.Clear();
		LowLevelPreloader preloader = new LowLevelPreloader(low);
		// Meshes A and B plus the "Shared" sound, which was added twice but counts once.
		Assert.Equal(3, preloader.TotalCount);
		preloader.PreloadNext();
		Assert.False(preloader.PreloadFinished);
		preloader.PreloadAll();
		Assert.Equal(3, preloader.TotalIndex);

		LowLevelPreloadData more = new LowLevelPreloadData();
		more.AddMesh("A");
		more.AddMesh("C");
		// Mesh A was already loaded by the earlier preloader, so only C counts; after Clear both
		// count.
		Assert.Equal(1, new LowLevelPreloader(more).TotalCount);
		LowLevelPreloader.Clear();
		Assert.Equal(2, new LowLevelPreloader(more).TotalCount);
	}
	#endregion
}
