/*
 * Groups trigger actions so they run together as one action. The ActionList setter subscribes
 * HandleItemAdded, which places each newly added action near this one and gives it this level;
 * setting ParentLevel passes the level to every current child. Execute prepares each child when
 * the base execution succeeds. Picking, rendering, XML and stream handling all walk the same list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Runtime;
using SoulcraftArena.Engine;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Level;
using Delta.Utilities.Xml;
using Delta.Rendering.Basics;
using Delta.Rendering.Basics.Drawing;
using SoulcraftArena.Helpers;

namespace SoulcraftArena.Entities.Trigger
{
    [Preserve(AllMembers = true)]
    public class MultiAction : TriggerAction
    {
        /// <summary>
        /// Passes the new level to every action currently in the list.
        /// </summary>
        [BrowsableAttribute(false)]
        public override SoulcraftLevel ParentLevel
        {
            set
            {
                base.ParentLevel = value;
                foreach (TriggerAction triggerAction in this.ActionList)
                {
                    triggerAction.ParentLevel = ParentLevel;
                }
            }
            get
            {
                return base.ParentLevel;
            }
        }

        [BrowsableAttribute(true)]
        [CategoryAttribute("Trigger Action")]
        [DescriptionAttribute("List of executed actions")]
        public EventList<TriggerAction> ActionList
        {
            // The old list is unsubscribed first, so adding to it later no longer repositions
            // items. The value must be non-null, because the subscription below dereferences it.
            set
            {
                if (actionList != null)
                {
                    this.actionList.ItemAddedEvent -= this.HandleItemAdded;
                }

                this.actionList = value;

                this.actionList.ItemAddedEvent += this.HandleItemAdded;
            }
            get
            {
                return actionList;
            }
        }

        public MultiAction() : this(Vector.Zero, null)
        {
        }
        /// <summary>
        /// XML key for the list of child actions.
        /// </summary>
        private string ActionListProperty = "ActionList";
        public MultiAction(Vector position, EventList<TriggerAction> actionList) : base(position)
        {
            // A null argument is replaced with an empty list so ActionList is never null.
            if (actionList == null)
            {
                ActionList = new EventList<TriggerAction>();
            }
            else
            {
                ActionList = actionList;
            }
        }

        /// <summary>
        /// An action added at exactly zero is moved one unit along X and one along Y from this
        /// action, so it does not sit at the origin. For example, a MultiAction at (5,5) puts it at
        /// (6,6).
        /// </summary>
        private void HandleItemAdded(TriggerAction item)
        {
            if (item.Position == Vector.Zero)
            {
                item.Position = this.Position + Vector.UnitX + Vector.UnitY;
            }

            item.ParentLevel = ParentLevel;
        }

        public override bool ForEachPickable(PickableDelegate pickableDelegate)
        {
            if (!base.ForEachPickable(pickableDelegate))
            {
                return false;
            }

            foreach (TriggerAction triggerAction in this.ActionList)
            {
                if (!triggerAction.ForEachPickable(pickableDelegate))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Children are prepared only when the base execution returns true, yet this method returns
        /// true either way.
        /// </summary>
        public override bool Execute(SoulcraftLevel level, bool direct)
        {
            if (base.Execute(level, direct))
            {
                foreach (TriggerAction triggerAction in this.ActionList)
                {
                    triggerAction.PrepareExecute(level);
                }
            }
            return true;
        }

        public override void Render()
        {
            base.Render();

            // Draws a line to each child and then renders the child.
            foreach (TriggerAction triggerAction in this.ActionList)
            {
                Line.Draw(this.Position, triggerAction.Position, Delta.Utilities.Datatypes.Color.White);
                triggerAction.Render();
            }
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            IList<TriggerAction> list = info.ListFromXml<TriggerAction>(node, ActionListProperty);
            EventList<TriggerAction> evlist = new EventList<TriggerAction>();
            // The list is filled before it is assigned, so HandleItemAdded does not run for loaded
            // actions. They keep their saved positions and get a level only when ParentLevel is
            // set.
            foreach (TriggerAction action in list)
            {
                evlist.Add(action);
            }
            ActionList = evlist;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            info.ListToXml<TriggerAction>(node, ActionListProperty, ActionList);
            return node;
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The child list goes into the stream only in Normal mode, and ReadFromStream reads it
            // back only in that mode.
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Normal)
            {
                ObjectHelper.ListToStream(writer, mode, ActionList);
            }
        }

        public override void ReadFromStream(System.IO.BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Normal)
            {
                IList<TriggerAction> list = ObjectHelper.ListFromStream<TriggerAction>(reader, mode);
                // As in LoadFromXml, the list is built before it is assigned, so reading does not
                // reposition the actions.
                EventList<TriggerAction> evlist = new EventList<TriggerAction>();
                foreach (TriggerAction action in list)
                {
                    evlist.Add(action);
                }
                
                ActionList = evlist;
            }
        }

        private EventList<TriggerAction> actionList;
    }
}
