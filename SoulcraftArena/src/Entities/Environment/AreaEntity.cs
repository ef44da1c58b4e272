/*
 * A trigger volume that, on each tick while enabled, finds units within Range of its position and
 * gives each one its own clones of the template components in BaseComponentList. A unit found for
 * the first time gets fresh clones with itself set as caster, and each clone is activated. On
 * later ticks while the unit stays inside, those same clones are ticked. Once a unit is no longer
 * found in range, its clones are deactivated and its entry is dropped, so a unit that re-enters
 * gets new clones. Range, the templates, Team and AreaDisabled round-trip through XML.
 */
namespace SoulcraftArena.Entities.Environment {
    using System.Collections.Generic;
    using Delta.Utilities.Datatypes;
    
    using Delta.Utilities.Xml;
    
    using Delta.Rendering.Basics.Drawing;
    using SoulcraftArena.Components;
    using SoulcraftArena.Entities.Units.Player;
    
    using System.ComponentModel;
    using System.Globalization;
    using SoulcraftArena.Entities.Units;
    [Android.Runtime.Preserve(AllMembers = true)]
    public class AreaEntity : BaseEntity {
        #region [Constants]
        
        private const string RangeProperty = "Range";
        
        private const string ComponentProperty = "Component";
        
        private const string PlayersOnlyProperty = "PlayersOnly";
        
        private const string BaseComponentListKeyword = "BaseComponentList";
        
        private const string TeamKeyword = "Team";
        private const string AreaDisabledKeyword = "AreaDisabled";
        #endregion [Constants]
        
        #region [Properties]
        
        #region [Trigger Attributes]
        
        [Category("Trigger")]
        [Description(".")]
        [Browsable(true)]
        public float Range
        {
            get;
            set;
        }
        
        /// <summary>
        /// When true, Tick skips every entity that is not a BasePlayer before the unit and team
        /// checks run.
        /// </summary>
        public bool PlayersOnly
        {
            get;
            set;
        }
        
        /// <summary>
        /// Holds the per-unit clones that are currently active. Tick adds a key the first time it
        /// finds a unit in range and removes the key once that unit is not found.
        /// </summary>
        [Browsable(false)]
        public Dictionary<BaseUnit, List<BaseComponent>> ComponentList
        {
            get;
            set;
        }
        
        [Category("Trigger")]
        [Description("List of components wich shall be cloned.")]
        [Browsable(true)]
        public IList<BaseComponent> BaseComponentList
        {
            get;
            set;
        }
        
        /// <summary>
        /// Enemy1 acts as a wildcard. Any other value limits the area to units whose Team equals
        /// it.
        /// </summary>
        public UnitTeam Team { get; set; }

        public bool AreaDisabled { get; set; }
        #endregion
        
        #endregion [Properties]
        
        #region [Functions]
        //Constructors
        public AreaEntity() : this(Vector.Zero) {
        }
        /// <summary>
        /// Scratch lists reused across ticks. unitsInArea records the units found in this tick's
        /// scan, and unitsToDelete collects keys to drop after the dictionary has been enumerated.
        /// </summary>
        private List<BaseUnit> unitsInArea = new List<BaseUnit>();
        private List<BaseUnit> unitsToDelete = new List<BaseUnit>();
        public AreaEntity(Vector position) : base(position) {
            Range = 2f;
            ComponentList = new Dictionary<BaseUnit, List<BaseComponent>>();
            BaseComponentList = new List<BaseComponent>();
            AreaDisabled = false;
        }
        
        //Override Functions
        public override void Render() {
            if (IsVisible == true) {
                base.Render();
                
                // The red sphere outline showing Range is drawn only inside the editor, so it does
                // not appear during play.
                if (InsideEditor) {
                    Sphere.DrawOutline(Position, Range, Color.Red);
                }
            }
        }
        
        public override void Tick() {
            base.Tick();
            
            // A disabled area neither applies nor removes effects. Units already in ComponentList
            // keep their active clones until the area is enabled again.
            if(AreaDisabled)
            {
                return;
            }

            ParentLevel.ForEachEntity2D(delegate(BaseEntity entity) {
                if (PlayersOnly == true && !(entity is BasePlayer)) {
                    return true;
                }
                
                BaseUnit unit = entity as BaseUnit;
                
                if (unit != null)
                {
                    if (Team != UnitTeam.Enemy1 && Team != unit.Team)
                    {
                        return true;
                    }
                    
                    // Create all components with propper values
                    List<BaseComponent> componentListToApply = null;
                    
                    // if unit is already added to area
                    if (ComponentList.ContainsKey(unit))
                    {
                        componentListToApply = ComponentList[unit];
                        
                        foreach (var component in componentListToApply)
                        {
                            //Trigger every Tick...
                            component.Tick();
                        }
                    }
                    else
                    {
                        componentListToApply = new List<BaseComponent>();
                        ComponentList.Add(unit, componentListToApply);
                        
                        foreach (BaseComponent baseComponent in BaseComponentList)
                        {
                            // Each unit gets its own clone, so the templates in BaseComponentList
                            // are not activated here and per-unit state stays separate.
                            BaseComponent componentToApply = baseComponent.Clone();
                            
                            if (componentToApply.ComponentProperties == null)
                            {
                                componentToApply.ComponentProperties = new ComponentProperties();
                            }
                            
                            // The unit inside the area is recorded as the clone's caster before
                            // the clone is activated.
                            componentToApply.ComponentProperties.SetUnit(ComponentUnitType.Caster, unit);
                            componentToApply.Activate();
                            componentListToApply.Add(componentToApply);
                        }
                    }
                    
                    //mark that unit has been in this area
                    unitsInArea.Add(unit);
                }
                
                return true;
            }
            , Position, Range);
            
            // disable left units
            if (ComponentList.Count > 0) {
                // search components who were marked to rerun
                foreach (var current in ComponentList.Keys) {
                    // Any key not recorded during this tick's scan has left the range, so its
                    // clones are deactivated. Removal is deferred because removing from a
                    // Dictionary while enumerating its Keys throws InvalidOperationException.
                    if (unitsInArea.Contains(current) == false) {
                        //deactivate all components this unit had...
                        foreach (var component in ComponentList[current]) {
                            component.Deactivate();
                        }
                        
                        //todelete, because this unit left this area and should stop all effects...
                        unitsToDelete.Add(current);
                    }
                }
                
                // Cleared here so the next tick starts from an empty set. When ComponentList is
                // empty, unitsInArea is also empty, because a unit is added to it only alongside a
                // ComponentList entry.
                unitsInArea.Clear();
            }
            
            if (unitsToDelete.Count > 0) {
                for (int i = 0; i < unitsToDelete.Count; ++i) {
                    BaseUnit unitToDelete = unitsToDelete[i];
                    // Example: unit A is found on ticks 1 and 2 but not on tick 3. On tick 3 its
                    // clones are deactivated and it is removed. If it returns on tick 4, it gets
                    // new clones.
                    ComponentList.Remove(unitToDelete);
                }
                
                unitsToDelete.Clear();
            }
        }
        
        
        //Load + Save
        public override void LoadFromXml(XmlNode node, XmlInfo info) {
            // Call Base Method
            base.LoadFromXml(node, info);
            NumberFormatInfo cultureNumberFormat = CultureInfo.InvariantCulture.NumberFormat;
            // Parsed with the invariant culture, so a value saved as "2.5" reads back the same
            // whatever the machine's locale.
            Range = float.Parse(node.GetAttribute(RangeProperty), cultureNumberFormat);
            BaseComponentList = info.ListFromXml<BaseComponent>(node, BaseComponentListKeyword);
            string teamAttribute = node.GetAttribute(TeamKeyword, false);
            string areaDisabledAttr = node.GetAttribute(AreaDisabledKeyword, false);
            // With no Team attribute the area uses Enemy1, which takes every team; the name must match
            // a UnitTeam member exactly or Parse throws.
            this.Team = teamAttribute != "" ? (UnitTeam) System.Enum.Parse(typeof(UnitTeam), teamAttribute) : UnitTeam.Enemy1;
            // An empty attribute leaves AreaDisabled at its current value, which is false after
            // construction.
            if (areaDisabledAttr != "")
            {
                AreaDisabled = bool.Parse(areaDisabledAttr);
            }
        }
        
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
            // Call Base Method
            XmlNode node = base.SaveToXml(parentNode, info);
            NumberFormatInfo cultureNumberFormat = CultureInfo.InvariantCulture.NumberFormat;
            node.AddAttribute(RangeProperty, Range.ToString(cultureNumberFormat));
            info.ListToXml<BaseComponent>(node, BaseComponentListKeyword, BaseComponentList);
            // Team is written by enum name, the form Enum.Parse expects on load.
            node.AddAttribute(TeamKeyword, Team.ToString());
            node.AddAttribute(AreaDisabledKeyword, AreaDisabled.ToString());
            return node;
        }

        #endregion [Functions]
        
    }
}
