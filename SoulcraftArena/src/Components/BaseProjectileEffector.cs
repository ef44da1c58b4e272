/*
 * Abstract base for effectors that take a list of projectiles and return a list. Its XML, stream
 * and identifier members do nothing or almost nothing, so a subclass with data of its own has to
 * override them.
 */
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Projectiles;
using SoulcraftArenaServerDatatypes;
using System;
using System.Collections.Generic;
using System.IO;

namespace SoulcraftArena.Components
{
	public abstract class BaseProjectileEffector : IXmlSavable, ICloneable<BaseProjectileEffector>, INetworkData
	{
		public const string ProjectileEffectorKeyword = "ProjectileEffector";

		public ComponentProperties ComponentProperties { get; set; }

		public BaseProjectileEffector()
		{
		}

		public void SetIdentifier(int identifier)
		{
		}

		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}

		public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			return info.SaveToXml(parentNode, ProjectileEffectorKeyword, this);
		}

		public virtual void LoadFromXml(XmlNode node, XmlInfo info)
		{
		}

		public virtual BaseProjectileEffector Clone()
		{
			// The copy comes from the parameterless constructor alone. No state is copied, not
			// even ComponentProperties.
			return (BaseProjectileEffector)Activator.CreateInstance(this.GetType());
		}

		public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
		}

		public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
		}

		/// <summary>
		/// The result may be a different list from the input, so callers should use the returned
		/// list.
		/// </summary>
		public abstract IList<BaseProjectile> Effect(IList<BaseProjectile> projectiles);
	}
}
