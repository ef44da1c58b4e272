// Stand-in for the Delta engine's UI element tree: no renderer; layouts aren't shipped, so children asked for by identifier are created on demand.
using System;
using System.Collections.Generic;
using System.Reflection;
using Delta.Engine;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Hooks;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;

namespace Delta.UserInterface.Base
{
	/// <summary>
	/// Marks element types the editor doesn't list.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class HideFromEditorAttribute : Attribute
	{
	}

	/// <summary>
	/// A node of the UI tree. Lifecycle: construct (sets contentName), Load (builds the content,
	/// then AssignReferences), InitializeCustomElements; every frame Update (input when this is a
	/// scene without parent, HandleDirtyFlag, UpdateControl, Tick, then the children) and Draw
	/// (DrawControl, then the children by layer). Hidden elements neither update nor draw.
	/// </summary>
	public class BaseElement : IDisposable, IXmlSavable
	{
		#region Static UI state
		public static BaseHookManager HookManager { get; set; }
		public static bool IsInEditor { get; set; }
		public static List<BaseElement> HighlightElements { get; set; }
		public static BaseControl HighlightedElement { get; set; }

		/// <summary>
		/// While set, only these elements and their children take pointer input.
		/// </summary>
		public static List<BaseElement> ActiveInputElements { get; set; }

		public static readonly Dictionary<BaseElement, Material> InputNotificationElements =
			new Dictionary<BaseElement, Material>();
		public static readonly List<BaseElement> NotifiedElements = new List<BaseElement>();
		#endregion

		#region Constructors
		public BaseElement() : this(false)
		{
		}

		public BaseElement(bool constructFromContent)
		{
			Identifier = "";
			contentName = "";
			visible = true;
			margin = Margin.Zero;
			Scale = 1;
			isDirty = true;
		}
		#endregion

		#region Properties
		/// <summary>Replaced, not changed, when a child is added or removed: a walk over the children goes on over the list it
		/// began with, even when another thread (a test's hook) adds an element meanwhile.</summary>
		private List<BaseElement> children = new List<BaseElement>();
		private bool visible;
		private Margin margin;
		private Size size;
		private HorizontalAlignmentType horizontalAlignment;
		private VerticalAlignmentType verticalAlignment;
		private Point dynamicOffset;
		private bool isDirty;
		private bool referencesAssigned;
		private bool referencesPending;
		private bool assigningAtLoad;
		private BaseElement parent;

		public string Identifier { get; set; }
		public string contentName { get; set; }
		public BaseElement Parent
		{
			get
			{
				CheckAddedForReferences();
				return parent;
			}
			private set { parent = value; }
		}

		public BaseElement Root
		{
			get
			{
				CheckAddedForReferences();
				return parent == null ? this : parent.Root;
			}
		}

		public virtual bool Visible
		{
			get { return visible; }
			set { visible = value; isDirty = true; }
		}

		public virtual bool Active { get; set; }
		public bool HandleInput { get; set; }
		public bool IgnoreInput { get; set; }
		public int Layer { get; set; }
		public bool Dynamic { get; set; }
		public float Scale { get; set; }
		/// <summary>
		/// 0 is opaque, 1 invisible.
		/// </summary>
		public virtual float Transparency { get; set; }
		public ScaleOrientationType ScaleOrientation { get; set; }

		/// <summary>
		/// Sizes are given for a square screen; without a renderer the factor stays 1.
		/// </summary>
		public float ScaleOrientationFactor
		{
			get { return 1; }
		}

		public Material DefaultMaterial { get; set; }
		public Material ActiveMaterial { get; set; }
		public Material DisabledMaterial { get; set; }

		public Margin Margin
		{
			get { return margin; }
			set { margin = value ?? Margin.Zero; isDirty = true; }
		}

		public Size Size
		{
			get { return size; }
			set { size = value; isDirty = true; }
		}

		public Size PixelSize { get; set; }
		public Margin PixelMargin { get; set; }

		public HorizontalAlignmentType HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set { horizontalAlignment = value; isDirty = true; }
		}

		public VerticalAlignmentType VerticalAlignment
		{
			get { return verticalAlignment; }
			set { verticalAlignment = value; isDirty = true; }
		}

		public Point DynamicOffset
		{
			get { return dynamicOffset; }
			set { dynamicOffset = value; isDirty = true; }
		}

		/// <summary>
		/// The screen area: the parent's area for this child (the screen for the root), narrowed by
		/// margin, size and alignment, moved by the dynamic offset.
		/// </summary>
		public Rectangle DrawArea
		{
			get
			{
				Rectangle outer = parent != null ? parent.GetChildArea(this) : Screen.Area;
				float x, y, width, height;
				Place(outer.Left, outer.Width, margin.Left, margin.Right, size.Width, (int)horizontalAlignment,
					out x, out width);
				Place(outer.Top, outer.Height, margin.Top, margin.Bottom, size.Height, (int)verticalAlignment,
					out y, out height);
				return new Rectangle(x + dynamicOffset.X, y + dynamicOffset.Y, width, height);
			}
		}

		/// <summary>
		/// Children are clipped to their parent's area.
		/// </summary>
		public Rectangle ClipArea
		{
			get { return parent != null ? parent.DrawArea : Screen.Area; }
		}

		public int ChildrenCount
		{
			get { return children.Count; }
		}
		#endregion

		#region Tree
		public void Add(BaseElement element)
		{
			Add(element, true, true);
		}

		/// <summary>
		/// checkDuplicates skips an element that is already a child; checkIdentifier names an
		/// unnamed element after its type.
		/// </summary>
		public virtual void Add(BaseElement element, bool checkIdentifier, bool checkDuplicates)
		{
			if (element == null || element == this || (checkDuplicates && children.Contains(element)))
			{
				return;
			}
			if (checkIdentifier && string.IsNullOrEmpty(element.Identifier))
			{
				element.Identifier = element.GetType().Name + children.Count;
			}
			lock (this)
			{
				children = new List<BaseElement>(children) { element };
			}
			element.Parent = this;
			element.isDirty = true;
		}

		public virtual bool Remove(BaseElement element)
		{
			lock (this)
			{
				var rest = new List<BaseElement>(children);
				if (element == null || !rest.Remove(element))
				{
					return false;
				}
				children = rest;
			}
			if (element.Parent == this)
			{
				element.Parent = null;
			}
			return true;
		}

		public void RemoveAll()
		{
			foreach (BaseElement child in children.ToArray())
			{
				Remove(child);
			}
		}

		/// <summary>
		/// The child of type T with this identifier (searching the whole subtree when recursive).
		/// The layout that would hold it isn't shipped, so a missing one is created as a T with that
		/// identifier and added here.
		/// </summary>
		public T GetChild<T>(string identifier, bool recursive = false) where T : BaseElement
		{
			T found = null;
			ForEachElement(element =>
			{
				found = element.Identifier == identifier ? element as T : null;
				return found == null;
			}, recursive);
			if (found == null)
			{
				found = Create(typeof(T)) as T;
				if (found != null)
				{
					found.Identifier = identifier;
					Add(found);
				}
			}
			return found;
		}

		public List<T> GetChildren<T>() where T : BaseElement
		{
			List<T> result = new List<T>();
			foreach (BaseElement child in children)
			{
				if (child is T)
				{
					result.Add((T)child);
				}
			}
			return result;
		}

		/// <summary>
		/// The children, and with depth above 0 also their children down to that many levels.
		/// </summary>
		public List<BaseElement> GetChildren(int depth)
		{
			List<BaseElement> result = new List<BaseElement>();
			foreach (BaseElement child in children)
			{
				result.Add(child);
				if (depth > 0)
				{
					result.AddRange(child.GetChildren(depth - 1));
				}
			}
			return result;
		}

		/// <summary>
		/// Calls action for each child (depth first when recursive) until it returns false; returns
		/// false when stopped.
		/// </summary>
		public bool ForEachElement(Func<BaseElement, bool> action, bool recursive = false, bool includeHidden = true)
		{
			foreach (BaseElement child in children.ToArray())
			{
				if (!includeHidden && !child.Visible)
				{
					continue;
				}
				if (!action(child) || (recursive && !child.ForEachElement(action, true, includeHidden)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A deep copy: a new element of the same type with this one's engine state, copies of the
		/// children, and its references assigned again when this one's were.
		/// </summary>
		public BaseElement Clone()
		{
			BaseElement copy = Create(GetType());
			CopyTo(copy);
			if (referencesAssigned)
			{
				copy.AssignReferences();
			}
			return copy;
		}

		private void CopyTo(BaseElement copy)
		{
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				if (type.Assembly != typeof(BaseElement).Assembly)
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(field.FieldType) ||
						typeof(BaseElement).IsAssignableFrom(field.FieldType) || field.Name == "children" ||
						field.Name == "referencesAssigned")
					{
						continue;
					}
					object value = field.GetValue(this);
					Material material = value as Material;
					field.SetValue(copy, material != null ? material.Clone() : value);
				}
			}
			copy.Parent = null;
			// Children the constructor already made are matched by identifier and type.
			foreach (BaseElement child in children)
			{
				BaseElement existing = copy.children.Find(c => c.Identifier == child.Identifier &&
					c.GetType() == child.GetType());
				if (existing != null)
				{
					child.CopyTo(existing);
					existing.Parent = copy;
				}
				else
				{
					copy.Add(child.Clone(), false, false);
				}
			}
		}

		/// <summary>
		/// Makes an element with the type's parameterless constructor, else its (bool) one.
		/// </summary>
		private static BaseElement Create(Type type)
		{
			if (type.IsAbstract)
			{
				return null;
			}
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public |
				BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (constructor != null)
			{
				return (BaseElement)constructor.Invoke(null);
			}
			constructor = type.GetConstructor(new[] { typeof(bool) });
			return constructor != null ? (BaseElement)constructor.Invoke(new object[] { false }) : null;
		}
		#endregion

		#region Lifecycle
		public void Load(string setContentName)
		{
			contentName = setContentName;
			Load();
		}

		/// <summary>
		/// The content named contentName isn't shipped, so nothing is built; the references are
		/// assigned as after a real load, fetching (and so creating) the children by identifier.
		/// An element whose references are looked up through its parent, loaded before it is added,
		/// gets them (as every element not yet assigned) when an element above it assigns its own.
		/// </summary>
		public void Load()
		{
			assigningAtLoad = true;
			try
			{
				AssignReferences();
			}
			catch (NotAddedYet)
			{
				referencesPending = true;
			}
			finally
			{
				assigningAtLoad = false;
			}
		}

		/// <summary>
		/// Looking up its parent or root while its references are assigned at Load, before it is
		/// added, stops that assignment; it runs again once an element above it assigns its own.
		/// </summary>
		private void CheckAddedForReferences()
		{
			if (assigningAtLoad && parent == null)
			{
				throw new NotAddedYet();
			}
		}

		private class NotAddedYet : Exception
		{
		}

		public virtual void AssignReferences()
		{
			referencesAssigned = true;
			ForEachElement(element =>
			{
				if (!element.referencesAssigned || element.referencesPending)
				{
					element.referencesPending = false;
					element.AssignReferences();
				}
				return true;
			}, true);
		}

		public virtual void InitializeCustomElements()
		{
		}

		public virtual void UpdateLanguage()
		{
		}

		/// <summary>
		/// Registers the materials of this element and its children for preloading.
		/// </summary>
		public virtual void GetPreloadData(BasePreloadData data)
		{
			foreach (Material material in new[] { DefaultMaterial, ActiveMaterial, DisabledMaterial })
			{
				if (material != null && !string.IsNullOrEmpty(material.Name))
				{
					data.AddUIMaterial(material.Name);
				}
			}
			foreach (BaseElement child in children.ToArray())
			{
				child.GetPreloadData(data);
			}
		}

		public virtual void Update()
		{
			if (!Visible)
			{
				return;
			}
			if (parent == null)
			{
				UIInput.Process(this);
			}
			if (isDirty)
			{
				HandleDirtyFlag();
			}
			UpdateControl();
			Tick();
			foreach (BaseElement child in children.ToArray())
			{
				// An element that its own update (or a child's) hid or closed updates no more children.
				if (!Visible)
				{
					return;
				}
				child.Update();
			}
		}

		protected virtual void UpdateControl()
		{
		}

		protected virtual void Tick()
		{
		}

		/// <summary>
		/// Runs once after the layout changed (margin, size, alignment, visibility, parent).
		/// </summary>
		protected virtual void HandleDirtyFlag()
		{
			isDirty = false;
		}

		public void NotifyChildren(bool recursive)
		{
			foreach (BaseElement child in children)
			{
				child.isDirty = true;
				if (recursive)
				{
					child.NotifyChildren(true);
				}
			}
		}

		public virtual void Draw()
		{
			if (!Visible)
			{
				return;
			}
			DrawControl();
			foreach (BaseElement child in ChildrenByLayer())
			{
				child.Draw();
			}
		}

		protected virtual void DrawControl()
		{
		}

		public virtual void Dispose()
		{
			foreach (BaseElement child in children.ToArray())
			{
				child.Dispose();
			}
			if (parent != null)
			{
				parent.Remove(this);
			}
		}
		#endregion

		#region Xml
		public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml(parentNode, "Element", this);
			node.AddAttribute("Identifier", Identifier);
			node.AddAttribute("ContentName", contentName);
			node.AddAttribute("Visible", Visible.ToString());
			node.AddAttribute("Layer", Layer.ToString());
			node.AddAttribute("Margin", Margin.ToString());
			node.AddAttribute("Size", Size.ToString());
			foreach (BaseElement child in children)
			{
				child.SaveToXml(node, info);
			}
			return node;
		}

		public virtual void LoadFromXml(XmlNode node, XmlInfo info)
		{
			Identifier = node.GetAttribute("Identifier", false);
			contentName = node.GetAttribute("ContentName", false);
			string text = node.GetAttribute("Visible", false);
			Visible = text.Length == 0 || bool.Parse(text);
			text = node.GetAttribute("Layer", false);
			Layer = text.Length == 0 ? 0 : int.Parse(text);
			Margin = Margin.Parse(node.GetAttribute("Margin", false), System.Globalization.NumberFormatInfo.InvariantInfo);
			text = node.GetAttribute("Size", false);
			if (text.Length > 0)
			{
				Size = Size.FromString(text);
			}
			// Children the constructor already made are loaded in place.
			foreach (XmlNode childNode in node.GetAllChildren("Element"))
			{
				string id = childNode.GetAttribute("Identifier", false);
				BaseElement existing = children.Find(c => c.Identifier == id);
				if (existing != null)
				{
					existing.LoadFromXml(childNode, info);
				}
				else
				{
					Add(info.LoadFromXml<BaseElement>(childNode), false, false);
				}
			}
		}

		public void SetIdentifier(int identifier)
		{
		}

		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}
		#endregion

		#region Input and layout helpers
		/// <summary>
		/// The area the child is laid out in; panels that arrange their children narrow it.
		/// </summary>
		protected virtual Rectangle GetChildArea(BaseElement child)
		{
			return DrawArea;
		}

		/// <summary>
		/// Position and length on one axis; align is 0 start, 1 centre, 2 end, 3 stretch (the order
		/// of both alignment enums).
		/// </summary>
		private static void Place(float start, float length, float marginStart, float marginEnd, float size,
			int align, out float position, out float extent)
		{
			extent = align == 3 ? length - marginStart - marginEnd : size;
			position = align == 0 || align == 3 ? start + marginStart
				: align == 2 ? start + length - marginEnd - size
				: start + (length - size) / 2 + marginStart - marginEnd;
		}

		/// <summary>
		/// Children in drawing order: by layer, then as added.
		/// </summary>
		internal List<BaseElement> ChildrenByLayer()
		{
			List<BaseElement> ordered = new List<BaseElement>(children);
			// A stable sort keeps the adding order within a layer.
			for (int i = 1; i < ordered.Count; i++)
			{
				BaseElement element = ordered[i];
				int j = i - 1;
				for (; j >= 0 && ordered[j].Layer > element.Layer; j--)
				{
					ordered[j + 1] = ordered[j];
				}
				ordered[j + 1] = element;
			}
			return ordered;
		}

		/// <summary>
		/// Sets every control of the element's subtree back to its default state.
		/// </summary>
		protected void ResetControlState(BaseElement element)
		{
			BaseControl control = element as BaseControl;
			if (control != null)
			{
				control.ControlState = ControlState.Default;
			}
			foreach (BaseElement child in element.children)
			{
				ResetControlState(child);
			}
		}
		#endregion
	}
}
