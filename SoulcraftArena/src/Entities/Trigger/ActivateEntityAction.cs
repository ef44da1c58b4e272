/*
 * A trigger action that, once its base Execute succeeds, switches on or toggles every entity in a
 * list. The list and the toggle flag are edited in the property grid, saved to and loaded from
 * XML, and sent over the network. In XML, the entity references are written and read in callbacks
 * registered on XmlInfo rather than straight away. Render draws a line from the action to each
 * target.
 */
using System.Collections.Generic;
using System.IO;
using Android.Runtime;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using System.ComponentModel;
using SoulcraftArenaServerDatatypes;
namespace SoulcraftArena.Entities.Trigger
{
    [Preserve(AllMembers = true)]
    public class ActivateEntityAction : TriggerAction
    {
        [Browsable(true),
         Category("Trigger Action"),
         Description("List of entities which will be switched")]
        public IList<BaseEntity> EntityList
        {
            get
            {
                // Created on first read so callers never get null. The default constructor passes
                // a null list and the setter accepts null; in both cases the next read makes a
                // fresh empty list.
                if (entityList == null)
                    entityList = new List<BaseEntity>();

                return entityList;
            }
            set { entityList = value; }
        }

        private IList<BaseEntity> entityList;

        [Browsable(true),
         Category("Trigger Action"),
         Description("If target entities are toggled, or just switched on")]
        public bool ToggleEntity { get; set; }

        public ActivateEntityAction()
            : this(Vector.Zero, null, false)
        {
        }

        /// <summary>
        /// Attribute names shared by LoadFromXml and SaveToXml, so renaming one stops levels saved
        /// under the old name from loading that value.
        /// </summary>
        private string EntityListProperty = "EntityList";
        private string ToggleEntityProperty = "ToggleEntity";

        public ActivateEntityAction(Vector position, List<BaseEntity> entityList, bool toggleTrigger)
            : base(position)
        {
            EntityList = entityList;
            ToggleEntity = toggleTrigger;
        }

        public override bool Execute(SoulcraftLevel level, bool direct)
        {
            // Targets are switched only when the base execution succeeds, but the method returns
            // true either way.
            if (base.Execute(level, direct))
            {
                foreach (BaseEntity targetEntity in EntityList)
                {
                    // With ToggleEntity false, every target ends up active whatever its state.
                    // With true, each target flips, so active becomes inactive and inactive
                    // becomes active.
                    targetEntity.IsActive = ToggleEntity ? !targetEntity.IsActive : true;
                }
            }

            return true;
        }

        public override void Render()
        {
            base.Render();

            foreach (BaseEntity block in EntityList)
            {
                Line.Draw(Position, block.Position, Color.White);
            }
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            // bool.Parse accepts only true/false text (any case), which is what SaveToXml writes
            // through bool.ToString.
            ToggleEntity = bool.Parse(node.GetAttribute(ToggleEntityProperty, false));

            // References are resolved in a callback registered on info instead of here, so
            // EntityList is only replaced when info runs its finished callbacks; until then it
            // holds what the constructor set.
            info.AddFinishedCallback((info2) =>
                                         {
                                             EntityList = info2.ReferenceListFromXml<BaseEntity>(node,
                                                                                                 EntityListProperty);
                                         });
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            node.AddAttribute(ToggleEntityProperty, ToggleEntity.ToString());

            // Writing the reference list is also deferred to the finished callbacks, the
            // counterpart of the deferred read in LoadFromXml.
            info.AddFinishedCallback((info2) => info2.ReferenceListToXml(node, EntityListProperty, EntityList));

            return node;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Only network mode carries the toggle flag and target list; other modes write just
            // the base data. The order of these writes must match ReadFromStream.
            if (mode == ReadWriteMode.Network)
            {
                writer.Write(ToggleEntity);
                ObjectHelper.ReferenceListToStream(writer, mode, EntityList);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Network)
            {
                ToggleEntity = reader.ReadBoolean();
                // The list is assigned through a callback rather than returned, so EntityList is
                // replaced whenever the helper invokes it.
                ObjectHelper.ReferenceListFromStream<BaseEntity>(reader, mode, networkObjectList => EntityList = networkObjectList);
            }
        }
    }
}
