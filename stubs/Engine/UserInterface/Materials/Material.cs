// Stand-in for the Delta engine's UI material: a named image with blend colour; drawing does nothing.
using Delta.UserInterface.LayoutProperties;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;

namespace Delta.UserInterface.Materials
{
	public class Material : IXmlSavable
	{
		private Material() : this("")
		{
		}

		public Material(string name) : this(name, Color.White)
		{
		}

		public Material(Color blendColor) : this("", blendColor)
		{
		}

		public Material(string name, Color blendColor)
		{
			Name = name;
			BlendColor = blendColor;
			Margin = Margin.Zero;
			PixelMargin = Margin.Zero;
			// Image content isn't shipped: every material is a one-frame, one-pixel placeholder.
			PixelSize = new Size(1, 1);
			AnimationFrameCount = 1;
		}

		public string Name { get; set; }
		public Color BlendColor { get; set; }
		public float Rotation { get; set; }
		public Margin Margin { get; set; }
		public Margin PixelMargin { get; set; }
		public Size PixelSize { get; private set; }
		public int AnimationFrameCount { get; private set; }
		public int CustomAnimationIndex { get; set; }

		public void Draw(Rectangle drawArea, Rectangle clipArea)
		{
		}

		public Material Clone()
		{
			return (Material)MemberwiseClone();
		}

		#region IXmlSavable
		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml(parentNode, "Material", this);
			node.AddAttribute("Name", Name);
			return node;
		}

		public void LoadFromXml(XmlNode node, XmlInfo info)
		{
			Name = node.GetAttribute("Name", false);
		}

		public void SetIdentifier(int identifier)
		{
		}

		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}
		#endregion
	}
}
